/*
 * Loads named word lists from a folder on first request and caches each one as a sorted array. A
 * list named n merges the lines of n.kacl with those of n.kacl.cus in the folder given to the
 * constructor, and either file may be missing. GetArray triggers the load, and Dismiss drops the
 * cached array so the next GetArray reads both files again.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Valrovex.PelritixLib
{
    public class AutoCompleteManager
    {
        private Dictionary<string, string[]> _stringCollections;
        private string _path;

        public AutoCompleteManager(string path)
        {
            _path = path;
            _stringCollections = new Dictionary<string, string[]>();
        }

        public string[] GetArray(string name)
        {
            initDictionnary(name, ".kacl");
            return _stringCollections[name];
        }

        public void Dismiss(string name)
        {
            if (_stringCollections.ContainsKey(name)) {
                _stringCollections.Remove(name);
            }
        }
        
        private void initDictionnary(string name, string extension)
        {
            if (!_stringCollections.ContainsKey(name))
            {
                SortedSet<string> list;
                string loadFile = Path.Combine(_path, name + extension);

                if (File.Exists(loadFile))
                {
                    list = new SortedSet<string>(File.ReadAllLines(loadFile));
                }
                else
                {
                    list = new SortedSet<string>();
                }
                
                // Appending to the full path gives the companion file, e.g. folder/cities.kacl
                // becomes folder/cities.kacl.cus; its lines go into the same set, so a line in
                // both files appears once and the result stays sorted.
                loadFile += ".cus";
                if (File.Exists(loadFile))
                {
                    foreach (string s in File.ReadAllLines(loadFile))
                    {
                        list.Add(s);
                    }
                }

                _stringCollections.Add(name, list.ToArray());
            }
        }
    }
}
