// Stand-in for Unity's UnityEngine.UI Text and Unity Ads (not Unity's code): no ad network is reached
// and no ad is shown; Show only counts.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;
        public static int shownCount { get; private set; }
        internal static void Reset() { initialized = false; shownCount = 0; }
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool isReady() => initialized;
        public static void Show() => shownCount++;
    }
}
