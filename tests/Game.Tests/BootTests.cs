using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void LaunchShowsTheSplashThenLoadsTheMenuAndKeepsTheName()
	{
		Boot();
		UISprite bar = GameObject.Find("LoadingBar").GetComponent<UISprite>();
		Input("wait 1");
		Assert.InRange(bar.width, 151, 537);
		Input("wait 1");
		Assert.Equal(538, bar.width);
		string name = PlayerPrefs.GetString("RandomName");
		Assert.StartsWith("Player-", name);
		Assert.Equal(120, GetLevelMedal.levelGoldSeconds.Count);
		Input("wait 2.5");
		Assert.Equal("Launch", Application.loadedLevelName);
		Input("wait 2.5");
		Assert.Equal("Menu", Application.loadedLevelName);
		Input("quit");

		Boot();
		Assert.Equal(name, PlayerPrefs.GetString("RandomName"));
	}
}
