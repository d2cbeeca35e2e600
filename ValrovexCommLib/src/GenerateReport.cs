/*
 * Builds HTML report messages from queued communication data and stores each one as a server
 * message. Generate(MCComm) runs the card, document, sales, error and eBay reports in that order.
 * Each of these returns early when its source is empty. Otherwise it places the source's table,
 * which drains the source, between optional header and footer files from the Reports folder, and
 * saves a CommMessage with a type code and title. The string overload instead builds and returns a
 * one-row report for a single operation. An image estimate, set only by the second constructor, is
 * added to the card and error reports.
 */
using System;
using System.Text;

using System.Reflection;
using System.IO;

using log4net;

using Valrovex.PelritixLib;
using System.Diagnostics;

namespace Valrovex.CommLib
{
    public class GenerateReport
    {

        #region var

        /// <summary>
        /// Used by the string overload and by InsertGeneralSection; the queue-based reports read
        /// the data folder from mcComm.km instead.
        /// </summary>
        private ValrovexMain _km;
        /// <summary>
        /// A value of -1 means no estimate, and the estimate paragraph is left out of the card and
        /// error reports.
        /// </summary>
        private int _estimateImagesToTransfer = -1;

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Header and footer files are looked up under AppDataFolder/Reports; if either file is
        /// missing, that part is skipped.
        /// </summary>
        private static string header = "commRptHeader.txt";
        private static string footer = "commRptFooter.txt";

        #endregion

        public GenerateReport(ValrovexMain km)
        {
            _km = km;
        }


        public GenerateReport(ValrovexMain km, int nbLowPriority)
        {
            _km = km;
            // The estimate is twice the given count, so 5 gives 10.
            _estimateImagesToTransfer = 2 * nbLowPriority;
        }

        /// <summary>
        /// Returns the finished HTML rather than saving it. Operation, Status and Description are
        /// appended exactly as given.
        /// </summary>
        public string Generate(string Operation, string Status, string Description)
        {
            StringBuilder sb = new StringBuilder();

            // If reading the header fails, the failure is logged and the report continues without
            // a header; the footer is handled the same way.
            try
            {
                string fn = Path.Combine(_km.AppDataFolder, "Reports", header);
                if (File.Exists(fn))
                {
                    sb.Append(File.ReadAllText(fn));
                }
            }
            catch (Exception e)
            {
                log.Error("Generate Header: Check file rights", e);
            }

            // COMMON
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


            string sEdit = lm.GetCommonText("Edit");
            string sView = lm.GetCommonText("View");

            // DATA
            sb.Append("<tr>");
            sb.Append("<td class='tr_dt'>");
            // The row timestamp is the time the report is generated, not the time of the
            // operation.
            sb.Append(DateTime.Now.ToString(ValrovexConst.COMMDTH_FORMAT));
            sb.Append("</td>");
            sb.Append("<td class='tr_op'>");
            sb.Append(Operation);
            sb.Append("</td>");
            sb.Append("<td class='tr_st'>");
            sb.Append(Status);
            sb.Append("</td>");
            sb.Append("<td class='tr_de'>");
            sb.Append(Description);
            sb.Append("</td>");

            sb.Append("</tr>");

            // END
            sb.Append("</table>");


            try
            {
                string fn = Path.Combine(_km.AppDataFolder, "Reports", footer);
                if (File.Exists(fn))
                {
                    sb.Append(File.ReadAllText(fn));
                }
            }
            catch (Exception e)
            {
                log.Error("Generate Footer: Check file rights", e);
            }


            return sb.ToString();
        }

        /// <summary>
        /// Each non-empty source produces its own saved message, in this order, and is empty
        /// afterwards.
        /// </summary>
        public void Generate(MCComm mcComm)
        {
            GenerateCardRpt(mcComm);
            GenerateDocRpt(mcComm);

            GenerateSalesRpt(mcComm);


            GenerateErrRpt(mcComm);



            GenerateEbayRpt(mcComm);
        }

        /// <summary>
        /// Unlike the string overload, this method does not catch errors from reading the header or
        /// footer files, so they propagate to the caller.
        /// </summary>
        public void GenerateCardRpt(MCComm mcComm)
        {
            if (mcComm.commTrfCardsMan.dataPresent == false) return;



            int cnt = mcComm.commTrfCardsMan.dataCount;


            StringBuilder myHtml = new StringBuilder();

            string fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", header);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));


            myHtml.Append("<div class='report_trf'></br>");

            // This call empties the card queue and rebuilds the operation counts that GetTitle
            // reads.
            mcComm.commTrfCardsMan.GenerateTransferReport(myHtml);
            myHtml.Append("</br></div>");

            // ADD EST. IMAGES
            if (_estimateImagesToTransfer != -1)
            {
                myHtml.Append("<div class='report_imgleft'>");
                myHtml.Append(string.Format(Valrovex.PelritixLib.LanguageManager.Instance.GetAppText("EstImgs"), _estimateImagesToTransfer));
                myHtml.Append("</div>");
            }


            fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", footer);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));

            // GetTitle must run after GenerateTransferReport, or the title would show the previous
            // run's counts, or nothing.
            CommMessage cmsg = new CommMessage("CARD", mcComm.commTrfCardsMan.GetTitle(), myHtml.ToString());
            mcComm.commDBMan.SaveServerMessage(cmsg);

        }
        public void GenerateSalesRpt(MCComm mcComm)
        {
            if (mcComm.commSalesMan.dataPresent == false) return;




            int cnt = mcComm.commSalesMan.dataCount;


            StringBuilder myHtml = new StringBuilder();

            string fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", header);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));


            myHtml.Append("<div class='report_trf'></br>");

            // Passing true rebuilds the counts, so the sales title reflects only the rows in this
            // report.
            mcComm.commSalesMan.GenerateTransferReport(myHtml, true);
            myHtml.Append("</br></div>");



            fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", footer);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));

            CommMessage cmsg = new CommMessage("SALE", mcComm.commSalesMan.GetTitle(), myHtml.ToString());
            mcComm.commDBMan.SaveServerMessage(cmsg);

        }

        public void GenerateDocRpt(MCComm mcComm)
        {
            if (mcComm.commDocMan.dataPresent == false) return;

            StringBuilder myHtml = new StringBuilder();

            string fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", header);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));


            myHtml.Append("<div class='report_trf'></br>");

            // Passing false leaves the counts untouched; the document message uses a fixed
            // localized title instead of GetTitle.
            mcComm.commDocMan.GenerateTransferReport(myHtml, false);
            myHtml.Append("</br></div>");



            fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", footer);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));

            CommMessage cmsg = new CommMessage("DOC", LanguageManager.Instance.GetAppText("KDS"), myHtml.ToString());
            mcComm.commDBMan.SaveServerMessage(cmsg);


        }

        public void GenerateEbayRpt(MCComm mcComm)
        {
            if (mcComm.commEbayMan.dataPresent == false) return;




            StringBuilder myHtml = new StringBuilder();

            string fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", header);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));


            myHtml.Append("<div class='report_trf'></br>");

            // As with sales, the counts are rebuilt so GetTitle describes this eBay report.
            mcComm.commEbayMan.GenerateTransferReport(myHtml, true);
            myHtml.Append("</br></div>");



            fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", footer);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));

            CommMessage cmsg = new CommMessage("EBAY", mcComm.commEbayMan.GetTitle(), myHtml.ToString());
            mcComm.commDBMan.SaveServerMessage(cmsg);

        }
        public void GenerateErrRpt(MCComm mcComm)
        {
            if (mcComm.commErrMan.dataPresent == false) return;

            // The count is read before GenerateErrorReport drains the queue; reading it afterwards
            // would give 0.
            int cnt = mcComm.commErrMan.dataCount;

            StringBuilder myHtml = new StringBuilder();

            string fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", header);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));


            myHtml.Append("<div class='report_err'>");

            mcComm.commErrMan.GenerateErrorReport(myHtml);
            myHtml.Append("</br></div>");


            // ADD EST. IMAGES
            if (_estimateImagesToTransfer != -1)
            {
                myHtml.Append("<div class='report_imgleft'>");
                myHtml.Append(string.Format(Valrovex.PelritixLib.LanguageManager.Instance.GetAppText("EstImgs"), _estimateImagesToTransfer));
                myHtml.Append("</div>");
            }


            // ADD GENERAL SECTION

            InsertGeneralSection(myHtml);



            fn = Path.Combine(mcComm.km.AppDataFolder, "Reports", footer);
            if (File.Exists(fn)) myHtml.Append(File.ReadAllText(fn));

            // The title is the localized RptErr pattern filled with the number of merged error
            // entries, not the total number of occurrences.
            CommMessage cmsg = new CommMessage("ERR",
                string.Format(Valrovex.PelritixLib.LanguageManager.Instance.GetAppText("RptErr"), cnt),
                myHtml.ToString());
            mcComm.commDBMan.SaveServerMessage(cmsg);

        }

        /// <summary>
        /// Memory values are converted from bytes to MB with one decimal, so a working set of
        /// 104857600 bytes prints as 100.0 MB.
        /// </summary>
        private void InsertGeneralSection(StringBuilder sb)
        {
            sb.Append("<div class='report_gen'><br/>");

            Process p = Process.GetCurrentProcess();
     

            // Process.ToString gives the type name followed by the process name in parentheses.
            sb.Append(p.ToString());
            sb.Append("<br/>");

            sb.AppendFormat("Physical memory usage: {0} MB<br/>", (p.WorkingSet64 / (1024.0 * 1024.0)).ToString("F1"));
            // Processor time is given in minutes with four decimals, so short runs still show a
            // value other than zero.
            sb.AppendFormat("Total processor time: {0} minutes<br/>", p.TotalProcessorTime.TotalMinutes.ToString("F4"));
            sb.AppendFormat("Peak physical memory usage of the process: {0} MB<br/>", (p.PeakWorkingSet64 / (1024.0*1024.0)).ToString("F1"));
            sb.AppendFormat("Peak paged memory usage of the process: {0} MB<br/>", (p.PeakPagedMemorySize64 / (1024.0 * 1024.0)).ToString("F1"));
            sb.AppendFormat("Peak virtual memory usage of the process: {0} MB<br/>", (p.PeakVirtualMemorySize64 / (1024.0 * 1024.0)).ToString("F1"));


            // Lists the size of each of the three files, converted to MB. A missing file makes
            // FileInfo.Length throw, and nothing here catches it.
            string[] fns = new string[] { _km.DataFile, _km.FTSFile, _km.CommFile };
            foreach (var item in fns)
            {
                var fileInfo = new FileInfo(item);
                sb.Append(fileInfo.Name + " : " + ((double)fileInfo.Length / (1024.0 * 1024.0)).ToString("F1") + " MB");
                sb.Append("<br/>");
            }

            sb.Append("</div>");
        }

    }
}
