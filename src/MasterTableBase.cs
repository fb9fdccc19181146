/*
 * Loads one master table per row type T. LoadFromAssetPath takes a .bytes TextAsset from a
 * preloaded dictionary, runs its bytes through AesCryptography.Decrypt, decodes them as UTF-8 and
 * passes the text to GetText. GetText splits the text into lines and turns each comma-separated
 * line into a T through MasterBase.Load. The static fields are separate for each T, and each
 * GetText call replaces masterList and masters.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TORVATRA;
using TORVATRA.Game.Touken.Master;

public class MasterTableBase<T> where T : MasterBase, new() {
	public static List<object> masterList;
	public static Dictionary<string, List<object>> masters;
	protected static bool hasHeaders = true;
	private static string header = string.Empty;

	public static bool HasHeaders {
		get { return hasHeaders; }
		set { hasHeaders = value; }
	}

	public static string Header {
		get { return header; }
		set { header = value; }
	}

	///<summary>
	///全フィールドのヘッダを作って返す。
	///</summary>
	public static string GetHedders<T1>(){
		string result = string.Empty;
		System.Type t = typeof(T1);
		PropertyInfo[] properties = t.GetProperties();
		foreach(PropertyInfo property in properties){
			if (result != string.Empty) {
				result += ",";
			}
			result += property.Name;
		}
		return result;
	}

	///<summary>
	///テキストデータを読み込んで、マスターテーブル作成
	///</summary>
	public static void LoadFromAssetPath(Dictionary<string, Object> masterdataDic, string assetPath){
		// The column names come from T's public property names in GetProperties order, and the
		// file has no header row, so columns are matched to properties by position.
		HasHeaders = false;
		Header = GetHedders<T>();

		string bundlePath = "Touken/Data/Master/Bin/" + assetPath + ".bytes";
		string text = string.Empty;
		TextAsset locData = masterdataDic [bundlePath] as TextAsset;
		AesCryptography aesC = new AesCryptography ();
		byte[] result = aesC.Decrypt (locData.bytes);
		text += System.Text.Encoding.UTF8.GetString (result);
		GetText (text);
	}

	public static void GetText(string Text) {
		Text = Text
			.Trim()
			.Replace("\r", string.Empty)
			+ "\n";

		List<string> lines = Text.Split('\n').ToList();
		string[] headerElements;
		if (hasHeaders) {
			headerElements = lines[0].Split(',');
			lines.RemoveAt(0);
		}
		else {
			headerElements = Header.Split(',');
		}

		masters = new Dictionary<string, List<object>>();
		masterList = new List<object>();
		foreach (string line in lines) {
			if (line == null || line == string.Empty) {
				continue;
			}
			ParseLine(line, headerElements);
		}
	}

	private static void ParseLine(string line, string[] headerElements) {
		bool hasJson = false;
		string json = string.Empty;
		// A bracketed part may contain commas. It is replaced by the placeholder json before the
		// split and put back into its field afterwards. Only the first [ ... ] pair is handled.
		if(line.Contains("[")){
			json = "[" + line.Split('[')[1].Split(']')[0] + "]";
			if(json != string.Empty){
				line = line.Replace(json, "json");
				hasJson = true;
			}
		}

		string[] elements = line.Split(',');

		if (elements.Length == 1)
			return;

		// Short rows are padded with headerElements.Length - elements.Length - 1 commas. With 5
		// headers and 3 fields that adds one comma, giving 4 fields, so only 4 columns are set. A
		// row with more fields than headers throws at headerElements[i].
		if (elements.Length != headerElements.Length){
			for(int i = 0; i < headerElements.Length - elements.Length - 1; i++){
				line += ",";
			}
			elements = line.Split(',');
		}

		Dictionary<string, string> param = new Dictionary<string, string>();
		for (int i = 0; i < elements.Length; i++) {
			if(hasJson && elements[i].Contains("json")){
				elements[i] = elements[i].Replace("json", json);
			}
			param.Add(headerElements[i], elements[i]);
		}
		T m = new T();
		m.Load(param);
		masterList.Add(m);

		System.Type t = typeof(T);
		// masters holds the same list object as masterList, so it is registered once under T's
		// name and later rows show up through it.
		if (!masters.ContainsKey(t.Name)) {
			masters.Add(t.Name, masterList);
		}
	}
}
