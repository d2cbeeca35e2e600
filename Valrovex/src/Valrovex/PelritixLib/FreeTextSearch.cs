using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Valrovex.PelritixLib {
	public class FreeTextSearch {
		//list of the text to search within
		public string[] source;

		//performs the search. word list will be ranked by the most number of matching words
		public string[] search(string[] words) {
			int foundcount = 0;
			Dictionary<int, int> found = new Dictionary<int, int>();

			// Each word counts once per entry even if it occurs several times, so an entry's count
			// never exceeds the number of words.
			for (int i = source.Length, k = 0; k < i; k++) {
				foreach (string word in words) {
					if (source[k].IndexOf(word, StringComparison.InvariantCultureIgnoreCase) > -1) {
						//number of matching key words
						if (found.ContainsKey(k)) {
							found[k]++;
						} else {
							found.Add(k, 1);
						}
					}
				}
			}

			if (found.Count > 0) {
				// Bucket index is match count minus one, e.g. an entry matching 2 of 3 words goes
				// into rankedlist[1].
				List<int>[] rankedlist = new List<int>[words.Length];
				for (int i = 0; i < words.Length; i++) {
					rankedlist[i] = new List<int>();
				}

				//rank found items
				foreach (var x in found) {
					rankedlist[x.Value - 1].Add(x.Key);
				}

				//descending order
				string[] foundlist = new string[found.Count];
				foundcount = 0;
				// Walking buckets from highest to lowest puts entries matching the most words
				// first.
				for (int rank = words.Length - 1; rank >= 0; rank--) {
					foreach (int i in rankedlist[rank]) {
						foundlist[foundcount] = this.source[i];
						foundcount++;
					}
				}

				return foundlist;
			} else {
				// Returns null, not an empty array, when nothing matches.
				return null;
			}
		}
	}
}
