/*
 * Rewrites text into proper case word by word, using a static table of special spellings filled by
 * SmartCaserInit and shared by all callers. ProperCase trims the input, splits it at spaces,
 * hyphens and periods, and for each word picks the first matching rule: the listed exception's
 * spelling, upper case for a word made only of Roman numeral letters, or title case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;

namespace Valrovex.PelritixLib
{

    public static class SmartCaser
    {
        /// <summary>
        /// Call once before using SmartCase 
        /// </summary>
        /// <param name="Exceptions">Array of special cased words.</param>
        public static void SmartCaserInit(string[] Exceptions)
        {
            CaseExceptions.Clear();
            foreach(string exc in Exceptions)
            {
                // Keys are lower-cased so lookups ignore case while the value keeps the wanted
                // spelling; two entries differing only in case make Add throw an
                // ArgumentException.
                string loca = exc.ToLowerInvariant();
                CaseExceptions.Add(loca, exc);
            }
        }
        
        private static SortedList<string, string> CaseExceptions = new SortedList<string, string>(64);
        //  Word is delimited by:
        //  1) A space
        //  2) The end of string
        //  3) A hyphen
        //  4) A period
        private static char[] separ = { ' ', '-', '.'};

        public static string ProperCase(Control c)
        {
            return ProperCase(c.Text);
        }

        public static string ProperCase(string original)
        {
            if (string.IsNullOrEmpty(original))
            {
                return original;
            }

            StringBuilder S = new StringBuilder(original.Trim());

            int start_pos = 0;
            int Len = S.Length;

            // Running to Len inclusive lets the end of the string close the last word; the end_pos
            // == Len test comes first so S is never indexed past its end.
            for (int end_pos = 0; end_pos <= Len; end_pos++)
            {
                if (end_pos == Len || separ.Contains(S[end_pos]))
                {
                    // Skips the empty words left by adjacent separators, such as two spaces in a
                    // row.
                    if (end_pos > start_pos)
                    {
                        string current_word = S.ToString(start_pos, end_pos - start_pos);
                        string temp = current_word.ToLowerInvariant();

                        /**
                         *  - Check for Exception
                         *  - Check likeliness of being a Roman numeral
                         *  - Else use .NET Method
                         */
                        if (CaseExceptions.ContainsKey(temp))
                        {
                            if (current_word != CaseExceptions[temp])
                            {
                                S.Replace(current_word, CaseExceptions[temp], start_pos, current_word.Length);
                            }
                        }
                        else if (IsRoman(current_word)) 
                        {
                            S.Replace(current_word, current_word.ToUpperInvariant(), start_pos, current_word.Length);
                        }
                        else if (char.IsLower(current_word[0]) || !char.IsLower(current_word[current_word.Length - 1]))
                        {
                            S.Replace(current_word, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(temp), start_pos, current_word.Length);
                        }
                    }
                    start_pos = end_pos + 1;
                }
            }

            return S.ToString();
        }

        
        /// <summary>
        /// Checks letters only, not numeral order, so any word built from I, V, X, L, C, D and M
        /// counts: mix and did become MIX and DID.
        /// </summary>
        private static bool IsRoman(string w)
        {
            if (!string.IsNullOrEmpty(w))
            {
                string UW = w.ToUpperInvariant();

                for (int j = 0; j < UW.Length; j++)
                {
                    char c = UW[j];

                    if ("IVXLCDM".IndexOf(c) == -1)
                        return false;
                }

                return true;
            }

            return false;
        }

    }
}
