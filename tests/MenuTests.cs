using System;
using UnityEngine;
using Xunit;

public class MenuTests : Scenario
{
	[Fact]
	public void BootShowsTheMainMenuWithEveryPanelPooled()
	{
		string screen = Boot();

		Assert.StartsWith("[MainMenu]", screen);
		Assert.Contains("\"no rank\" \"" + Social.localUser.userName + "\" \"0\"", screen);
		Assert.Equal(3, UserData.instance.GetHints());
		foreach (Panel panel in PanelManager.instance.panels)
			Assert.True(PanelManager.instance.pool.prefabs.ContainsKey(panel.prefab.name), panel.prefab.name);
		Assert.Contains("RefreshStore", log);
		NoErrors();
	}
}
