/*
 * Converts between a string of tab-separated label:value fields and a string dictionary, in both
 * directions.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace AdStir
{
	internal class LTSV
	{
		private static char[] tab = new char[] { '\t' };

		private static char[] colon = new char[] { ':' };

		public static Dictionary<string, string> toDictionary(string ltsv)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string[] fields = ltsv.Split(LTSV.tab);
			foreach (string field in fields)
			{
				// Splitting at the first colon only keeps colons inside values, so "b:x:y" gives
				// label "b" and value "x:y". Fields without a colon are dropped, and a repeated
				// label keeps its last value.
				string[] labelAndValue = field.Split(LTSV.colon, 2);
				if (labelAndValue.Length == 2)
				{
					dictionary[labelAndValue[0]] = labelAndValue[1];
				}
			}
			return dictionary;
		}

		public static string fromDictionary(Dictionary<string, string> dict)
		{
			string[] fields = new string[dict.Count];
			int index = 0;
			StringBuilder stringBuilder = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in dict)
			{
				stringBuilder.Length = 0;
				fields[index] = stringBuilder.Append(pair.Key).Append(":").Append(pair.Value).ToString();
				index++;
			}
			// Field order follows the dictionary's enumeration order, and an empty dictionary
			// yields an empty string.
			return string.Join("\t", fields);
		}
	}
}
