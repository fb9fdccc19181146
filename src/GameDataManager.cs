/*
 * Persists values as encrypted files under the app's persistent data folder, one file per key.
 * Save can turn an object into JSON with an "[END]" marker, encrypts the text with AES using a key
 * and IV derived from PASS through PBKDF2, and writes it as a length-prefixed string. Load
 * reverses each step and converts the result to T. Has, Delete and GetFilePath use the same
 * key-to-path rule, so a key written by Save is found by the others. AESEncrypt, AESDecrypt and
 * calcMd5 are separate helpers that Save and Load do not call.
 */
using LitJson;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// GameDataの保存を行うクラス。
/// セーブ時のデータはすべてこのクラスを通して
/// 行うように統一する。
/// </summary>
/// <example>
/// GameDataManager.Save("Param", param);
/// var param = GameDataManager.Load<Param>("Param");
/// //リスト型の場合はclassFlag = trueしてjsonに変換して保存する
/// GameDataManager.Save("UnitDatas", new SaveUnitDatas(), true);
/// var param = GameDataManager.Load<SaveUnitDatas>("UnitDatas", true);
/// </example>
public class GameDataManager
{
    private const string AesIV  = "YOUR_AES_IV_16CH";
    private const string AesKey = "YOUR_AES_KEY_16C";

    private const string PASS = "YOUR_PASSWORD";

    /// <summary>
    /// 保存。
    /// </summary>
    /// <param name="key">index ファイル名として利用される</param>
    /// <param name="value">PlayerPrefs.SetX()のXの型とSync(json)の型と同じ型の値。</param>
    public static void Save(string key, object value, bool classFlag = false)
    {
        // Delete clears a read-only attribute before removing the old file, so the FileMode.Create
        // open below is not refused by a read-only file left under this key.
        if (Has(key))
        {
            Delete(key);
        }

        //ここでjsonに変換してる
        if (classFlag)
        {
            // With classFlag the object becomes JSON text. Without it value.ToString() is stored,
            // so plain values must survive ToString here and Convert.ChangeType in Load, as
            // numbers, bools and strings do.
            value = JsonMapper.ToJson(value);
            // Load strips this marker only when its own classFlag is set, so a key must be saved
            // and loaded with the same classFlag.
            value += "[END]";
        }

        string val = EncryptString(value.ToString());
        string filePath = GetFilePath(key);

        DebugData("Save", filePath, value.GetType(), value.ToString());

        // 作成
        FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);

        // 書込む
        BinaryWriter fw = new BinaryWriter(fs);
        // BinaryWriter.Write(string) stores a length prefix before the Base64 text, and ReadString
        // in Load relies on that prefix to read it back.
        fw.Write(val);
        fw.Close();
   }

   public static T Load<T>(string key, bool classFlag = false, bool hashFlag = false)
	{
		// FileMode.Open below throws when no file exists for the key; Has reports whether one
		// does.
		string filePath = GetFilePath(key, hashFlag);

		// 読込む
        FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        BinaryReader fr = new BinaryReader(fs);
        string cryptedText = fr.ReadString();
        object obj = DecryptString(cryptedText);
        fr.Close();

        DebugData("Load", filePath, typeof(T), obj.ToString());

        if (classFlag)
        {
			// [END](以降がleoにより追加されたゴミデータ) の場合はクリア
			obj = Regex.Replace (obj.ToString (), @"\[END\].*$", string.Empty);

            // JsonMapper yields a T here, and Convert.ChangeType below hands that object back
            // unchanged. Without classFlag, ChangeType parses the decrypted string instead: "42"
            // becomes 42 for T = int.
            obj = JsonMapper.ToObject<T>(obj.ToString());
        }

        return (T)Convert.ChangeType(obj, typeof(T));
    }

    /// <summary>
    /// 指定したKeyのFileの存在を確認する。
    /// </summary>
    public static bool Has(string key)
    {
		string filePath = GetFilePath(key);

        if (File.Exists(filePath))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 指定したKeyのFileを消す。
    /// </summary>
    public static void Delete(string key)
    {
		string filePath = GetFilePath(key);

		// 削除
        FileInfo fi = new FileInfo(filePath);
        if (fi.Exists)
        {
            if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                fi.Attributes = FileAttributes.Normal;
            }

            fi.Delete();
        }
    }

    /// <summary>
    /// Builds persistentDataPath + "/GameData/" + key + ".json" and creates the folder on first
    /// use, so key "Param" maps to .../GameData/Param.json. The file holds the prefixed Base64
    /// ciphertext, not readable JSON.
    /// </summary>
    private static string GetFilePath(string key, bool hashFlag = false)
    {
        string SaveDir = Application.persistentDataPath + "/GameData/";

        if (!Directory.Exists(SaveDir))
        {
            Directory.CreateDirectory(SaveDir);
        }

        return SaveDir + key + ".json";
    }

    private static void DebugData(string type, string path, System.Type detaType, string data)
    {
    }

    public static string AESEncrypt(string text)
    {
        // RijndaelManagedの利用
        RijndaelManaged aes = new RijndaelManaged();
        // AES-128 in CBC mode with PKCS7 padding, using the fixed AesKey and AesIV constants. Each
        // constant must encode to exactly 16 UTF-8 bytes to match the 128-bit key and block sizes.
        aes.BlockSize   = 128;
        aes.KeySize     = 128;
        aes.Padding     = PaddingMode.PKCS7;
        aes.Mode        = CipherMode.CBC;
        aes.Key         = Encoding.UTF8.GetBytes(AesKey);
        aes.IV          = Encoding.UTF8.GetBytes(AesIV);

        // 暗号化
        ICryptoTransform encrypt = aes.CreateEncryptor();
        MemoryStream ms = new System.IO.MemoryStream();
        CryptoStream enc = new CryptoStream(ms, encrypt, CryptoStreamMode.Write);
        byte[] plain = Encoding.UTF8.GetBytes(text);
        enc.Write(plain, 0, plain.Length);
        // FlushFinalBlock writes the last padded block. For example, 20 plaintext bytes reach
        // their 32-byte ciphertext only after this call, and without it AESDecrypt would fail on
        // padding.
        enc.FlushFinalBlock();

        // byte型配列から文字列に変換
        byte[] cipher = ms.ToArray();
        return System.Convert.ToBase64String(cipher);

    }

    public static string AESDecrypt(string cryptText)
    {
        // RijndaelManagedの利用
        RijndaelManaged aes = new RijndaelManaged();

        // 各種設定
        aes.BlockSize   = 128;
        aes.KeySize     = 128;
        aes.Padding     = PaddingMode.PKCS7;
        aes.Mode        = CipherMode.CBC;
        aes.Key         = Encoding.UTF8.GetBytes(AesKey);
        aes.IV          = Encoding.UTF8.GetBytes(AesIV);

        // 復号
        ICryptoTransform decColgpto = aes.CreateDecryptor();

        // Stringをbyte型配列に変換
        byte[] cryptByte        = System.Convert.FromBase64String(cryptText);
        // Under PKCS7 the ciphertext is never shorter than the plaintext, so a buffer of
        // cryptByte.Length fits the result. Only the first length bytes returned by Read are
        // decoded.
        byte[] decrypt          = new byte[cryptByte.Length];

        MemoryStream dec        = new System.IO.MemoryStream(cryptByte);
        CryptoStream calcStream = new CryptoStream(dec, decColgpto, CryptoStreamMode.Read);

        int length = calcStream.Read(decrypt, 0, decrypt.Length);

        return System.Text.Encoding.UTF8.GetString(decrypt, 0, length);
    }

    //文字列を暗号化
    public static string EncryptString(string sourceString)
    {
        RijndaelManaged aesManaged = new RijndaelManaged();

        // パスワードから共有キーと初期化ベクタを作成
        byte[] key, iv;
        // RijndaelManaged defaults to a 256-bit key and a 128-bit block, so this asks for 32 key
        // bytes and then 16 IV bytes. The derivation is deterministic, so EncryptString and
        // DecryptString get the same pair.
        GenerateKeyFromPassword(aesManaged.KeySize, out key, aesManaged.BlockSize, out iv);
        aesManaged.Key = key;
        aesManaged.IV = iv;

        // 文字列をバイト型配列に変換
        byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);

        // 対称暗号化オブジェクトの作成
        ICryptoTransform encryptor = aesManaged.CreateEncryptor();

        // バイト型配列を暗号化
        byte[] encryptBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
        //リソースを解放する
        encryptor.Dispose();

        // バイト型配列を文字列に変換して返す
        return System.Convert.ToBase64String(encryptBytes);
    }

    //文字列を複合化
    public static string DecryptString(string sourceString)
    {
        RijndaelManaged aesManaged = new RijndaelManaged();

        // パスワードから共有キーと初期化ベクタを作成
        byte[] key, iv;
        GenerateKeyFromPassword(aesManaged.KeySize, out key, aesManaged.BlockSize, out iv);
        aesManaged.Key = key;
        aesManaged.IV = iv;

        // 文字列をバイト型配列に戻す
        byte[] strBytes = System.Convert.FromBase64String(sourceString);

        // 対称暗号化オブジェクトの作成
        ICryptoTransform decryptor = aesManaged.CreateDecryptor();

        // バイト型配列を複合化
        byte[] decryptBytes = decryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
        //リソースを解放する
        decryptor.Dispose();

        // バイト型配列を文字列に戻して返す
        return System.Text.Encoding.UTF8.GetString(decryptBytes);
    }

    //パスワードから共有キーと初期化ベクタを生成する
    private static void GenerateKeyFromPassword(int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        //パスワードから共有キーと初期化ベクタを作成する
        //saltを決める
        byte[] salt = System.Text.Encoding.UTF8.GetBytes("saltは必ず8バイト以上");
        //Rfc2898DeriveBytesオブジェクトを作成する
        System.Security.Cryptography.Rfc2898DeriveBytes deriveBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(PASS, salt);
        //反復処理回数を指定する デフォルトで1000回
        deriveBytes.IterationCount = 1000;

        //パスワードから共有キーを作成する
        key = deriveBytes.GetBytes(keySize / 8);
        //パスワードから初期化ベクタを作成する
        iv = deriveBytes.GetBytes(blockSize / 8);
    }


    //MD5ハッシュ値計算
    public static string calcMd5(string srcStr)
    {
        var md5 = System.Security.Cryptography.MD5.Create();
        var srcBytes = System.Text.Encoding.UTF8.GetBytes(srcStr);
        var dstBytes = md5.ComputeHash(srcBytes);
        var strBuilder = new StringBuilder();

        // Each of MD5's 16 hash bytes becomes two lowercase hex digits ("x2" turns 10 into "0a"),
        // giving a 32-character string.
        foreach (byte b in dstBytes)
        {
            strBuilder.Append(b.ToString("x2"));
        }

        return strBuilder.ToString();
    }
}
