/*
 * Base panel transition, run each time the component is enabled after Start. It opens the Wall
 * panel, waits a frame, notifies outgoing panels, opens incoming ones, runs the subclass animation
 * from DoTransition, notifies incoming panels, closes outgoing ones, and finally closes Wall and
 * its own panel by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransitionPanel : MonoBehaviour 
{
	public bool blockInputs = true;

	public List<Transform> inPrefabs;
	public List<Transform> outPrefabs;

	bool mStarted;

	protected virtual IEnumerator DoTransition()
	{
		yield break;
	}

	protected virtual IEnumerator Transition()
	{
		PanelManager.Open("Wall");

		// inPrefabs and outPrefabs are read only after this frame, so targets set right after the
		// panel is opened are seen.
		yield return null;

		string last = null;
		// The first outgoing panel's name is passed when opening each incoming panel.
		if(outPrefabs.Count > 0) last = outPrefabs[0].name;

		foreach(var prefab in outPrefabs)
		{
			Panel panel = PanelManager.instance.GetPanel(prefab);
			if(panel.instance != null) panel.instance.SendMessage("OnExitTransitionStart", SendMessageOptions.DontRequireReceiver);
		}

		foreach(var prefab in inPrefabs)
		{
			PanelManager.Open(prefab.name, last);
		}

		// Incoming panels are opened before the animation so DoTransition can find their
		// instances.
		yield return StartCoroutine(DoTransition());

		foreach(var prefab in inPrefabs)
		{
			Panel panel = PanelManager.instance.GetPanel(prefab);
			if(panel.instance != null) panel.instance.SendMessage("OnEnterTransitionFinish", SendMessageOptions.DontRequireReceiver);
		}

		foreach(var prefab in outPrefabs)
		{
			PanelManager.Close(prefab);
		}

		PanelManager.Close("Wall");
		PanelManager.Close(name);
	}

	void Start()
	{
		// OnEnable fires before Start on first activation; mStarted blocks that call, so the first
		// transition starts here, once.
		mStarted = true;
		OnEnable();
	}
	
	void OnEnable()
	{
		if(mStarted) StartCoroutine(Transition());
	}
}
