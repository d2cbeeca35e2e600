/*
 * A background thread imports scanner output. Start creates the thread and signals it once; each
 * signal then runs one pass over every .kgc file in the images folder, oldest first. ImportFile
 * parses the file into groups and cards. Then, under DBManager.CardsDBLock, it inserts the groups
 * and records their days, moves each card's images, inserts the card and its group link, and notes
 * its location. Location statistics are refreshed after the lock is released. _newGroupDates is
 * written by the worker and drained by GetNewGroupDatesAndReset from another thread, guarded by
 * locking the list itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Valrovex.PelritixLib;

using log4net;

namespace Valrovex.DB
{
    /// <summary>
    /// Background thread that imports the scanner's output: each &lt;guid&gt;.kgc in the images
    /// folder (group lines "#id=...", card lines "id=...") with its cards' &lt;guid&gt;r.jpg and
    /// &lt;guid&gt;v.jpg. Images move to Year\MMDD of the scan day, groups and cards go into the
    /// cards database, the .kgc is deleted and the callback gets the number of cards imported.
    /// </summary>
    public class ImportKgcFiles
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private DBManager _dbMan;
        /// <summary>
        /// Invoked on the import thread, not on the thread that created this object.
        /// </summary>
        private CallbackCardsImported _callback;
        private Thread _thread;
        /// <summary>
        /// Auto-reset: one Set releases one pass. Several Resume calls made while a pass is running
        /// collapse into a single further pass.
        /// </summary>
        private AutoResetEvent _wake = new AutoResetEvent(false);
        /// <summary>
        /// Volatile so the worker sees Stop's write without locking. It is checked before each pass
        /// and between files, never inside a file.
        /// </summary>
        private volatile bool _stop;
        /// <summary>
        /// The list itself is the lock object for both the worker and GetNewGroupDatesAndReset.
        /// </summary>
        private List<string> _newGroupDates = new List<string>();

        /// <summary>
        /// A card whose position is already used in its location is put after the last card there.
        /// </summary>
        public bool AutoCorrectPosition;

        /// <summary>
        /// Nothing runs until Start is called.
        /// </summary>
        public ImportKgcFiles(DBManager dbMan, CallbackCardsImported callback)
        {
            _dbMan = dbMan;
            _callback = callback;
        }

        public void Start()
        {
            _thread = new Thread(DoWork);
            _thread.IsBackground = true;
            _thread.Start();
            // Signals at once so .kgc files already waiting are imported without a separate
            // Resume.
            Resume();
        }

        public void Resume()
        {
            _wake.Set();
        }

        public void Stop()
        {
            // The flag is set before the signal so that the woken thread sees it and exits instead
            // of starting a pass.
            _stop = true;
            _wake.Set();
            if (_thread != null)
            {
                // Waits for the file in progress to finish, since _stop is only checked between
                // files. The null check covers Stop without Start.
                _thread.Join();
            }
        }

        /// <summary>
        /// The scan days (yyyyMMdd) of the groups imported since the last call.
        /// </summary>
        public string[] GetNewGroupDatesAndReset()
        {
            lock (_newGroupDates)
            {
                // Copying and clearing under the same lock means each date added by the worker is
                // returned by exactly one call.
                string[] dates = _newGroupDates.ToArray();
                _newGroupDates.Clear();
                return dates;
            }
        }

        private void DoWork()
        {
            while (true)
            {
                _wake.WaitOne();
                if (_stop)
                    break;
                try
                {
                    int cnt = 0;
                    // The file list is taken once per pass, so files written later wait for the
                    // next Resume. Ordering by last write time imports older scans first.
                    foreach (string kgc in Directory.GetFiles(_dbMan.Km.ImagesFolder, "*.kgc").OrderBy(f => File.GetLastWriteTimeUtc(f)))
                    {
                        if (_stop)
                            break;
                        cnt += ImportFile(kgc);
                    }
                    // The total covers the whole pass; the callback is skipped when nothing was
                    // imported.
                    if (cnt > 0 && _callback != null)
                    {
                        _callback(cnt);
                    }
                }
                catch (Exception e)
                {
                    // An exception ends the current pass but not the thread. A .kgc file whose
                    // import threw is not deleted, so it is read again on the next pass.
                    log.Error("ImportKgcFiles", e);
                }
            }
        }

        /// <summary>
        /// Imports one .kgc file and deletes it; returns the number of cards imported.
        /// </summary>
        public int ImportFile(string kgcFile)
        {
            log.Info("Importing " + kgcFile);
            string imagesFolder = _dbMan.Km.ImagesFolder;
            // The file's local last write time gives the folder. For example, a file written on
            // day 5 of month 3 of year Y goes to Y\0305, and rltPath is what InsertCard stores.
            DateTime scanDay = File.GetLastWriteTime(kgcFile);
            string rltPath = Path.Combine(scanDay.Year.ToString(), scanDay.Month.ToString("D2") + scanDay.Day.ToString("D2"));
            string absPath = Path.Combine(imagesFolder, rltPath);
            Directory.CreateDirectory(absPath);

            List<GroupOfCards> groups = new List<GroupOfCards>();
            List<Card> cards = new List<Card>();
            // Lines starting with neither prefix are ignored.
            foreach (string line in File.ReadAllLines(kgcFile))
            {
                try
                {
                    if (line.StartsWith("#id="))
                        groups.Add(new GroupOfCards(line));
                    else if (line.StartsWith("id="))
                        cards.Add(new Card(line));
                }
                catch (Exception e)
                {
                    // A line that fails to parse is logged and skipped; the rest of the file is
                    // still imported.
                    log.Error("Invalid line in " + kgcFile + ": " + line, e);
                }
            }

            List<string> locations = new List<string>();
            int cnt = 0;
            // The lock is held across all inserts and image moves so that other users of the
            // shared connection cannot interleave their commands.
            lock (_dbMan.CardsDBLock)
            {
                foreach (GroupOfCards g in groups)
                {
                    // InsertGroup's return value is the day recorded for GetNewGroupDatesAndReset;
                    // a day already in the list is not added again.
                    string day = _dbMan.kdbGroups.InsertGroup(g, null, scanDay);
                    lock (_newGroupDates)
                    {
                        if (!_newGroupDates.Contains(day))
                            _newGroupDates.Add(day);
                    }
                }
                foreach (Card c in cards)
                {
                    if (AutoCorrectPosition)
                    {
                        CorrectPosition(c);
                    }
                    // Images move before the insert and whatever its result. A side whose file is
                    // absent is skipped.
                    foreach (string side in new[] { "r.jpg", "v.jpg" })
                    {
                        string src = Path.Combine(imagesFolder, c.guid.ToString() + side);
                        if (File.Exists(src))
                        {
                            // File.Move throws when the destination already exists. The exception
                            // leaves ImportFile, so this .kgc file is not deleted and its pass
                            // ends in DoWork's catch.
                            File.Move(src, Path.Combine(absPath, c.guid.ToString() + side));
                        }
                    }
                    // Only a positive result counts the card, links it to its group and records
                    // its location once.
                    if (_dbMan.kdbCards.InsertCard(c, rltPath, null) > 0)
                    {
                        _dbMan.kdbGroupsCards.InsertGroupCard(c);
                        cnt++;
                        if (!locations.Contains(c.storeBox.SBLocation))
                            locations.Add(c.storeBox.SBLocation);
                    }
                }
            }
            // Reached only when every step above succeeded.
            File.Delete(kgcFile);
            if (locations.Count > 0)
            {
                // Statistics are recomputed once per distinct location, outside CardsDBLock.
                _dbMan.kdbLocations.UpdateLocationsStats(locations, _dbMan.kdbCards);
            }
            log.Info("Imported " + cnt + " cards from " + kgcFile);
            return cnt;
        }

        /// <summary>
        /// A card keeps its position unless that position is already taken in its location. For
        /// example, with positions 1, 2 and 5 in use, a card at 2 becomes 6; a card at 3 stays at
        /// 3.
        /// </summary>
        private void CorrectPosition(Card c)
        {
            List<Card> inLocation = new List<Card>();
            _dbMan.kdbCards.GetCardsFromLocation(c.storeBox.SBLocation, ref inLocation);
            if (inLocation.Any(x => x.storeBox.position == c.storeBox.position))
            {
                // The card goes after the highest position in use; gaps are not reused.
                c.storeBox.position = inLocation.Max(x => x.storeBox.position) + 1;
            }
        }
    }
}
