/*
 * Keeps, per category, a case-insensitive list of accepted descriptions with their preferred
 * spelling. Each category is read lazily from D plus the category name plus .vlst in the given
 * folder, merged with the matching .vlst.cus file, and cached until Dismiss removes it. contains
 * and CorrectCase look descriptions up by lower-cased key, and Add records a new one both in the
 * cache and in the .cus file, so it survives a Dismiss and reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Valrovex.PelritixLib
{
    public class ValidatesManager
    {

        private Dictionary<string, SortedList<string, string>> _Validators;
        private string _path;

        public ValidatesManager(string path)
        {
            _path = path;
            _Validators = new Dictionary<string, SortedList<string, string>>();
        }

        public void Dismiss(string categ)
        {
            if (_Validators.ContainsKey(categ))
            {
                _Validators.Remove(categ);
            }
        }

        public Boolean contains(string categ, string desc)
        {
            initDictionnary(categ, ".vlst");
            string key = desc.ToLowerInvariant();
            // Any description containing checklist, in any case, is accepted even if it is not in
            // the list.
            if (key.IndexOf("checklist") != -1)
            {
                return true;
            }
            else
            {
                return _Validators[categ].ContainsKey(key);
            }
        }


        public string CorrectCase(string categ, string desc)
        {
            initDictionnary(categ, ".vlst");

            string key = desc.ToLowerInvariant();
            if (_Validators[categ].ContainsKey(key))
            {
                return _Validators[categ][key];
            }
            else
            {
                return null;
            }
        }


        public void Add(string categ, string desc)
        {
            initDictionnary(categ, ".vlst");

            string key = desc.ToLowerInvariant();
            if (!_Validators[categ].ContainsKey(key))
            {
                _Validators[categ].Add(key, desc);
                // Only the .cus file is appended, in UTF-8 with a line break, so the base .vlst
                // file stays unchanged.
                File.AppendAllText(Path.Combine(_path, "D" + categ + ".vlst.cus"),
                            desc + Environment.NewLine,
                             Encoding.UTF8
                        );
            }
        }

        private void initDictionnary(string categ, string extension)
        {
            if (!_Validators.ContainsKey(categ))
            {
                var sursiL = new SortedList<string, string>();
                string loadFile = Path.Combine(_path, "D" + categ + extension);

                if (File.Exists(loadFile))
                {
                    foreach (String line in File.ReadAllLines(loadFile))
                    {
                        string key = line.ToLowerInvariant();
                        // Base-file lines that match ignoring case make Add throw an
                        // ArgumentException, so each line there must be unique case-insensitively.
                        sursiL.Add(key, line);
                    }
                }

                loadFile += ".cus";
                if (File.Exists(loadFile))
                {
                    foreach (String line in File.ReadAllLines(loadFile))
                    {
                        string key = line.ToLowerInvariant();
                        // A custom line whose key already exists is skipped, so the base file's
                        // spelling wins over the .cus file.
                        if (!sursiL.ContainsKey(key))
                        {
                            sursiL.Add(key, line);
                        }
                    }
                }

                _Validators.Add(categ, sursiL);
            }
        }

    }
}
