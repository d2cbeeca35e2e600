/*
 * Extension that wraps any single value as a one-element sequence.
 */
using System.Collections.Generic;

namespace Valrovex.PelritixLib
{
    public static class IEnumerableExt
    {
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item; 
        }
    }
}
