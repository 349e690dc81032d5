// Scene "Game": levels built from Resources/Data/Levels and played with the finger. Every level is a
// room of three rows between a start (left) and a finish (right); the middle row runs along screen
// y 456, the start at x 288, the finish at x 992.
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
	// Starts a level as the menu does, with full lives, and puts the finger on the start.
	void Play(int level)
	{
		BootLevel(level);
		Input("wait 2");
		PressStart();
	}

	static void PressStart() { Input("touch 288 456", "tap StartPress.NowPress", "wait 0.1"); }

	// Drags the finger along the middle row to screen x `to`.
	static void Drag(int to)
	{
		for (int x = 320; x <= to; x += 32) Input("touch " + x + " 456");
	}

	[Fact]
	public void Level1PlayedToTheFinishRecordsTimeMedalAndBest()
	{
		Play(1);
		Drag(992);
		Assert.True(Finish.finished);
		int time = Mathf.RoundToInt(Timer.totalSeconds) * 100 + Mathf.RoundToInt(Timer.totalMSeconds);
		Assert.InRange(time, 20, 60);
		Input("wait 3");
		Assert.Equal(4, PlayerPrefs.GetInt("Level1Medal"));
		Assert.Equal(time, PlayerPrefs.GetInt("Level1BestSeconds") * 100 + PlayerPrefs.GetInt("Level1BestMSeconds"));
		Assert.Equal((time / 100).ToString("00") + "." + (time % 100).ToString("00"), Object.FindObjectOfType<SummaryController>().timeFinal.text);
	}

	[Fact]
	public void LiftingTheFingerMidwayTakesALife()
	{
		Play(1);
		Drag(640);
		Input("release", "wait 0.5");
		Assert.True(DeathCollide.died);
		Assert.Null(GameObject.FindGameObjectWithTag("Char"));
		Assert.Equal(Constants.MaxLives - 1, PlayerPrefs.GetInt("Lives"));
		Assert.NotEqual("", PlayerPrefs.GetString("LastLifeIncreasedTime"));
		Input("wait 1");
		Assert.Null(GameObject.Find("ExplosionEffect(Clone)"));
	}

	[Fact]
	public void TouchingAWallDies()
	{
		Play(1);
		Drag(640);
		Input("touch 640 488", "touch 640 520", "touch 640 552", "touch 640 584", "wait 0.5");
		Assert.True(DeathCollide.died);
		Assert.Equal(1, PlayerPrefs.GetInt("WallDeaths"));
		Assert.Equal(Constants.MaxLives - 1, PlayerPrefs.GetInt("Lives"));
	}

	[Fact]
	public void AMovingSawReachesTheFingerAndKills()
	{
		Play(4);
		Drag(608);
		Assert.False(DeathCollide.died);
		Input("wait 1");
		Assert.True(DeathCollide.died);
		Assert.Equal(1, PlayerPrefs.GetInt("MovingDeaths"));
	}

	[Fact]
	public void ARotatingSawReachesTheFingerAndKills()
	{
		Play(6);
		Drag(608);
		Assert.False(DeathCollide.died);
		Input("wait 3");
		Assert.True(DeathCollide.died);
		Assert.Equal(1, PlayerPrefs.GetInt("RotateDeaths"));
	}

	[Fact]
	public void ACannonFiresOnSightAndItsMissileChasesTheFinger()
	{
		Play(9);
		Drag(416);
		Input("wait 0.3");
		Assert.Equal(1, Timer.totalMissiles);
		Input("touch 416 424", "touch 416 392", "wait 2");
		Assert.True(DeathCollide.died);
		Assert.Equal(1, PlayerPrefs.GetInt("MissileDeaths"));
		// The pooled missile comes back for the next run, and its next kill takes a life too.
		Input("release", "wait 1");
		PressStart();
		Drag(416);
		Input("wait 0.3", "touch 416 424", "touch 416 392", "wait 2");
		Assert.Equal(2, PlayerPrefs.GetInt("MissileDeaths"));
		Assert.Equal(Constants.MaxLives - 2, PlayerPrefs.GetInt("Lives"));
	}

	[Fact]
	public void TouchingAPrismCountsItAndTheNextLevelCanBeFinished()
	{
		BootLevel(10);
		Input("wait 2");
		UILabel count = Object.FindObjectOfType<Finish>().prismLabel;
		Assert.True(count.gameObject.activeInHierarchy);
		Assert.Equal("0/2", count.text);
		PressStart();
		Drag(992);
		Assert.Equal(1, SummaryController.PrismCount);
		Assert.Equal(2, SummaryController.PrismTotal);
		Assert.False(Finish.finished);
		Input("release", "wait 1");

		Play(1);
		Drag(992);
		Assert.True(Finish.finished);
	}
}
