/*
 * Holds one field row and turns its Drop_item text into LitJson objects. Drop_item holds one or
 * more brace-delimited objects that use ';' where JSON uses ','. GetSelectedFieldItem rewrites
 * every ';', including any inside values, and passes each piece to JsonMapper.ToObject.
 */
using System.Collections.Generic;
using LitJson;
using System;

namespace TORVATRA.Game.Touken.Master
{
	public class FieldMaster : MasterBase
	{
		public FieldMaster ()
		{
			
		}
	
		private int area_id;
		public int Area_id {
			get {
				return area_id;
			}
			set {
				area_id = value;
			}
		}

		private int field_id;
		public int Field_id {
			get {
				return field_id;
			}
			set {
				field_id = value;
			}
		}

		private string field_name;
		public string Field_name {
			get {
				return field_name;
			}
			set {
				field_name = value;
			}
		}

		private string caption;
		public string Caption {
			// Each read turns the two characters backslash and n into a real newline and leaves
			// the stored text unchanged, so caption must be non-null before it is read.
			get { return caption.Replace ("\\n", "\n"); }
			set { caption = value; }
		}

		private int difficulty;
		public int Difficulty {
			get {
				return difficulty;
			}
			set {
				difficulty = value;
			}
		}
		
		private string drop_item;
		public string Drop_item {
			get {
				return drop_item;
			}
			set {
				drop_item = value;
			}
		}

		private int bgm_id;
		public int Bgm_id {
			get {
				return bgm_id;
			}
			set {
				bgm_id = value;
			}
		}
		
		private int limit_level;
		public int Limit_level {
			get {
				return limit_level;
			}
			set {
				limit_level = value;
			}
		}

	/// <summary>
	/// When "};{" occurs, splitting "{a;b};{c}" on '}' gives "{a;b", ";{c" and "", which become
	/// "{a,b}" and "{c}". Two objects give three pieces, three give four and four give five, so at
	/// most four objects are read. Without "};{" the whole text becomes one object, and null or
	/// empty text returns an empty list.
	/// </summary>
	public List<JsonData> GetSelectedFieldItem()
	{
		List<JsonData> ret = new List<JsonData>();
		string target = this.Drop_item;
		if(String.IsNullOrEmpty(target) == false)
		{
			if(target.Contains("};{") == true)
			{
				string[] splitTarget = target.Split('}');
				string json0 = splitTarget[0].Replace(";",",") + "}";
				string json1 = splitTarget[1].Replace(";{","{").Replace(";",",") + "}";
				
				JsonData data0 = JsonMapper.ToObject(json0);
				JsonData data1 = JsonMapper.ToObject(json1);
				
				ret.Add(data0);
				ret.Add(data1);
				if(splitTarget.Length > 3)
				{
					string json2 = splitTarget[2].Replace(";{","{").Replace(";",",") + "}";
					JsonData data2 = JsonMapper.ToObject(json2);
					ret.Add(data2);
				}
				if(splitTarget.Length > 4)
				{
					string json3 = splitTarget[3].Replace(";{","{").Replace(";",",") + "}";
					JsonData data3 = JsonMapper.ToObject(json3);
					ret.Add(data3);
				}
			}
			else
			{
				string json0 = target.Replace(";",",");
				JsonData data0 = JsonMapper.ToObject(json0);
				
				ret.Add(data0);
			}
		}
		
		return ret;
	}
	}
}
