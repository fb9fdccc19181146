// Stand-in for Unity's Screen and QualitySettings: plain values (the size setters are the stand-in's own).
namespace UnityEngine
{
    /// <summary>
    /// Screen and quality settings are plain static values with fixed defaults; setting one changes
    /// nothing else.
    /// </summary>
    public enum ScreenOrientation { Landscape, AutoRotation }

    public static class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
