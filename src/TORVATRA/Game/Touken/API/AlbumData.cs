using UnityEngine;

namespace TORVATRA.Game.Touken.API
{
    /// <summary>
    /// Albumデータ
    /// </summary>
    public class AlbumData : ScriptableObject  
    {
        /// <summary>
        /// アルバムデータ
        /// </summary>
        public Album Album;
    }
}
