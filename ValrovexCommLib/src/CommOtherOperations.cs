/*
 * Queues general operations, each with a timestamp, operation, status and description, and renders
 * them as an HTML table. Rendering empties the queue. When asked, rendering also counts rows per
 * operation, or under a localized error key, to build a short title string. GetTitle reads that
 * count dictionary, so it reflects the most recent report that rebuilt it.
 */
using System;

using System.Text;
using System.Collections.Generic;

using Valrovex.PelritixLib;


namespace Valrovex.CommLib
{

    /// <summary>
    /// A plain record filled in by the caller; only DtTrans is set here, to the time of
    /// construction.
    /// </summary>
    public class CommOtherOperation
    {
        public CommOtherOperation()
        {
            DtTrans = DateTime.Now;
        }
        public string GuidTxt;
        public DateTime DtTrans;
        public string Operation;
        public string Status;
        public string Description;


    }

    public class CommOtherOperations
    {
        public CommOtherOperations()
        {
        }
        private Queue<CommOtherOperation> _qcoos = new Queue<CommOtherOperation>();


        /// <summary>
        /// Stores the caller's object reference as it is, so any change made to it before the
        /// report is generated shows up in the output.
        /// </summary>
        public void reportNewOperation(CommOtherOperation coo)
        {
                _qcoos.Enqueue(coo);
        }

        public bool dataPresent { get { return (_qcoos.Count > 0); } }
        public int dataCount { get { return _qcoos.Count; } }


        /// <summary>
        /// Holds counts per title key; it stays null until a report runs with GenTitle set to true.
        /// </summary>
        private Dictionary<string, int> _GenTitleDic;

        /// <summary>
        /// Builds "key (count)" followed by two spaces for each entry, for example "Upload (2)  ERR
        /// (1)  ". It returns an empty string if no counts were built.
        /// </summary>
        public string GetTitle()
        {
            StringBuilder sb = new StringBuilder();
            if (_GenTitleDic != null)
            {

                foreach (var item in _GenTitleDic)
                {
                    sb.Append(string.Format("{0} ({1})  ", item.Key, item.Value));
                }
            }
            return sb.ToString();
        }

        public void GenerateTransferReport(StringBuilder sb, bool GenTitle)
        {
            if (_qcoos.Count > 0)
            {

                LanguageManager lm = LanguageManager.Instance;

                sb.Append("<table class='tg'><tr>");
                sb.Append("<th class='tr_dt'>");
                sb.Append(lm.GetCommonText("DT"));
                sb.Append("</th>");
                sb.Append("<th class='tr_op'>");
                sb.Append(lm.GetCommonText("Oper"));
                sb.Append("</th>");
                sb.Append("<th class='tr_st'>");
                sb.Append(lm.GetCommonText("Status"));
                sb.Append("</th>");
                sb.Append("<th class='tr_de'>");
                sb.Append(lm.GetCommonText("Details"));
                sb.Append("</th>");
                sb.Append("</tr>");
                // A new dictionary replaces the earlier counts, so the title covers only this run.
                // With GenTitle false, the earlier dictionary and its title are kept unchanged.
                if (GenTitle)
                {
                    _GenTitleDic = new Dictionary<string, int>();
                }

                while (_qcoos.Count > 0)
                {

                    CommOtherOperation tc = _qcoos.Dequeue();
                    // DATA
                    sb.Append("<tr>");
                    sb.Append("<td class='tr_dt'>");
                    sb.Append(tc.DtTrans.ToString(ValrovexConst.COMMDTH_FORMAT));
                    sb.Append("</td>");
                    sb.Append("<td class='tr_op'>");
                    sb.Append(tc.Operation);
                    sb.Append("</td>");
                    sb.Append("<td class='tr_st'>");
                    sb.Append(tc.Status);
                    sb.Append("</td>");
                    sb.Append("<td class='tr_de'>");
                    sb.Append(tc.Description);
                    sb.Append("</td>");

                    sb.Append("</tr>");

                    if (GenTitle)
                    {
                        // The status is lowercased before matching, so "Upload ERROR" becomes
                        // "upload error", contains "error", and is counted under the localized ERR
                        // key. Other rows are counted under their Operation.
                        string tpc = tc.Status.ToLower();
                       
                        if (tpc.IndexOf(_errTxts[0]) != -1 || tpc.IndexOf(_errTxts[1]) != -1)
                            tpc = LanguageManager.Instance.GetCommonText("ERR");
                        else
                            tpc = tc.Operation;
                        if (_GenTitleDic.ContainsKey(tpc))
                        {
                            _GenTitleDic[tpc] += 1;
                        }
                        else
                        {
                            _GenTitleDic.Add(tpc, 1);
                        }
                    }
                }

                // END
                sb.Append("</table>");
            }
        }
        /// <summary>
        /// Lowercase substrings checked against the lowercased status; a match on either one counts
        /// the row as an error.
        /// </summary>
        private static string[] _errTxts = new string[] { "error", "erreur" };
    }
}
