/*
 * When clicked, shares the localized format text filled with UserData's GetAllStars value.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour
{
	void OnClick()
	{
		ShareManager.instance.ShareWithURL (string.Format(GetComponent<LocalizeNode>().GetLocalizeFormat(), UserData.instance.GetAllStars()));
	}
}
