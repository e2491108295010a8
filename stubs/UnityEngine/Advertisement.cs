// Stand-in for the ad service: there is no ad service here, so no ad is ever ready.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => false;
        public static void Show() { }
    }
}
