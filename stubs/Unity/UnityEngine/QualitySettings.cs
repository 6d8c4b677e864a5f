// Stand-in for UnityEngine.QualitySettings: it keeps the vSync count the game sets; nothing is rendered.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
