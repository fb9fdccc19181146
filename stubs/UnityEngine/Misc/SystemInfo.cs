// Stand-in for Unity's SystemInfo and Handheld: device facts as plain values, and a movie call that is only recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { DXT1, DXT5, PVRTC_RGB4, PVRTC_RGBA4, ETC_RGB4, ATC_RGB4, ATC_RGBA8, ETC2_RGBA8, ASTC_RGB_6x6, ASTC_RGBA_4x4 }

    public enum FullScreenMovieControlMode { Hidden }

    public static class SystemInfo
    {
        /// <summary>The stand-in's own: the compressed formats the device has (by default those of a common Android phone).</summary>
        public static readonly HashSet<TextureFormat> supportedTextureFormats = new HashSet<TextureFormat> { TextureFormat.ETC_RGB4, TextureFormat.ETC2_RGBA8 };

        public static string deviceModel { get; set; } = "Stand-in Device";
        public static string operatingSystem { get; set; } = "Android OS 8.0.0 / API-26";

        public static bool SupportsTextureFormat(TextureFormat format) { return supportedTextureFormats.Contains(format); }
    }

    public static class Handheld
    {
        /// <summary>The last movie the game asked to play (the call returns at once).</summary>
        public static string lastMoviePath;

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            lastMoviePath = path;
            return true;
        }
    }
}
