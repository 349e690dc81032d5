// Stand-in for the HOTween kit (namespace Holoville.HOTween): the game only imports the namespace
// (LeaderboardSelectController, LeaderboardPreloadController) and calls nothing in it.
namespace Holoville.HOTween
{
	public static class HOTween
	{
	}
}
