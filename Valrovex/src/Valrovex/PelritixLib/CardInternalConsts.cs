/*
 * Holds two shared character sets; webFilter has the hyphen that ftsFilter lacks.
 */
using Emgu.CV.Util;
using System.Security.Cryptography;

using System.Windows.Forms;
using Newtonsoft.Json;
using Emgu.CV;
using Emgu.CV.Structure;

namespace Valrovex.PelritixLib
{
    internal static class CardInternalConsts
    {
        public static char[] webFilter = new char[]{ '.', ',', '-', '/' };
        public static char[] ftsFilter = new char[] { '.', ',', '/' };
    }
}
