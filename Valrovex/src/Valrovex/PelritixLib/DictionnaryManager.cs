using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using log4net;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// Named key/value lists kept in the folder as &lt;name&gt;.kdict files, one "key TAB value" a
    /// line, in file order. Each list is read once, on first use.
    /// </summary>
    public class DictionnaryManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DictionnaryManager));

        private readonly string _path;
        private readonly Dictionary<string, Dictionary<string, string>> _dictionnaries = new Dictionary<string, Dictionary<string, string>>();

        public DictionnaryManager(string path)
        {
            _path = path;
        }

        public Dictionary<string, string> getDictionnary(string name)
        {
            lock (_dictionnaries)
            {
                Dictionary<string, string> dic;
                if (!_dictionnaries.TryGetValue(name, out dic))
                {
                    dic = new Dictionary<string, string>();
                    string file = Path.Combine(_path, name + ".kdict");
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                dic[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                    _dictionnaries.Add(name, dic);
                }
                return dic;
            }
        }

        /// <summary>
        /// Null when the list has no such key.
        /// </summary>
        public string getValFromKey(string name, string key)
        {
            string val;
            return key != null && getDictionnary(name).TryGetValue(key, out val) ? val : null;
        }

        /// <summary>
        /// The key of the first entry holding that value; null when there is none.
        /// </summary>
        public string getKeyFromVal(string name, string val)
        {
            foreach (var kv in getDictionnary(name))
                if (kv.Value == val)
                    return kv.Key;
            return null;
        }

        public string[] GetArray(string name)
        {
            return getDictionnary(name).Values.ToArray();
        }

        /// <summary>
        /// For each key, the key and its value as one text ("RDY Ready"); the key alone when the
        /// list does not hold it.
        /// </summary>
        public string[] getKeysValsFromKeys(string name, List<string> keys)
        {
            var dic = getDictionnary(name);
            return keys.Select(k => dic.ContainsKey(k) ? k + " " + dic[k] : k).ToArray();
        }

        public void FillComboBoxWithValues(string name, ComboBox cb)
        {
            cb.Items.Clear();
            cb.Items.AddRange(GetArray(name));
        }

        /// <summary>
        /// Replaces the list, in memory and in its file; false when the file cannot be written.
        /// </summary>
        public bool SaveDictionnary(string name, Dictionary<string, string> dic)
        {
            try
            {
                Directory.CreateDirectory(_path);
                File.WriteAllLines(Path.Combine(_path, name + ".kdict"),
                    dic.Select(kv => kv.Key + "\t" + (kv.Value ?? "").Replace('\t', ' ')), Encoding.UTF8);
                lock (_dictionnaries)
                    _dictionnaries[name] = new Dictionary<string, string>(dic);
                return true;
            }
            catch (Exception ex)
            {
                log.Error("SaveDictionnary " + name, ex);
                return false;
            }
        }
    }
}
