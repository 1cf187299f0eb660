/*
 * Pop-up transition: SetTarget replaces the incoming list with a single panel, and DoTransition
 * grows it from a hundredth of its size to AutoCamera.GetIdentify() with a bounce over half a
 * second.
 */
using UnityEngine;
using System.Collections;

public class TransitionPanelPopup : TransitionPanel 
{
	public void SetTarget(Transform prefab)
	{
		inPrefabs.Clear();
		inPrefabs.Add(prefab);
	}

	public void SetTarget(string panelName)
	{
		inPrefabs.Clear();
		// Stores the named panel's prefab, so the base transition later opens it by that prefab's
		// name.
		inPrefabs.Add(PanelManager.instance.GetPanel(panelName).prefab);
	}

	protected override IEnumerator DoTransition()
	{
		foreach(var prefab in inPrefabs)
		{
			Panel panel = PanelManager.instance.GetPanel(prefab);
			if(panel.instance != null)
			{
				panel.instance.localScale = new Vector3(0.01f, 0.01f, 0.01f);

				TweenScale tween = TweenScale.Begin(panel.instance.gameObject, 0.5f, AutoCamera.GetIdentify());
				tween.method = UITweener.Method.BounceIn;
			}
		}

		// Matches the tween length so the end notifications come after the bounce.
		yield return new WaitForSeconds(0.5f);
	}
}
