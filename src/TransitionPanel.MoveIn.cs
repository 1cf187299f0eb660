/*
 * Slides incoming panels from a side position to pos2 and outgoing panels toward the other side,
 * both over half a second, keeping each panel's own z. With fromLeft false panels enter from pos1
 * and leave toward pos3; fromLeft swaps the two.
 */
using UnityEngine;
using System.Collections;

public class TransitionPanelMoveIn : TransitionPanel 
{
	public bool fromLeft;

	public Vector3 pos1;
	public Vector3 pos2;
	public Vector3 pos3;

	protected override IEnumerator DoTransition()
	{
		foreach(var prefab in inPrefabs)
		{
			Panel panel = PanelManager.instance.GetPanel(prefab);
			if(panel.instance != null)
			{
				Vector3 from = GetPos1(panel.instance);
				Vector3 to = GetPos2(panel.instance);

				panel.instance.localPosition = from;
				TweenPosition.Begin(panel.instance.gameObject, 0.5f, to);
			}
		}

		foreach(var prefab in outPrefabs)
		{
			Panel panel = PanelManager.instance.GetPanel(prefab);
			if(panel.instance != null)
			{
				Vector3 to = GetPos3(panel.instance);

				TweenPosition.Begin(panel.instance.gameObject, 0.5f, to);
			}
		}

		// Waits out the tweens so Transition closes outgoing panels only after they finish moving.
		yield return new WaitForSeconds(0.5f);
	}

	private Vector3 GetPos1(Transform t)
	{
		Vector3 pos = fromLeft ? pos3 : pos1;
		pos.z = t.localPosition.z;
		return pos;
	}

	private Vector3 GetPos2(Transform t)
	{
		Vector3 pos = pos2;
		pos.z = t.localPosition.z;
		return pos;
	}

	private Vector3 GetPos3(Transform t)
	{
		Vector3 pos = fromLeft ? pos1 : pos3;
		pos.z = t.localPosition.z;
		return pos;
	}
}
