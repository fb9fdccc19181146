/*
 * Holds one conquest field row: conquest and field ids, name, difficulty, caption, time needed,
 * two experience values and drop text. Caption turns stored backslash-n sequences into line breaks
 * on each read. GetSelectedFieldItem parses the drop text into a list of LitJson objects, one per
 * reward choice.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace TORVATRA.Game.Touken.Master
{
	public class ConquestFieldMaster : MasterBase {
		private int conquest_id;
		private int field_id;
		private string field_name;
		private int difficulty;
		private string caption;
		private int necessary_time;		//必要時間（分を指定）
		private int exp_user;
		private int exp_token;
        private string drop_item;       //ドロップアイテム

        public int Conquest_id 
		{
			get{ return conquest_id; }
			set{ this.conquest_id = value; }
		}
		
		public int Field_id 
		{
			get{ return field_id; }
			set{ this.field_id = value; }
		}
		
		public string Field_name 
		{
			get{ return field_name; }
			set{ this.field_name = value; }
		}
		
		public int Difficulty 
		{
			get{ return difficulty; }
			set{ this.difficulty = value; }
		}
		
		public string Caption 
		{
			get {
				// Converts each literal backslash-n pair into a newline at read time; a null
				// caption makes this getter throw.
				return caption.Replace( "\\n", "\n" );
			}
			set{ this.caption = value; }
		}
		
		public int Necessary_time 
		{
			get{ return necessary_time; }
			set{ this.necessary_time = value; }
		}
		
		public int Exp_user 
		{
			get{ return exp_user; }
			set{ this.exp_user = value; }
		}
		
		/// <summary>
		/// The property is spelled Exp_touken while its backing field is exp_token; both name the
		/// same value.
		/// </summary>
		public int Exp_touken 
		{
			get{ return exp_token; }
			set{ this.exp_token = value; }
		}

        public string Drop_item
        {
            get { return drop_item; }
            set { this.drop_item = value; }
        }

        /// <summary>
        /// 選択可能アイテムJSON変換
        /// </summary>
        /// <returns>選択可能リワード</returns>
        public List<JsonData> GetSelectedFieldItem()
        {

            List<JsonData> masterData = new List<JsonData>();

            string dropItem = this.Drop_item;

            // An empty or null drop text leaves the list empty, so callers get a list back rather
            // than null.
            if( !string.IsNullOrEmpty( dropItem ) )
            {
                //--- 複数回選択できるケース
                if( dropItem.Contains( "};{" ) )
                {
                    // Splitting on the closing brace leaves one piece per object plus an empty
                    // trailing piece, so two objects give three pieces and three give four; each
                    // object must contain no inner "}".
                    string[] str = dropItem.Split( new char[] { '}' } );
                    string dropstr1 = str[0].Replace( ";", "," ) + "}";
                    // Later pieces begin with the semicolon that joined them, so ";{" is reduced
                    // to "{" before the remaining semicolons become commas and the closing brace
                    // is put back.
                    string dropstr2 = str[1].Replace( ";{", "{" ).Replace( ";", "," ) + "}";

                    JsonData json1 = JsonMapper.ToObject( dropstr1 );
                    JsonData json2 = JsonMapper.ToObject( dropstr2 );
                    masterData.Add( json1 );
                    masterData.Add( json2 );

                    // Three objects produce four pieces, so 3 < 4 lets the third through; the
                    // fourth object needs five pieces, and objects after the fourth are ignored.
                    if( 3 < str.Length  )
                    {
                        string dropstr3 = str[2].Replace( ";{", "{" ).Replace( ";", "," ) + "}";
                        JsonData json3 = JsonMapper.ToObject( dropstr3 );
                        masterData.Add( json3 );
                    }

                    if( 4 < str.Length  )
                    {
                        string dropstr4 = str[3].Replace( ";{", "{" ).Replace( ";", "," ) + "}";
                        JsonData json4 = JsonMapper.ToObject( dropstr4 );
                        masterData.Add( json4 );
                    }

                }

                //--- １回のケース
                else
                {
                    // Every semicolon becomes a comma, including any inside string values, and the
                    // text is parsed as it stands without adding braces.
                    string dropstr = dropItem.Replace( ";", "," );

                    JsonData json = JsonMapper.ToObject( dropstr );
                    masterData.Add( json );
                }

            }
            return masterData;
        }

    }
    
}
