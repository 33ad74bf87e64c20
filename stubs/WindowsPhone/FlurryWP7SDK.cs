// Stand-in for Flurry's analytics SDK: it sends nothing, and counts the sessions started so that a run or a test can see them.
namespace FlurryWP7SDK
{
    public static class Api
    {
        public static int SessionsStarted { get; private set; }

        public static void StartSession(string apiKey)
        {
            SessionsStarted++;
        }
    }
}
