/*
 * Builds resource-relative asset paths by joining fixed folder prefixes with a name or a numeric
 * id. Numeric ids are zero-padded to six digits by toPadLeft, while BGM and SE ids are padded to
 * three. The kind of asset sets the ending: prefab and card paths end in .prefab, sprite paths in
 * .png, sound paths in .mp3 and letters in .html. Sword, crest and furniture paths end in a slash
 * and name a folder. No method checks that the asset exists.
 */
namespace TORVATRA.Game.Touken.Util
{
    public class AssetPathUtil
    {
        private const string TUTORIAL_PATH = "Touken/Effects/Tutorial/TutorialPrefabs/";
        private const string PREFAB_PATH = "Touken/Prefabs/";
        private const string HEADER_PREFAB_PATH = "Touken/Prefabs/Common/";
        private const string SWORD_CARD_PATH = "Touken/Prefabs/Characters/Cards/";
        private const string SWORD_PREFAB_PATH = "Touken/Prefabs/Characters/Swords/";
        private const string QUESTMAP_EFFECTS = "Touken/Prefabs/Effects/QuestMap/QuestMapEffectPrefabs/";
        private const string FURNITURE_PATH = "Touken/Prefabs/Furnitures/Furnitures_01_";
        private const string BGM_PATH = "Touken/Sounds/BGM/";
        private const string SE_PATH = "Touken/Sounds/SE/";
        private const string HEAP_SE_PATH = "Touken/Sounds/SE/HeapSounds/";
        private const string SPRITE_PATH = "Touken/Textures/";
        private const string CREST_PATH = "Touken/Textures/Characters/Crest/";
        /// <summary>
        /// Holds the same folder as SWORD_SPRITE_PATH, so album paths and sword sprite paths share
        /// one root.
        /// </summary>
        private const string ALBUM_SWORD_PATH = "Touken/Textures/Characters/Swords/";
        private const string SWORD_SPRITE_PATH = "Touken/Textures/Characters/Swords/";
        private const string RESULT_IMAGE_PATH = "Touken/Effects/QuestResult/Textures/QuestResultClear/";
        /// <summary>
        /// Holds the same folder as TUTORIAL_PATH.
        /// </summary>
        private const string INFO_FOX_PATH = "Touken/Effects/Tutorial/TutorialPrefabs/";
        private const string TEXT_DATA_PATH = "Touken/Data/Text/";

        /// <summary>
        /// SE ids for GetSEPath, named by the event and system sounds they are used for.
        /// </summary>
        public class SE
        {
            /// <summary>選択 (the selection sound, swr_se_003, as SoundManager.SE_SELECT)</summary>
            public const int EVT_001 = 3;
            /// <summary>ページ送り (the page-turn sound, swr_se_004, as SoundManager.SE_PAGER)</summary>
            public const int SYS_002 = 4;
        }

        /// <summary>
        /// Left-pads the decimal form with zeros to six characters, e.g. 42 becomes "000042". A
        /// number that already has six or more digits is returned unchanged.
        /// </summary>
        public static string toPadLeft(int v) { return v.ToString().PadLeft(6, '0'); }

        /// <summary>
        /// The name is used as given, so it may include subfolders; only the prefix and the
        /// extension are added.
        /// </summary>
        public static string GetPrefabPath(string v) { return PREFAB_PATH + v + ".prefab"; }
        public static string GetSpritePath(string v) { return SPRITE_PATH + v + ".png"; }
        public static string GetTutorialPrefabPath(string v) { return TUTORIAL_PATH + v + ".prefab"; }
        public static string GetHeaderPath(string v) { return HEADER_PREFAB_PATH + v + ".prefab"; }

        public static string GetCrestPath(int v) { return CREST_PATH + toPadLeft(v) + "/"; }

        public static string GetSwordPrefabPath(int v)
        {
            return SWORD_PREFAB_PATH + toPadLeft(v) + "/";
        }
        public static string GetSwordSpritePath(int v)
        {
            return SWORD_SPRITE_PATH + toPadLeft(v) + "/";
        }
        public static string GetSwordCardPath(int v)
        {
            // Unlike the sword prefab and sprite paths, this names a single prefab file, e.g. id 7
            // gives "Touken/Prefabs/Characters/Cards/000007.prefab".
            return SWORD_CARD_PATH + toPadLeft(v) + ".prefab";
        }

        /// <summary>bgmSEIDをbgmファイルビルドNo.→ファイル名への変換 </summary>
        public static string GetBGMPath(int bgmId)
        {
            // For example, bgmId 5 gives "Touken/Sounds/BGM/swr_bgm_005.mp3"; ids of 1000 or more
            // keep all their digits.
            return BGM_PATH + "swr_bgm_" + bgmId.ToString().PadLeft(3, '0') + ".mp3";
        }

        /// <summary>seIdをseファイルビルドNo.→ファイル名への変換 </summary>
        /// <param name="heapFlag">true：ヒープ音声で鳴らす</param>
        public static string GetSEPath(int seId, bool heapFlag = false)
        {
            // The file name is the same in both branches; heapFlag only selects the HeapSounds
            // subfolder.
            if (heapFlag)
                return HEAP_SE_PATH + GetSEFileName(seId);  //ヒープ音声で鳴らす場合は対象ディレクトリをヒープ音声フォルダに変更
            else
                return SE_PATH + GetSEFileName(seId);
        }
        /// <summary>seIdをseファイルビルドNo.→ファイル名への変換 </summary>
        public static string GetSEFileName(int seId)
        {
            return "swr_se_" + seId.ToString().PadLeft(3, '0') + ".mp3";
        }

        public static string GetLetterFileName(int swordID, int letterID)
        {
            // "d6" pads the same way as toPadLeft, so sword 3 and letter 12 give
            // "Touken/Data/Text/letter/swr_letter_000003_000012.html".
            return GetTextDataPath() + "letter/swr_letter_" + swordID.ToString("d6") + "_" + letterID.ToString("d6") + ".html";
        }

        /// <summary>
        /// The padded id follows the "Furnitures_01_" prefix directly, e.g. 8 gives
        /// "Touken/Prefabs/Furnitures/Furnitures_01_000008/".
        /// </summary>
        public static string GetFurnituresPath(int v) { return FURNITURE_PATH + toPadLeft(v) + "/"; }

        public static string GetPreBattlePath() { return "Touken/Prefabs/Effects/Battle/PreBattle/"; }

        public static string GetQuestMapEffect() { return QUESTMAP_EFFECTS; }

        public static string GetAlbumCardPath(int swordId)
        {
            // The padded id appears twice, once as the folder and once as the file name, with no
            // extension: id 5 gives ".../Swords/000005/Album/000005".
            return ALBUM_SWORD_PATH + toPadLeft(swordId) + "/Album/" + toPadLeft(swordId);
        }

        public static string GetResultImagePath() { return RESULT_IMAGE_PATH; }

        public static string GetInfoFoxPath() { return INFO_FOX_PATH; }
        public static string GetTextDataPath() { return TEXT_DATA_PATH; }
    }
}
