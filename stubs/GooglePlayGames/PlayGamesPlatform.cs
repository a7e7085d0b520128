// Stand-in for Google Play Games' PlayGamesPlatform, written for this project: Activate makes the
// engine stand-in's Social service the active platform, which it already is here.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate() => instance;
	}
}
