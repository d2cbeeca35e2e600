/*
 * Caches a ProductCategory per category name, built from the base path, and rebuilds a cached one
 * when that category's ".kpro.cus" file has been written after the instance's CustomDateTime. It
 * also collects pending series entries per category, without duplicates.
 * AutomaticUpdateGetNewSeries reports the pending entries that the category does not yet contain.
 * AutoUpdateDicUpdate adds those entries to the category and then empties the pending set. Both
 * methods go through GetCategProduct, so a category can be reloaded from disk before it is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Valrovex.PelritixLib
{
    public class ProductManagerV2
    {
        private string _path;

        /// <summary>
        /// Keyed by category name; GetCategProduct replaces an entry when its custom file on disk
        /// is newer.
        /// </summary>
        private Dictionary<string, ProductCategory> _productCategs = new Dictionary<string, ProductCategory>();
        /// <summary>
        /// Pending entries per category; each list holds no duplicates, and it is emptied by
        /// AutoUpdateDicUpdate or AutoUpdateDicClear.
        /// </summary>
        private Dictionary<string, List<string>> _autoUpdateToCheck = new Dictionary<string, List<string>>();



        public ProductManagerV2( string path )
        {
            _path = path;
        }

        public ProductCategory GetCategProduct( string categName )
        {
            if (!_productCategs.ContainsKey(categName))
            {
                _productCategs.Add(categName, new ProductCategory(_path, categName));
            }
            else
            {
                // Only categories that are already cached are checked; if the file is missing, the
                // cached instance is kept.
                string pathCateg = Path.Combine(_path, categName + ".kpro.cus");
                if (File.Exists(pathCateg) && File.GetLastWriteTime(pathCateg) > _productCategs[categName].CustomDateTime)
                {
                    _productCategs.Remove(categName);
                    _productCategs.Add(categName, new ProductCategory(_path, categName));
                }
            }

            
            return _productCategs[categName];

        }


        public void AutoUpdateDicAccumulate(string category, string YearTabProTabSerie)
        {
            if (!_autoUpdateToCheck.ContainsKey(category))
            {
                _autoUpdateToCheck.Add(category, new List<string>());
            }
            List<string> lstProCateg = _autoUpdateToCheck[category];
            // Uses an exact, case-sensitive string match, so entries that differ only in case are
            // both kept.
            if (!lstProCateg.Contains(YearTabProTabSerie))
            {
                lstProCateg.Add(YearTabProTabSerie);
            }
        }

        public string[] AutomaticUpdateGetNewSeries()
        {
            List<string> lstRes = new List<string>();
            foreach (KeyValuePair<string, List<string>> kvpCategProduct in _autoUpdateToCheck)
            {
                ProductCategory prodCateg = GetCategProduct(kvpCategProduct.Key);

                foreach (string seriesProduct in kvpCategProduct.Value)
                {
                    if (!prodCateg.Exists(seriesProduct))
                    {
                        // Tabs become spaces, so category "A" with entry "x\ty" yields "A x y".
                        lstRes.Add(kvpCategProduct.Key + " " + seriesProduct.Replace('\t', ' '));
                    }
                }
            }
            return lstRes.ToArray();
        }

        public void AutoUpdateDicUpdate()
        {
            foreach (KeyValuePair<string, List<string>> kvpCategProduct in _autoUpdateToCheck)
            {
                ProductCategory prodCateg = GetCategProduct(kvpCategProduct.Key);

                bool aUpdated = false;
                foreach (string seriesProduct in kvpCategProduct.Value)
                {
                    if (!prodCateg.Exists(seriesProduct))
                    {
                        prodCateg.AddCustom(seriesProduct);
                        aUpdated = true;
                    }
                }

                // createBigString runs at most once per category, and only when an entry was
                // actually added.
                if (aUpdated)
                {
                    prodCateg.createBigString();
                }
            }
            // Cleared after every category is processed, so AutomaticUpdateGetNewSeries returns an
            // empty array until new entries accumulate.
            _autoUpdateToCheck.Clear();
        }

        public void AutoUpdateDicClear()
        {
            _autoUpdateToCheck.Clear();
        }
    }
}
