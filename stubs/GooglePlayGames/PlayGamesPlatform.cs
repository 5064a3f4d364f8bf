// Stand-in for the Google Play Games sign-in plug-in: activates, and has no user picture.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() => Instance;
        public string GetUserImageUrl() => string.Empty;
    }
}
