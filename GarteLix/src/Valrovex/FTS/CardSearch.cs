/*
 * Keeps a word index of card text in a password-protected SQL Server Compact file and ranks cards
 * by how many query words they share. Each card's text is a row in Phrases keyed by card id, and
 * its normalized words are rows in Mots pointing back to it. _UpdatePhrase rewrites both, and
 * Search counts Mots hits per card. OpenDatabase must run before any update or search, since both
 * use the connection it opens, and both hold _lockObj so they do not overlap on that connection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Reflection;
using System.Text;

using log4net;

namespace Valrovex.FTS
{
    public class CardSearch : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string _connectionString;
        private SqlCeConnection _sqlCnx;
        public SqlCeConnection SqlCnx
        {
            get
            {
                return _sqlCnx;
            }
        }

        /// <summary>
        /// Changes recorded by UpdatePhrase wait here without reaching the database; UpdateCnt
        /// counts them.
        /// </summary>
        public ConcurrentQueue<CardPhrase> UpdateQueue = new ConcurrentQueue<CardPhrase>();
        /// <summary>
        /// Punctuation that GetMotsFromPhrase treats as a word break.
        /// </summary>
        private char[] _filterOut = new char[] { '.', ',', '/', ';', '&', '\'' };

        public int UpdateCnt;
        /// <summary>
        /// Guards the single connection during _UpdatePhrase and Search.
        /// </summary>
        private Object _lockObj = new Object();

        /// <summary>
        /// Constructeur
        /// </summary>
        public CardSearch(string dbFilePath, string password)
        {
            // Max Database Size is in megabytes for SQL Server Compact; the password is wrapped in
            // single quotes.
            _connectionString = String.Format(@"DataSource=""{0}"";Max Database Size=4000;Password='{1}'", dbFilePath, password);
        }

        /// <summary>
        /// Closes and releases the connection and nulls the field, so a later OpenDatabase starts
        /// fresh; a second call does nothing.
        /// </summary>
        public void CloseDatabase()
        {
            if (_sqlCnx != null)
            {
                _sqlCnx.Close();
                _sqlCnx.Dispose();
                _sqlCnx = null;
            }
        }
        public bool OpenDatabase()
        {
            // Creates the file with the search schema first if it is missing. Any failure throws,
            // so the method returns true or does not return at all.
            Valrovex.DB.DBSchema.CreateIfMissing(_connectionString, Valrovex.DB.DBSchema.Search);
            _sqlCnx = new SqlCeConnection(_connectionString);
            // Provider info messages are routed to the log.
            _sqlCnx.InfoMessage += new SqlCeInfoMessageEventHandler(_sqlCnx_InfoMessage);
            if (_sqlCnx.State == ConnectionState.Closed) _sqlCnx.Open();
            return true;
        }

        void _sqlCnx_InfoMessage(object sender, SqlCeInfoMessageEventArgs e)
        {
            log.Info(e);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);

        }

        #endregion

        /// <summary>
        /// Disposes the connection without nulling the field; CloseDatabase is the path that also
        /// clears it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_sqlCnx != null)
                {
                    _sqlCnx.Dispose();
                }
            }

        }

        #region PelriTix to DB Update             /////////////////


        /// <summary>
        /// Writes each pair synchronously, taking the lock once per card.
        /// </summary>
        public void BuildAll(CardPhrase[] cardPhrases)
        {
            foreach (CardPhrase cp in cardPhrases)
            {
                _UpdatePhrase(cp.CardId, cp.Phrase);
            }
        }


        /// <summary>
        /// Records the change without touching the database; UpdatePhraseRealTime writes at once
        /// instead.
        /// </summary>
        public void UpdatePhrase(int id, string phrase)
        {
            CardPhrase cardPhrase = new CardPhrase(id, phrase);
            UpdateQueue.Enqueue(cardPhrase);
            UpdateCnt++;
        }

        public void UpdatePhraseRealTime(int id, string phrase)
        {
            _UpdatePhrase(id, phrase);
        }

        /// <summary>
        /// Replaces a card's index entry. For an existing id the Phrases row is updated, or deleted
        /// when the new text is empty, and its old Mots rows are removed; a new id gets an inserted
        /// Phrases row. Then, for non-empty text, one Mots row per distinct word is added.
        /// Re-indexing card 7 from red jersey to blue jersey updates the text, drops red and
        /// jersey, and inserts blue and jersey.
        /// </summary>
        internal void _UpdatePhrase(int id, string phrase)
        {
            bool exists = false;
            lock (_lockObj)
            {
                try
                {
                    SqlCeParameter pId = new SqlCeParameter("@Id", SqlDbType.Int);


                    using (SqlCeCommand cmd = new SqlCeCommand("Select Id from Phrases where Id=@Id", _sqlCnx))
                    {
                        cmd.Parameters.Add(pId);
                        cmd.Parameters[0].Value = id;
                        using (SqlCeDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                exists = true;
                            }
                        }
                    }
                    if (exists)
                    {
                        if (!string.IsNullOrEmpty(phrase))
                        {
                            SqlCeParameter pPhrase = new SqlCeParameter("@Phrase", SqlDbType.NVarChar, 4000);

                            using (SqlCeCommand cmd = new SqlCeCommand("UPDATE Phrases SET Phrase=@Phrase where Id=@Id", _sqlCnx))
                            {
                                cmd.Parameters.Add(pPhrase);
                                cmd.Parameters[0].Value = phrase;
                                cmd.Parameters.Add(pId);
                                cmd.Parameters[1].Value = id;
                                int rows = cmd.ExecuteNonQuery();
                                // An id-keyed update that touches other than one row is logged
                                // rather than thrown.
                                if (rows != 1) log.Error("Database Update Phrase  BUG");
                            }
                        }
                        else
                        {
                            using (SqlCeCommand cmd = new SqlCeCommand("DELETE From Phrases where Id=@Id", _sqlCnx))
                            {
                                cmd.Parameters.Add(pId);
                                cmd.Parameters[0].Value = id;
                                int rows = cmd.ExecuteNonQuery();
                            }


                        }
                        // Old words are cleared so words dropped from the text stop matching this
                        // card.
                        using (SqlCeCommand cmd = new SqlCeCommand("DELETE From Mots where Id_Phrase=@Id", _sqlCnx))
                        {
                            cmd.Parameters.Add(pId);
                            cmd.Parameters[0].Value = id;
                            int rows = cmd.ExecuteNonQuery();
                        }

                    }
                    else
                    {

                        using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [Phrases] ([Id], [Phrase]) VALUES ( @Id, @Phrase);", _sqlCnx))
                        {
                            cmd.Parameters.Add(pId);
                            cmd.Parameters[0].Value = id;

                            SqlCeParameter pPhrase = new SqlCeParameter("@Phrase", SqlDbType.NVarChar, 4000);
                            cmd.Parameters.Add(pPhrase);
                            cmd.Parameters[1].Value = phrase;
                            int rows = cmd.ExecuteNonQuery();
                            if (rows != 1) log.Error("Database Insert Phrase BUG");
                        }


                    }

                    if (!string.IsNullOrEmpty(phrase))
                    {
                        string[] mots = GetMotsFromPhrase(phrase);
                        SqlCeParameter pMot = new SqlCeParameter("@Mot", SqlDbType.NChar, 10);
                        // One command is reused for every word, changing only the parameter
                        // values.
                        SqlCeCommand cmd = new SqlCeCommand("INSERT INTO [Mots] ([Mot], [ID_Phrase]) VALUES ( @mot, @Id);", _sqlCnx);

                        cmd.Parameters.Add(pMot);
                        cmd.Parameters.Add(pId);

                        foreach (string mot in mots)
                        {
                            // Words are cut to 10 characters to fit the NChar(10) column; Search
                            // cuts the same way, so long words match on their first 10 characters.
                            cmd.Parameters[0].Value = mot.Length > 10 ? mot.Substring(0, 10) : mot;
                            cmd.Parameters[1].Value = id;
                            cmd.ExecuteNonQuery();
                        }
                        cmd.Dispose();
                    }




                }
                catch (SqlCeException e)
                {
                    // Only SqlCeException is caught and logged; statements that already ran in
                    // this call are not rolled back.
                    log.Error("ERREUR", e);
                }
            }
        }

        #endregion PelriTix to DB Update

        #region Search

        /// <summary>
        /// Recherche
        /// On calcule un score pour chaque carte en fonction du nombre de mots correspondant dans la phrase entrée
        /// On obtient des listes d'identifiants de cartes organisés par score
        /// On ajoute dans l'ordre décroissant de score
        /// </summary>
        public int[] Search(string phrase, bool ExactMatch, bool distinctResults)
        {
            // Hit counts per card id, filled from the Mots rows that match each query word.
            Dictionary<int, int> dicScores = new Dictionary<int, int>(4096);
            int phraseMotsCnt = 0;
            List<int>[] arryScores;

            lock (_lockObj)
            {
                SqlCeCommand cmd = new SqlCeCommand("Select ID_Phrase from Mots where Mot=@mot", _sqlCnx);
                SqlCeParameter pMot;
                pMot = new SqlCeParameter("@mot", SqlDbType.NChar, 10);

                cmd.Parameters.Add(pMot);
                string[] mots = GetMotsFromPhrase(phrase);
                foreach (string mot in mots)
                {
                    cmd.Parameters[0].Value = mot.Length > 10 ? mot.Substring(0, 10) : mot;
                    SqlCeDataReader reader = cmd.ExecuteReader();
                    try
                    {
                        while (reader.Read())
                        {
                            int cardId = reader.GetInt32(0);
                            // The first hit stores 0 and each later hit adds 1, so a score is one
                            // less than the number of matching rows. For three query words, a card
                            // matching all three scores 2 and one matching a single word scores 0.
                            if (dicScores.ContainsKey(cardId))
                            {
                                dicScores[cardId]++;
                            }
                            else
                            {
                                dicScores.Add(cardId, 0);
                            }
                        }
                    }
                    finally
                    {
                        if (reader != null)
                            reader.Dispose();


                    }
                }
                cmd.Dispose();
                phraseMotsCnt = mots.Length;

            }
            // One bucket per query word; with no words there are no buckets and the result is
            // empty.
            arryScores = new List<int>[phraseMotsCnt];
            int scMax = arryScores.Length - 1;


            for (int i = 0; i < arryScores.Length; i++)
            {
                arryScores[i] = new List<int>(512);
            }

            foreach (KeyValuePair<int, int> kvp in dicScores)
            {
                // Clamped to the top bucket, since duplicate rows, such as two long words sharing
                // their first 10 characters, can push a count past words minus one.
                int score = Math.Min(kvp.Value, scMax);
                int cardId = kvp.Key;
                arryScores[score].Add(cardId);
            }


            List<int> retMatches = new List<int>(2048);


            // The highest bucket comes first, so better-matching cards come earlier. With
            // ExactMatch the loop stops after the first non-empty bucket, returning only the
            // top-scoring cards even if none of them matches every word.
            for (int i = arryScores.Length - 1; i >= 0; i--)
            {
                retMatches.AddRange(arryScores[i]);
                if (ExactMatch && retMatches.Count > 0) { break; }
            }
            if (distinctResults)
            {
                retMatches = retMatches.Distinct().ToList();
            }

            return retMatches.ToArray();
        }

        #endregion Search



        /// <summary>
        /// Normalizes text into index words. Punctuation from _filterOut becomes spaces and the
        /// text splits on spaces. Single characters are dropped unless they are digits, and the
        /// rest are lowercased and kept once in first-seen order. L'Ami, 9 Rookie. gives ami, 9 and
        /// rookie.
        /// </summary>
        public string[] GetMotsFromPhrase(string phrase)
        {
            char[] p = RemoveDiacritiques(phrase).ToArray();

            for (int i = p.Length - 1; i >= 0; i--)
            {
                if (_filterOut.Contains(p[i]))
                {
                    p[i] = ' ';
                }

            }
            string strMod = new string(p);

            string[] ret = strMod.Split(' ');
            List<string> words = new List<string>();
            foreach (string r in ret)
            {
                if (!string.IsNullOrEmpty(r))
                {
                    string s = r.Trim();
                    if (s.Length > 0)
                    {
                        if (s.Length > 1 || Char.IsDigit(s[0]))
                        {
                            string mod = s.ToLower();
                            if (!words.Contains(mod))
                            {
                                words.Add(mod);
                            }

                        }
                    }
                }
            }
            return words.ToArray();

        }

        /// <summary>
        /// Encodes into a single-byte code page and decodes the bytes as UTF-8. Characters that
        /// encode to bytes below 0x80 come back as the same ASCII characters, and the result feeds
        /// both indexing and search.
        /// </summary>
        private string RemoveDiacritiques(string Text)
        {
            Byte[] bytes = Encoding.GetEncoding("ISO-8859-8").GetBytes(Text);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
