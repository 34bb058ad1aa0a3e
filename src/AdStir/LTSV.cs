using System;
using System.Text;
using System.Collections.Generic;

namespace AdStir
{
	internal class LTSV
	{
		private static char[] tab = new char[] { '\t' };

		private static char[] colon = new char[] { ':' };

		/// <summary>
		/// Fields without a colon are skipped. Splitting at the first colon lets values hold
		/// colons, and a repeated label keeps its last value.
		/// </summary>
		public static Dictionary<string, string> toDictionary(string ltsv)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string[] array = ltsv.Split(LTSV.tab);
			foreach (string text in array)
			{
				string[] array2 = text.Split(LTSV.colon, 2);
				if (array2.Length == 2)
				{
					dictionary[array2[0]] = array2[1];
				}
			}
			return dictionary;
		}

		/// <summary>
		/// "a:1\tb:2" results from {a:1, b:2}. Order follows dictionary enumeration.
		/// </summary>
		public static string fromDictionary(Dictionary<string, string> dict)
		{
			string[] array = new string[dict.Count];
			int num = 0;
			StringBuilder stringBuilder = new StringBuilder();
			foreach (KeyValuePair<string, string> current in dict)
			{
				stringBuilder.Length = 0;
				array[num] = stringBuilder.Append(current.Key).Append(":").Append(current.Value).ToString();
				num++;
			}
			return string.Join("\t", array);
		}
	}
}
