using UnityEngine;
using TORVATRA.Game.Touken.API;

namespace TORVATRA.Game.Touken.API
{
	public class ForgeData : ScriptableObject
	{
		public Forge Forge;

		/// <summary>
		/// Turns the server text into JSON whose scalar values are all quoted strings, so every
		/// field of Forge can be read as a string.
		/// </summary>
		public static string ConvJsonText(string text)
		{
			string ReturnStr = text;
			// Empty objects become arrays first so that the quoting passes below skip them; the
			// last table entry changes them back to {}.
			ReturnStr = ReturnStr.Replace("{}", "[]");
			ReturnStr = ReturnStr.Replace("\":", "\":\"");
			ReturnStr = ReturnStr.Replace(",\"", "\",\"");
			ReturnStr = ReturnStr.Replace("}", "\"}");

			string[,] convDatas =
			{
				{"\"\"", "\""},
				{"\"null\"", "null"},
				{"\":\"{", "\":{"},
				{"}\",", "},"},
				{"}\"}", "}}"},
				{"\"[]\"", "{}"},
			};

			for (int i = 0; i < convDatas.GetLength(0); i++)
			{
				// Repeated until no match is left, because a single Replace can leave new matches
				// behind. The first entry runs once only, so that an empty value keeps its two quotes.
				while (ReturnStr.Contains(convDatas[i, 0]))
				{
					ReturnStr = ReturnStr.Replace(convDatas[i, 0], convDatas[i, 1]);
					if (i == 0) break;
				}
			}

			return ReturnStr;
		}
	}
}
