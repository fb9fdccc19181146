/*
 * Fills a master-data row from column-name/text pairs by reflection. Each key names a property of
 * the concrete subclass. int and double values are parsed, string values are set as they are, and
 * properties of other types are left unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

using TORVATRA;
using TORVATRA.Game.Touken.Master;

public class MasterBase {
	public void Load(Dictionary<string, string> param) {
		foreach (string key in param.Keys) {
			this.SetField(key, param[key]);
		}
	}

	private void SetField(string key, string value) {
		// A key with no matching property gives null here, and the next line then throws.
		PropertyInfo property = this.GetType().GetProperty(key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);

		// int型の処理
		if (property.PropertyType == typeof(int)) {
			property.SetValue(this, int.Parse(value),null);
		}
		// string型の処理
		else if (property.PropertyType == typeof(string)) {
			property.SetValue(this, value,null);
		}
		// double型の処理
		else if (property.PropertyType == typeof(double)) {
			property.SetValue(this, double.Parse(value),null);
		}
	}
}
