/*
 * Reads and writes saved card queries kept as XML in one folder. The standard file CardQueries.xml
 * is only read here, while the custom file CardQueries.cus.xml is also edited. Entries are
 * identified by their title attribute and hold field nodes that QueryElem turns into elements.
 * GetQueries lists both sets, GetQueryElems loads one query, and SaveQuery and DeleteQuery rewrite
 * the whole custom file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using System.IO;
using Valrovex.PelritixLib;
namespace Valrovex.Pelritix
{
    /// <summary>
    /// A list entry naming a saved query; IsCustom decides which file its elements are later read
    /// from.
    /// </summary>
    public class Query 
    {
        public string title;
        public bool IsCustom;

        public override string ToString()
        {
            // A ListBox shows its items through ToString, so this prefix tells standard and custom
            // queries apart in the list.
            return (IsCustom ? "[CUSQ] " : "[KRZQ] ") + title;
        }

    }

    public class QueryLists
    {
        string _path;

        public QueryLists(string path)
        {
            _path = path;
        }

        public List<Query> GetQueries()
        {
            // Get custom queries and standard queries

            List<Query> ps = new List<Query>();

            XDocument x = GetQueryXDoc(false);
            if (x != null)
            {
                foreach (var q in x.Descendants("query"))
                {
                    Query pp = new Query();
                    // Under language FR the French title is preferred, with title used when
                    // titlefr is absent or empty; GetQueryElems matches either attribute for this
                    // reason.
                    if (ValrovexMain.Language == "FR")
                    {
                        pp.title = (string)q.Attribute("titlefr");
                    }

                    if (string.IsNullOrEmpty(pp.title))
                    {
                        pp.title = (string)q.Attribute("title");
                    }
                    pp.IsCustom = false;
                    ps.Add(pp);
                }

            }

            // Custom queries come after the standard ones and always use the plain title.
            x = GetQueryXDoc(true);
            if (x != null)
            {
                foreach (var q in x.Descendants("query"))
                {
                    Query pp = new Query();
                    pp.title = (string)q.Attribute("title");
                    pp.IsCustom = true;
                    ps.Add(pp);
                }

            }
            return ps;
        }

        XDocument GetQueryXDoc(bool IsCustom)
        {
            // get either the Standard or the custom xdoc

            XDocument x = null;

            if (IsCustom)
            {
                // Custom
                string xf = Path.Combine(_path, "CardQueries.cus.xml");
                // A missing custom file yields an empty queries root, so a later save creates the
                // file; a missing standard file yields null.
                if (File.Exists(xf))
                {
                    x = XDocument.Load(xf);
                }
                else
                {
                    // Create minimum document
                    x = new XDocument(new XElement("queries"));
                }
            }
            else
            {
                // Standard
                string xf = Path.Combine(_path, "CardQueries.xml");
                if (File.Exists(xf))
                {
                    x = XDocument.Load(xf);
                }
            }

            return x;
        }


        public void DeleteQuery(string title)
        {
            // Can't be standard queries at all

            XDocument x = GetQueryXDoc(true);
            // Only the first entry with the title is removed, and the loop stops at once because
            // the tree it enumerates has just changed.
            foreach (var q in x.Descendants("query"))
            {
                string t = (string)q.Attribute("title");
                if (t == title)
                {
                    q.Remove();
                    break;
                }
            }
            // The whole document is written back, which creates the custom file if it did not
            // exist.
            x.Save(Path.Combine(_path, "CardQueries.cus.xml"));
        }

        public List<QueryElem> GetQueryElems(Query qry)
        {
            List<QueryElem> qes = new List<QueryElem>();

            XDocument x = GetQueryXDoc(qry.IsCustom);

            XElement xq = null;

            foreach (var q in x.Descendants("query"))
            {
                if (qry.IsCustom)
                {
                    if ((string)q.Attribute("title") == qry.title)
                    {
                        xq = q;
                        break;
                    }
                }
                else
                {
                    // Query from standard is search by title
                    if ((string)q.Attribute("title") == qry.title || (string)q.Attribute("titlefr") == qry.title)
                    {
                        xq = q;
                        break;
                    }
                }
            }

            // An unknown title leaves xq null, and an empty list is returned.
            if (xq != null)
            {
                foreach (var q in xq.Descendants("field"))
                {
                    QueryElem qe = new QueryElem(q);
                    qes.Add(qe);
                }
            }

            return qes;
        }

        /// <summary>
        /// Builds a new query node from the elements, then either replaces the first entry with the
        /// same title or appends the node. Saving under an existing title therefore overwrites that
        /// query.
        /// </summary>
        public void SaveQuery(Query qry, List<QueryElem> qes)
        {
            XDocument x = GetQueryXDoc(true);
            XElement xroot = new XElement("query");
            xroot.SetAttributeValue("title", qry.title);

            bool BReplace;
            foreach (QueryElem qe in qes)
            {
                xroot.Add(qe.ToXElement());
            }

            // Replace or add as new
            BReplace = false;
            foreach (var q in x.Descendants("query"))
            {
                if ((string)q.Attribute("title") == qry.title)
                {
                    BReplace = true;
                    q.ReplaceWith(xroot);
                    break;
                }
            }

            if (!BReplace)
            {
                x.Root.Add(xroot);
            }


            x.Save(Path.Combine(_path, "CardQueries.cus.xml"));
        }
    }
}
