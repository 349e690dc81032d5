// Scene "Launch", the game's first scene: the splash and the services that start with the game.
using UnityEngine;

public static partial class Scenes
{
	static partial void Launch()
	{
		Engine.Scenes["Launch"] = () =>
		{
			Obj("NetworkManager", typeof(NetworkManager));
			Obj("Music", typeof(MusicManager));
			Obj("LocalNotifications", typeof(LocalNotificationController));
			Obj("GoogleAnalytics", typeof(GoogleAnalytics));
			Obj("LaunchManager", typeof(LaunchManager));
			Obj("LoadingBar", typeof(UISprite), typeof(SplashLoading));
			Child(Obj("LoadingSpin", typeof(LoadingSpin)), "Particles", typeof(ParticleSystem)).SetActive(false);
			StoreInLaunch(); // the ad managers (StorePanels.cs)
		};
	}
}
