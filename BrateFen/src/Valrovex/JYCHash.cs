/*
 * Builds, stores and searches hash fingerprints of images. HashValues takes the regions cut by
 * PrepareImageForHash and turns them into six 64-bit perceptual hashes plus one packed
 * border-colour word, and converts that set to and from one line of hex text. HashManager writes
 * such lines for a folder tree, reads them back into the in-memory list HVS, and FindSimilars
 * scans that list with distance and colour filters to produce scored HashResult entries. HVS is
 * empty until ImportTextDBOfHashes has run, so a search before any import returns no matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Valrovex
{
    /// <summary>
    /// Unpacks one 6-bit colour code into three 2-bit channels, each 0..3. The layout is red in
    /// bits 5-4, green in bits 3-2 and blue in bits 1-0, the same layout ConvertColorTo6Bits
    /// builds.
    /// </summary>
    public class ColorEncoded
    {

        public int red;
        public int green;
        public int blue;

        public ColorEncoded(uint encoded)
        {
            red = (int)(encoded & 0x30) >> 4;
            green = (int)(encoded & 0x0C) >> 2;
            blue = (int)(encoded & 0x03);
        }

        /// <summary>
        /// Sums the per-channel absolute differences, so the result is 0..9; for example 0x30 (red
        /// 3) against 0x03 (blue 3) gives 3+0+3 = 6.
        /// </summary>
        public int Difference(ColorEncoded ce)
        {
            return Math.Abs(ce.red - red) + Math.Abs(ce.green - green) + Math.Abs(ce.blue - blue);
        }
    }

    public class HashResult
    {
        public string id;
        public uint hamming;
        public int ColorDiff;
        public double confidence;
        /// <summary>
        /// Confidence is printed with two decimals and followed by a literal percent sign, then the
        /// whole-image distance, the colour difference and the id.
        /// </summary>
        public override string ToString()
        {
            return confidence.ToString("F2") + "%  H:" + hamming.ToString() + " C:" + ColorDiff.ToString() + " F:" + id;
        }
    }

    /// <summary>
    /// One fingerprint: hashes of the whole image, its centre and its four corners (top-left,
    /// top-right, bottom-left, bottom-right), plus four packed border colours.
    /// </summary>
    public class HashValues
    {
        public string id;
        public ulong all;
        public ulong center;
        public ulong[] corners = new ulong[4];
        public uint BordersColorsHash;
        public HashValues()
        { }
        public HashValues(HashRegions HR)
        {
            Calculate(HR);
        }
        /// <summary>
        /// Expects seven space-separated hex fields in the order ToString writes them. Any other
        /// field count leaves every hash at zero, and a field that is not valid hex makes Convert
        /// throw.
        /// </summary>
        public HashValues(string hvs)
        {
            string[] ids = hvs.Split(' ');
            if (ids.Length == 7)
            {
                all = Convert.ToUInt64(ids[0], 16);
                center = Convert.ToUInt64(ids[1], 16);
                corners[0] = Convert.ToUInt64(ids[2], 16);
                corners[1] = Convert.ToUInt64(ids[3], 16);
                corners[2] = Convert.ToUInt64(ids[4], 16);
                corners[3] = Convert.ToUInt64(ids[5], 16);
                BordersColorsHash = Convert.ToUInt32(ids[6], 16);
            }
        }

        /// <summary>
        /// A null HR leaves the existing values untouched, so HashValues(null) stays all zero.
        /// </summary>
        public void Calculate(HashRegions HR)
        {
            if (HR != null)
            {
                all = ImageHash.PerceptualHash(HR.all.Data);
                center = ImageHash.PerceptualHash(HR.center.Data);
                corners[0] = ImageHash.PerceptualHash(HR.corners[0].Data);
                corners[1] = ImageHash.PerceptualHash(HR.corners[1].Data);
                corners[2] = ImageHash.PerceptualHash(HR.corners[2].Data);
                corners[3] = ImageHash.PerceptualHash(HR.corners[3].Data);
                BordersColorsHash = HR.BordersColorsHash;
            }
        }
        /// <summary>
        /// Fixed widths (16 hex digits per hash, 8 for the colour word) keep the line parseable by
        /// the string constructor.
        /// </summary>
        public override string ToString()
        {
            return (all.ToString("X16") + " " +
                    center.ToString("X16") + " " +
                    corners[0].ToString("X16") + " " +
                    corners[1].ToString("X16") + " " +
                    corners[2].ToString("X16") + " " +
                    corners[3].ToString("X16") + " " +
                    BordersColorsHash.ToString("X8"));
        }

        public string HammingToString(HashValues hv)
        {
            return (ImageHash.HammingDistance(this.all, hv.all).ToString() + " " +
                ImageHash.HammingDistance(this.center, hv.center).ToString() + " " +
                ImageHash.HammingDistance(this.corners[0], hv.corners[0]).ToString() + " " +
                ImageHash.HammingDistance(this.corners[1], hv.corners[1]).ToString() + " " +
                ImageHash.HammingDistance(this.corners[2], hv.corners[2]).ToString() + " " +
                ImageHash.HammingDistance(this.corners[3], hv.corners[3]).ToString() + " c:" +
                HashValues.CompareBordersColors(this.BordersColorsHash, hv.BordersColorsHash).ToString()
                );
        }
        /// <summary>
        /// Compares the four packed bytes pairwise as 6-bit colours and adds the differences, so
        /// the result is 0..36. The upper two bits of each byte are ignored by ColorEncoded.
        /// </summary>
        static public int CompareBordersColors(uint cb1, uint cb2)
        {
            uint bc1 = cb1 & 0xFF;
            uint bc2 = cb2 & 0xFF;
            ColorEncoded ce1 = new ColorEncoded(bc1);
            ColorEncoded ce2 = new ColorEncoded(bc2);
            int diff = ce1.Difference(ce2);
            bc1 = (cb1 & 0xFF00) >> 8;
            bc2 = (cb2 & 0xFF00) >> 8;
            ce1 = new ColorEncoded(bc1);
            ce2 = new ColorEncoded(bc2);
            diff += ce1.Difference(ce2);
            bc1 = (cb1 & 0xFF0000) >> 16;
            bc2 = (cb2 & 0xFF0000) >> 16;
            ce1 = new ColorEncoded(bc1);
            ce2 = new ColorEncoded(bc2);
            diff += ce1.Difference(ce2);
            bc1 = (cb1 & 0xFF000000)>>24;
            bc2 = (cb2 & 0xFF000000)>>24;
            ce1 = new ColorEncoded(bc1);
            ce2 = new ColorEncoded(bc2);
            diff += ce1.Difference(ce2);
            return diff;
        }
    }

    public class HashManager
    {
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        PrepareImageForHash pifh = new PrepareImageForHash();
        ImageHash imageH = new ImageHash();

        /// <summary>
        /// In-memory database filled by ImportTextDBOfHashes and scanned in full by FindSimilars.
        /// Nothing clears it, so importing the same file twice duplicates every entry.
        /// </summary>
        public List<HashValues> HVS = new List<HashValues>(200000);

        /// <summary>
        /// Same options as the single-file FindSimilars, so indexed hashes and query hashes come
        /// from identical preparation.
        /// </summary>
        public void GetHashesOfFolder(string RootFolder, string ResultsFile)
        {
            pifh.doStdSize = true;
            pifh.OptionAddColors = true;
            // The results file is appended to, never truncated, and its first line becomes the
            // folder prefix ImportTextDBOfHashes reads back.
            System.IO.File.AppendAllText(ResultsFile, "F:" + RootFolder + Environment.NewLine);
            // Breadth-first walk. Subfolders are queued before the current folder's files are
            // hashed, and a folder that cannot be listed is reported and skipped rather than
            // stopping the walk.
            Queue<string> folders = new Queue<string>();
            folders.Enqueue(RootFolder);
            while (folders.Count > 0)
            {
                string Folder = folders.Dequeue();
                try
                {
                    foreach (string nAll in System.IO.Directory.GetDirectories(Folder))
                    {
                        folders.Enqueue(nAll);
                    }
                }
                catch (Exception eDirs)
                {
                    Console.Error.WriteLine(eDirs);
                }
                string[] files = null;
                try
                {
                    // Only files whose names end in r.jpg are hashed.
                    files = System.IO.Directory.GetFiles(Folder, "*r.jpg");
                }
                catch (Exception eFiles)
                {
                    log.Error("Go", eFiles);
                }

                if (files != null)
                    for(int i=0; i<files.Length; i++)
                    {
                        HashRegions HR = pifh.GetHashRegions(files[i]);
                        // Files that fail to load are left out of the output, since GetHashRegions
                        // returns null on errors.
                        if (HR != null)
                        {
                            HashValues HV0 = new HashValues(HR);
                            string hvs = HV0.ToString();
                            // Each line holds the path relative to RootFolder, a tab, and the
                            // seven hex fields.
                            File.AppendAllText(ResultsFile, files[i].Substring(RootFolder.Length) + "\t" + hvs + Environment.NewLine);
                        }
                    }
            }
        }

        /// <summary>
        /// Returns the number of lines read after the header, which also counts lines skipped for
        /// not having exactly two tab-separated fields.
        /// </summary>
        public int ImportTextDBOfHashes(string filePath)
        {
            int nb = 0;
            using (StreamReader reader = new StreamReader(File.OpenRead(filePath)))
            {
                string folder = reader.ReadLine();
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    string[] files = line.Split('\t');
                    if (files.Length == 2)
                    {
                        // The id is the header line as read, a backslash, and the stored relative
                        // path.
                        HashValues hv = new HashValues(files[1]);
                        hv.id = folder + "\\" + files[0];
                        HVS.Add(hv);
                    }
                    nb++;
                }
            }
            return nb;
        }

        public HashResult[] FindSimilars(string filePath, uint MaxH, int MaxC, bool filterCenter, bool filterBorders)
        {
            pifh.doStdSize = true;
            pifh.OptionAddColors = true;
            // If loading fails, HR is null and the search runs with an all-zero fingerprint.
            HashRegions HR = pifh.GetHashRegions(filePath);
            HashValues hv = new HashValues(HR);
            return FindSimilars(hv, MaxH, MaxC, filterCenter, filterBorders);
        }

        /// <summary>
        /// Linear scan that returns matches in HVS order, unsorted. For every entry, the
        /// whole-image distance must be at most MaxH, the colour difference strictly below MaxC,
        /// and, when requested, the centre and all four corners at most MaxD. With MaxC 0 nothing
        /// passes, because colour differences are never negative.
        /// </summary>
        public HashResult[] FindSimilars(HashValues hv, uint MaxH, int MaxC, bool filterCenter, bool filterBorders)
        {
            // Renvoi les hash dont le Hamming est plus petit que MaxH
            uint MaxD = (uint)((MaxH*1.5)+0.5);

            List<HashResult> MatchingResults = new List<HashResult>(64);
            foreach (HashValues hashG in HVS)
            {
                uint hamming = ImageHash.HammingDistance(hv.all, hashG.all);
                if (hamming <= MaxH)
                {
                    double MaxValue = 99;     // hamming est de 0 a 64 ( en uint mais toujours positif)
                    double confidence = MaxValue - hamming;
                    int colordiff = HashValues.CompareBordersColors(hv.BordersColorsHash, hashG.BordersColorsHash);
                    if (colordiff < MaxC)
                    {
                        if (!filterCenter || (ImageHash.HammingDistance(hv.center, hashG.center) <= MaxD))
                        {
                            if (!filterBorders || (ImageHash.HammingDistance(hv.corners[0], hashG.corners[0]) <= MaxD))
                            {
                                if (!filterBorders || (ImageHash.HammingDistance(hv.corners[1], hashG.corners[1]) <= MaxD))
                                {
                                    if (!filterBorders || (ImageHash.HammingDistance(hv.corners[2], hashG.corners[2]) <= MaxD && ImageHash.HammingDistance(hv.corners[3], hashG.corners[3]) <= MaxD))
                                    {
                                        HashResult hr = new HashResult();
                                        hr.id = hashG.id;
                                        hr.hamming = hamming;
                                        hr.ColorDiff = colordiff;
                                        // Score = 99 − distance − colour difference; for example,
                                        // a distance of 4 and a colour difference of 3 give 92.
                                        hr.confidence = confidence - hr.ColorDiff;
                                        MatchingResults.Add(hr);
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return MatchingResults.ToArray();
        }
    }
}
