/*
 * Picks the asset bundle folder suffix that matches the device's compressed texture support.
 * Streaming-asset mode yields an empty suffix, and disabled compression yields "/def". Otherwise
 * the first probe stores its answer in a static field, and later calls return that answer for the
 * rest of the process.
 */
using System.Text;
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class TextureFormatHelper
	{
		/// <summary>
		/// Checked on every call before the cache, so turning it off later still yields "/def".
		/// </summary>
		public static bool IsUseCompress;

		private static string _AssetBundlePath;

		public static string GetSupportTexture()
		{
			if (SingletonMonoBehaviour<AssetBundleManager>.Instance.StreamingAssets)
			{
				return string.Empty;
			}
			if (!TextureFormatHelper.IsUseCompress)
			{
				return "/def";
			}
			// Result cached by an earlier probe.
			if (TextureFormatHelper._AssetBundlePath != null)
			{
				return TextureFormatHelper._AssetBundlePath;
			}
			// Text listing each probed format's support and the chosen result.
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("--- SupportsTextureFormat --->");
			stringBuilder.AppendLine("ASTC_RGB_6x6=" + SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_6x6));
			stringBuilder.AppendLine("ASTC_RGBA_4x4=" + SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_4x4));
			stringBuilder.AppendLine("ATC_RGB4=" + SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGB4));
			stringBuilder.AppendLine("ATC_RGBA8=" + SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGBA8));
			stringBuilder.AppendLine("ETC_RGB4=" + SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGB4));
			stringBuilder.AppendLine("ETC2_RGBA8=" + SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8));
			stringBuilder.AppendLine("DXT1=" + SystemInfo.SupportsTextureFormat(TextureFormat.DXT1));
			stringBuilder.AppendLine("DXT5=" + SystemInfo.SupportsTextureFormat(TextureFormat.DXT5));
			stringBuilder.AppendLine("PVRTC_RGB4=" + SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGB4));
			stringBuilder.AppendLine("PVRTC_RGBA4=" + SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA4));
			// Each family needs both its RGB and its RGBA format, checked in the order ASTC, ATC,
			// ETC, DXT. A device that supports ETC_RGB4 and ETC2_RGBA8 but neither earlier pair
			// gets "/etc".
			if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_6x6) && SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_4x4))
			{
				TextureFormatHelper._AssetBundlePath = "astc";
			}
			else if (SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGB4) && SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGBA8))
			{
				TextureFormatHelper._AssetBundlePath = "atc";
			}
			else if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGB4) && SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8))
			{
				TextureFormatHelper._AssetBundlePath = "etc";
			}
			else if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT1) && SystemInfo.SupportsTextureFormat(TextureFormat.DXT5))
			{
				TextureFormatHelper._AssetBundlePath = "dxt";
			}
			else
			{
				TextureFormatHelper._AssetBundlePath = "def";
			}
			if (TextureFormatHelper._AssetBundlePath != string.Empty)
			{
				// Adds the leading slash so the result matches the "/def" form above.
				TextureFormatHelper._AssetBundlePath = "/" + TextureFormatHelper._AssetBundlePath;
			}
			stringBuilder.AppendLine(string.Empty);
			stringBuilder.AppendLine("AssetBundlePath=" + TextureFormatHelper._AssetBundlePath);
			stringBuilder.AppendLine("<--- SupportsTextureFormat ---");
			return TextureFormatHelper._AssetBundlePath;
		}
	}
}
