using System;
using System.Security.Cryptography;
using System.Text;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA
{
	/// <summary>
	/// AES(CBC)の復号
	/// </summary>
	public class AesCryptography
	{
		/// <summary>
		/// マスターデータの復号: AES-256-CBC, PKCS7 padding, with the key and IV held in ToukenConf.
		/// </summary>
		public byte[] Decrypt(byte[] data)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = Encoding.UTF8.GetBytes(ToukenConf.AesKey);
				// AES's block is 16 bytes, so its IV is too: the first 16 bytes of AesInitVector.
				byte[] iv = new byte[16];
				Array.Copy(Encoding.UTF8.GetBytes(ToukenConf.AesInitVector), iv, iv.Length);
				return aes.DecryptCbc(data, iv, PaddingMode.PKCS7);
			}
		}

		/// <summary>
		/// 16進文字列をバイト列へ (two hex digits a byte, e.g. "0aFF" gives 0x0A 0xFF).
		/// </summary>
		public byte[] hexToBin(string hex)
		{
			return Convert.FromHexString(hex);
		}

		/// <summary>
		/// バイト列の復号: AES-CBC with the given key, whose length (16, 24 or 32 bytes) picks
		/// AES-128, -192 or -256. No padding is removed: the data is zero-padded to the block size
		/// and the caller trims the NULs.
		/// </summary>
		public byte[] DecryptFromBin(byte[] data, byte[] iv, byte[] key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				return aes.DecryptCbc(data, iv, PaddingMode.None);
			}
		}
	}
}
