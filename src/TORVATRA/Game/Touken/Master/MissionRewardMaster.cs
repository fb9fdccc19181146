/*
 * Holds one mission reward row with five int amounts (Bill, Charcoal, Steel, Coolant, File) and a
 * Drop_item text. GetSelectedFieldItem parses that text into LitJson objects, using the same
 * ';'-for-',' format as FieldMaster.
 */
using System.Collections.Generic;
using LitJson;
using System;

namespace TORVATRA.Game.Touken.Master
{
	public class MissionRewardMaster : MasterBase
	{
		public MissionRewardMaster ()
		{
			
		}

		private int mission_id;
		public int Mission_id {
			get {
				return mission_id;
			}
			set {
				mission_id = value;
			}
		}

		private int bill;
		public int Bill {
			get {
				return bill;
			}
			set {
				bill = value;
			}
		}

		private int charcoal;
		public int Charcoal {
			get {
				return charcoal;
			}
			set {
				charcoal = value;
			}
		}

		private int steel;
		public int Steel {
			get {
				return steel;
			}
			set {
				steel = value;
			}
		}

		private int coolant;
		public int Coolant {
			get {
				return coolant;
			}
			set {
				coolant = value;
			}
		}

		private int file;
		public int File {
			get {
				return file;
			}
			set {
				file = value;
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

	/// <summary>
	/// Reads at most two objects. For example, "{a};{b};{c}" splits on '}' into "{a", ";{b", ";{c"
	/// and "", but only the first two pieces become "{a}" and "{b}". Without "};{" the whole text,
	/// with each ';' turned into ',', is parsed as one object, and null or empty text gives an
	/// empty list.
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
