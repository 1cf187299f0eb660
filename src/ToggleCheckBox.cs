/*
 * Shows checkNode when activated with true and uncheckNode otherwise, so only one is active.
 */
using UnityEngine;

public class ToggleCheckBox : MonoBehaviour
{
	public GameObject checkNode;
	public GameObject uncheckNode;

	void OnActivate(bool c)
	{
		if (c) {
			checkNode.SetActive(true);
			uncheckNode.SetActive(false);
		} else {
			checkNode.SetActive(false);
			uncheckNode.SetActive(true);
		}
	}
}
