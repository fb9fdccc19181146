/*
 * Holds one row of the anniversary voice master: an anniversary id, a voice name and a category,
 * each behind a plain get/set property.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Master
{
    /// <summary>
    /// Has no lookup methods of its own, and its Start and Update bodies are empty.
    /// </summary>
    public class AnniversaryVoiceMaster : MasterBase
    {
        //記念日・ボイスマスター用

        //ID
        private int anniversary_id;
        //ボイス名
        private string voice_name;
        //カテゴリー
        private int category;

        public int Anniversary_id
        {
            get { return anniversary_id; }
            set { this.anniversary_id = value; }
        }

        public string Voice_name
        {
            get { return voice_name; }
            set { this.voice_name = value; }
        }

        public int Category
        {
            get { return category; }
            set { this.category = value; }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
