// The look of the scenes that a player sees: the chapter's background behind a level.
using System.Linq;
using UnityEngine;
using Xunit;

public class LookTests : GameTest
{
	[Fact]
	public void ALevelLoadsItsChaptersBackground()
	{
		BootLevel(21);
		Input("wait 0.1");
		Transform bg = GameObject.Find("BackgroundPanel").transform.Cast<Transform>().Single();
		Assert.Equal("CH2Panel(Clone)", bg.name);
		Assert.Equal(12f, bg.localEulerAngles.z, 3);
		Assert.Equal(1.5f, bg.localScale.x, 3);
		Assert.Equal(1f, bg.GetComponent<UIPanel>().alpha);
	}
}
