/*
 * Defines the tutorial steps as single-bit flags in a uint and tests a player's status against
 * them. isCompelte returns true when every bit of type is set in status, so it works for one flag
 * or a mask of several. isAllCompelte builds a mask of five flags and applies the same test.
 */
namespace TORVATRA.Game.Touken.Tutorial
{
    public class Tutorial
    {
        /// <summary>
        /// Each value is a distinct power of two, from 1 up to 134217728, so flags combine with |
        /// without overlapping.
        /// </summary>
        public static uint TUTORIAL_NAME = 1u;
        public static uint TUTORIAL_FAVORITE_SWORD = 2u;
        public static uint TUTORIAL_BATTLE = 4u;
        public static uint TUTORIAL_REPAIR_START = 8u;
        public static uint TUTORIAL_REPAIR_END = 16u;
        public static uint TUTORIAL_FORGE_START = 32u;
        public static uint TUTORIAL_FORGE_END = 64u;
        public static uint TUTORIAL_EQUIP_FORGE = 128u;
        public static uint TUTORIAL_PARTY = 256u;
        public static uint TUTORIAL_EQUIP = 512u;
        public static uint TUTORIAL_SUMMARY = 1024u;
        public static uint TUTORIAL_COMPOSITION = 2048u;
        public static uint TUTORIAL_PRACTICE = 4096u;
        public static uint TUTORIAL_CONQUEST = 8192u;
        public static uint TUTORIAL_FURNITURE = 16384u;
        public static uint TUTORIAL_WORK = 32768u;
        public static uint TUTORIAL_STAGE_6_SELECT = 65536u;
        public static uint TUTORIAL_STAGE_6_RELEASE = 131072u;
        public static uint TUTORIAL_EVENT_STAGE_1_RELEASE = 262144u;
        public static uint TUTORIAL_EVENT_STAGE_1_BOSS = 524288u;
        public static uint TUTORIAL_EVENT_STAGE_1_LAYER_2_SALLY = 1048576u;
        public static uint TUTORIAL_EVENT_STAGE_1_LAYER_11_SALLY = 2097152u;
        public static uint TUTORIAL_EVENT_STAGE_1_LAYER_21_SALLY = 4194304u;
        public static uint TUTORIAL_EVENT_STAGE_1_LAYER_50_SALLY = 8388608u;
        public static uint TUTORIAL_EVENT_STAGE_1_LAYER_100_SALLY = 16777216u;
        public static uint TUTORIAL_STAGE_6_FIELD_3_RELEASE = 33554432u;
        public static uint TUTORIAL_SWORD_LEAVE = 134217728u;

        /// <summary>
        /// Check completed the specified status and type.
        /// </summary>
        /// <returns><c>true</c>, if complete was ised, <c>false</c> otherwise.</returns>
        /// <param name="status">Status.</param>
        /// <param name="type">Type.</param>
        public static bool isCompelte(uint status, uint type)
        {
            // Example: status 13 (1|4|8) with type 12 (4|8) gives 12 == 12, so true; with type 6
            // it gives 4 != 6, so false. A type of 0 always returns true.
            return (status & type) == type;
        }

        /// <summary>
        /// Check to complete all tutorial.
        /// </summary>
        /// <returns><c>true</c>, if all compelte was ised, <c>false</c> otherwise.</returns>
        /// <param name="status">Status.</param>
        public static bool isAllCompelte(int status)
        {
            // Only these five flags are required: 1024 + 4096 + 8192 + 16384 + 32768 = 62464. The
            // name, battle, repair and other flags are not checked.
            uint all = Tutorial.TUTORIAL_SUMMARY |
                    Tutorial.TUTORIAL_PRACTICE |
                    Tutorial.TUTORIAL_CONQUEST |
                    Tutorial.TUTORIAL_FURNITURE |
                    Tutorial.TUTORIAL_WORK;
            // The int is cast to uint, so in an unchecked context a negative status keeps its bit
            // pattern; -1 sets every bit and returns true.
            return isCompelte((uint)status, all);
        }
    }
}
