using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// The files the client downloads from the static server, made once at start:
    /// <list type="bullet">
    /// <item>"Android": the manifest bundle, whose "AssetBundleManifest" entry lists each bundle
    /// as "name TAB hash TAB deps" (AssetBundleManager.AssetBundleLoad).</item>
    /// <item>"MainManifest.json": {"Bundles":[{name:{"CRC":n,"Assets":[path,...]}},...]}
    /// (AssetBundleManager.ManifestParamSet).</item>
    /// <item>"NAME.unity3d.zip" per bundle: a ZIP holding one entry "md5(NAME).unity3d", which is
    /// the bundle itself (AssetBundleManager.Download and BundleUnZip).</item>
    /// </list>
    /// A bundle is a ZIP whose entry names are asset paths as the client passes them to
    /// AssetBundle.LoadAsset ("Assets/Touken/...").
    /// </summary>
    public sealed class StaticFiles
    {
        /// <summary>AssetBundleManager.RequestLoadAsset puts this before each asset path it loads.</summary>
        const string AssetPrefix = "Assets/";
        const string BundleExtension = ".unity3d";

        // The client's own placeholder key and IV (ToukenConf.AesKey, ToukenConf.AesInitVector):
        // AES-256-CBC with PKCS7, the key is all 32 UTF-8 bytes, the IV the first 16.
        const string AesKey = "piyopiyopiyopiyopiyopiyopiyopiyo";
        const string AesInitVector = "hogehogehogehogehogehogehogehoge";

        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        /// <summary>Changes whenever the content changes; /ver sends it as asset_ver.</summary>
        public string AssetVersion { get; }

        public StaticFiles()
        {
            var csv = ReadResources("Data/", ".csv");
            var bundles = new List<(string Name, Dictionary<string, byte[]> Assets)>
            {
                // NoticeManager.SesstionDataLoad loads the bundle "masterdata"; every
                // *MasterTable.Load reads "Touken/Data/Master/Bin/<table>.bytes" from it
                // (MasterTableBase.LoadFromAssetPath). The stand-in's own tables (news, powerful_field, ...), which
                // no client table reads, are not named *_master and stay out of it.
                ("masterdata" + BundleExtension, csv.Where(t => t.Key.EndsWith("_master")).ToDictionary(
                    t => "Touken/Data/Master/Bin/" + t.Key + ".bytes",
                    t => Encrypt(Encoding.UTF8.GetBytes(t.Value)))),
            };
            // The swords' voices that the screens fetch through VoicePathUtil.GetVoicePath, one bundle a folder
            // ("voice_loading": the three "Loading" voices that Notice loads right after). The clips are empty placeholders.
            foreach (var folder in VoiceFolders)
                bundles.Add(("voice_" + folder.Key.ToLowerInvariant() + BundleExtension, Voices(csv["voice_master"], folder.Key, folder.Value)));
            // The fox's texts that field_info names (Endpoints.FoxInfo): a line each, in the folder GetFoxText.CheckFolderPath
            // picks for a name "ep_E_F_N" (swr_ep_E_F), as InfoFoxLoad loads them.
            bundles.Add(("foxtext" + BundleExtension, csv["field_info"].Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Select(l => l.Split(',')[4])
                .Distinct().ToDictionary(f => "Touken/Data/Text/swr_" + f.Substring(0, f.LastIndexOf('_')) + "/swr_" + f + ".html",
                    f => Encoding.UTF8.GetBytes("The fox's text " + f + "."))));
            // The screens' art, sounds and prefabs: blank placeholders, one bundle a list (see Data/README.md). The
            // client takes an asset to be in one bundle only, so a path that an earlier bundle holds is passed over.
            var listed = new HashSet<string>(bundles.SelectMany(b => b.Assets.Keys));
            foreach (var list in ReadResources("Data/Assets/", ".txt").OrderBy(l => l.Key, StringComparer.Ordinal))
                bundles.Add((list.Key + BundleExtension, list.Value.Split('\n').Select(l => l.Trim())
                    .Where(l => l.Length > 0 && !l.StartsWith("#") && listed.Add(l)).ToDictionary(l => l, l => new byte[0])));

            var manifestLines = new StringBuilder();
            var mainManifest = new List<Dictionary<string, object>>();
            foreach (var (name, assets) in bundles)
            {
                byte[] bundle = Zip(assets.ToDictionary(a => AssetPrefix + a.Key, a => a.Value));
                string baseName = name.Substring(0, name.Length - BundleExtension.Length);
                files[name + ".zip"] = Zip(new Dictionary<string, byte[]> { [Md5Hex(Encoding.UTF8.GetBytes(baseName)) + BundleExtension] = bundle });
                manifestLines.Append(name).Append('\t').Append(Md5Hex(bundle)).Append('\t').Append('\n');
                mainManifest.Add(new Dictionary<string, object>
                {
                    [name] = new Dictionary<string, object> { ["CRC"] = Crc32(bundle), ["Assets"] = assets.Keys.Select(k => AssetPrefix + k).ToArray() },
                });
            }
            files["Android"] = Zip(new Dictionary<string, byte[]> { ["AssetBundleManifest"] = Encoding.UTF8.GetBytes(manifestLines.ToString()) });
            files["MainManifest.json"] = JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object> { ["Bundles"] = mainManifest });

            AssetVersion = Crc32(files.OrderBy(f => f.Key, StringComparer.Ordinal).SelectMany(f => f.Value).ToArray()).ToString();
        }

        /// <summary>The file of this name (the last segment of the URL), or null.</summary>
        public byte[] Get(string fileName)
        {
            return files.TryGetValue(fileName, out byte[] data) ? data : null;
        }

        /// <summary>The text of each resource file directly in the folder ("Data/sword_master.csv" under "sword_master").</summary>
        public static Dictionary<string, string> ReadResources(string folder, string extension)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var result = new Dictionary<string, string>();
            foreach (string resource in assembly.GetManifestResourceNames().Where(n => n.StartsWith(folder) && n.EndsWith(extension)
                && n.IndexOf('/', folder.Length) < 0))
            {
                using var reader = new StreamReader(assembly.GetManifestResourceStream(resource), Encoding.UTF8);
                result[Path.GetFileNameWithoutExtension(resource)] = reader.ReadToEnd();
            }
            return result;
        }

        /// <summary>
        /// The voice categories of each folder, as the callers of VoicePathUtil.GetVoicePath(folder, sword, category)
        /// name them (each category in one folder).
        /// </summary>
        static readonly Dictionary<string, int[]> VoiceFolders = new Dictionary<string, int[]>
        {
            ["Loading"] = new[] { 2, 3, 4 },                     // NoticeManager
            ["ExpenditionResult"] = new[] { 5 },                 // HomePartyStatus, ExpeditionPigeon
            ["Home"] = new[] { 6, 7, 8, 9, 10 },                 // HomeContentsManager
            ["RankMaster"] = new[] { 11, 24, 100 },              // HomeContentsManager, LeaveSwordContentsManager, AdvManager
            ["Forge"] = new[] { 12, 13, 904 },                   // ForgeStatus, AdvManager
            ["Produce"] = new[] { 14 },                          // ProduceScript
            ["Formation"] = new[] { 15, 16, 17, 18, 19 },        // FormationEquip, FormationSword
            ["Repair"] = new[] { 20, 21 },                       // RepairManager
            ["Composition"] = new[] { 22 },                      // CompositionScript
            ["Rank"] = new[] { 23 },                             // AdvManager
            ["Mission"] = new[] { 25 },                          // MissionManager
            ["Shop"] = new[] { 26 },                             // ShopManager
            ["Album"] = new[] { 27 },                            // AlbumStatus, RegisterManager
            ["Expendition"] = new[] { 28 },                      // ExpenditionManager
            ["QuestTop"] = new[] { 30 },                         // QuestTopScriptManager
            ["QuestMap"] = new[] { 31, 32, 41 },                 // QuestMapScript, PracticeBattleBefore
            ["Battle"] = new[] { 33, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 900 }, // BattleScript, QuestResultScriptManager
            ["Duty"] = new[] { 34, 35, 36, 37, 38, 39 },         // AdvManager
            ["Record"] = new[] { 40 },                           // RecordManager
            ["Anniversary"] = new[] { 902 },                     // HomeContentsManager, AdvManager
        };

        /// <summary>
        /// "Touken/Sounds/Voices/{sword:D6}/{folder}/{Filename}.mp3" for every voice_master row of one of the
        /// folder's categories (columns Sword_id, Voice_category, Voice_type, Message, Filename).
        /// </summary>
        static Dictionary<string, byte[]> Voices(string voiceMaster, string folder, int[] categories)
        {
            var result = new Dictionary<string, byte[]>();
            foreach (string line in voiceMaster.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                string[] columns = line.Split(',');
                if (categories.Contains(int.Parse(columns[1])))
                    result["Touken/Sounds/Voices/" + int.Parse(columns[0]).ToString("D6") + "/" + folder + "/" + columns[4] + ".mp3"] = new byte[0];
            }
            return result;
        }

        static byte[] Encrypt(byte[] plain)
        {
            using var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(AesKey);
            byte[] iv = Encoding.UTF8.GetBytes(AesInitVector).Take(16).ToArray();
            return aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
        }

        static byte[] Zip(Dictionary<string, byte[]> entries)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var entry in entries.OrderBy(e => e.Key, StringComparer.Ordinal))
                {
                    // A fixed time keeps the bytes, and so hashes and asset_ver, the same run to run.
                    var zipEntry = zip.CreateEntry(entry.Key);
                    zipEntry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                    using var writer = zipEntry.Open();
                    writer.Write(entry.Value);
                }
            }
            return stream.ToArray();
        }

        static string Md5Hex(byte[] data)
        {
            return Convert.ToHexStringLower(MD5.HashData(data));
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
