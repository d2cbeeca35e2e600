using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// One shared instance holds both translation tables, so every form and the display properties
    /// read the same loaded texts.
    /// </summary>
    public sealed class LanguageManager
    {
        /// <summary>
        /// The volatile field and second null check inside the lock make sure concurrent first
        /// calls create only one instance.
        /// </summary>
        private static volatile LanguageManager _instance;
        private static object _syncRoot = new object();

        // Dictionnaires encapsulés
        private Dictionary<string, string> _commonTexts;
        private Dictionary<string, string> _appTexts;

        private LanguageManager()
        {
            _commonTexts = new Dictionary<string, string>();
            _appTexts = new Dictionary<string, string>();
        }

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new LanguageManager();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Charge les deux fichiers de traduction.
        /// </summary>
        public void LoadTextRessources(string filePathCommon, string filePathApp)
        {
            // Reset et chargement Commun
            _commonTexts.Clear();
            LoadLanguageRessource(filePathCommon, _commonTexts);

            // Reset et chargement App
            _appTexts.Clear();
            LoadLanguageRessource(filePathApp, _appTexts);
        }

        /// <summary>
        /// Traduit une clé selon son préfixe (# pour commun, @ pour app).
        /// </summary>
        public string GetText(string tkey)
        {
            // The prefix picks the table: "#Key" looks up "Key" in the common texts, "@Key" in the
            // app texts; any other key is returned unchanged.
            string text = null;

            if (!string.IsNullOrEmpty(tkey))
            {
                if (tkey[0] == '#')
                {
                    _commonTexts.TryGetValue(tkey.Substring(1), out text);
                }
                else if (tkey[0] == '@')
                {
                    _appTexts.TryGetValue(tkey.Substring(1), out text);
                }
            }

            if (!string.IsNullOrEmpty(text))
            {
                // The files store line breaks as the two characters backslash and n; they are
                // turned into real newlines here.
                if (text.IndexOf("\\n") > -1)
                {
                    text = text.Replace("\\n", "\n");
                }
            }
            else
            {
                // A missing or empty translation falls back to the full key with its prefix, so an
                // untranslated label shows as, say, "#Save".
                text = tkey;
            }
            return text;
        }

        /// <summary>
        /// Force la traduction du dictionnaire commun (sans vérifier le préfixe).
        /// </summary>
        public string GetCommonText(string key)
        {
            string value = null;
            if (!string.IsNullOrEmpty(key) && _commonTexts.TryGetValue(key, out value))
            {
                if (value.IndexOf("\\n") > -1)
                {
                    value = value.Replace("\\n", "\n");
                }
            }

            // Fallback: Si non trouvé, on retourne la clé brute
            return value ?? key;
        }

        /// <summary>
        /// Force la traduction du dictionnaire d'application (sans vérifier le préfixe).
        /// </summary>
        public string GetAppText(string key)
        {
            string value = null;
            if (!string.IsNullOrEmpty(key) && _appTexts.TryGetValue(key, out value))
            {
                if (value.IndexOf("\\n") > -1)
                {
                    value = value.Replace("\\n", "\n");
                }
            }
            return value ?? key;
        }

        /// <summary>
        /// Parcours récursivement les contrôles UI pour traduire leur texte.
        /// </summary>
        public void SetControlsText(Control c)
        {
            // Only texts starting with # or @ are replaced; any other text is left as it is, and
            // child controls are always visited.
            string value = c.Text;
            if (!string.IsNullOrEmpty(value))
            {
                if (value[0] == '#')
                {
                    c.Text = GetCommonText(value.Substring(1));
                }
                else if (value[0] == '@')
                {
                    c.Text = GetAppText(value.Substring(1));
                }
            }

            foreach (Control child in c.Controls)
            {
                SetControlsText(child);
            }
        }

        private void LoadLanguageRessource(string filePathRes, Dictionary<string, string> resTexts)
        {
            if (File.Exists(filePathRes))
            {
                // Each line must be exactly key, tab, text; lines with no tab or with more than
                // one tab are skipped, and a missing file leaves the table empty.
                string[] lines = File.ReadAllLines(filePathRes);
                foreach (string line in lines)
                {
                    string[] values = line.Split('\t');
                    if (values.Length == 2)
                    {
                        // A key repeated in the same file keeps the text of its last line.
                        resTexts[values[0]] = values[1];
                    }
                }
            }
        }
    }
}
