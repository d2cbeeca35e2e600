/*
 * Collects communication errors in a queue and later renders them as an HTML table. Consecutive
 * reports with the same type and text are merged into one entry that carries a count and first and
 * last timestamps. reportNewError compares each new report only with the most recently created
 * entry. GenerateErrorReport dequeues every entry while writing rows, so after a report
 * dataPresent is false until the next error arrives.
 */
using System;

using System.Text;
using System.Collections.Generic;


using Valrovex.PelritixLib;
using Valrovex.CommLib;

namespace Valrovex.CommLib
{

    /// <summary>
    /// One queued error entry, covering one error or a run of identical consecutive errors.
    /// </summary>
    public class CommError
    {
        public CommErrorType ErrorType;
        public string ErrorText;
        public DateTime FisrtOccurence;
        public DateTime LastOccurence;
        public int OccurenceCount;

        /// <summary>
        /// A new entry starts with a count of 1, and its first and last timestamps are the same
        /// instant.
        /// </summary>
        public CommError(CommErrorType errorType, string desc)
        {
            this.ErrorType = errorType;
            this.ErrorText = desc;

            FisrtOccurence = LastOccurence = DateTime.Now;
            OccurenceCount = 1;
        }

    }

    public class CommErrorManager
    {
        public CommErrorManager()
        {
        }

        public bool dataPresent { get { return (_errors.Count>0); } }
        public int dataCount { get { return _errors.Count; } }

        /// <summary>
        /// Entries are kept in order of their first occurrence, and each entry becomes one table
        /// row.
        /// </summary>
        private Queue<CommError> _errors = new Queue<CommError>();
        /// <summary>
        /// Points to the entry created most recently, so only back-to-back duplicates are merged.
        /// </summary>
        private CommError _lastError;

        /// <summary>
        /// Merging follows report order: reports A, A, B, A produce three entries, A with count 2,
        /// B with count 1 and A with count 1.
        /// </summary>
        public void reportNewError(CommErrorType errorType, string desc)
        {
                // The string == operator compares text by value, so equal messages from different
                // sources still merge.
                if (_lastError != null &&_lastError.ErrorType==errorType && _lastError.ErrorText==desc)
                {
                    _lastError.OccurenceCount++;
                    _lastError.LastOccurence = DateTime.Now;
                    _lastError.ErrorText = desc;
                }
                else
                {
                    CommError ce = new CommError(errorType,desc);
                    _lastError = ce;
                    _errors.Enqueue(ce);
                }

        }


        /// <summary>
        /// Appends nothing when the queue is empty; otherwise writes a localized header row and
        /// then one row per entry, emptying the queue.
        /// </summary>
        public void GenerateErrorReport(StringBuilder sb)
        {
            if (_errors.Count > 0)
            {
                LanguageManager lm = LanguageManager.Instance;
                sb.Append("<table class='tg'><tr>");
                sb.Append("<th class='tr_st'>");
                sb.Append(lm.GetCommonText("Error"));
                sb.Append("</th>");
                sb.Append("<th class='tr_op'>");
                sb.Append(lm.GetAppText("Count"));
                sb.Append("</th>");
                sb.Append("<th class='tr_dt'>");
                sb.Append(lm.GetAppText("First"));
                sb.Append("</th>");
                sb.Append("<th class='tr_dt'>");
                sb.Append(lm.GetAppText("Last"));
                sb.Append("</th>");
                sb.Append("<th class='tr_de'>");
                sb.Append(lm.GetAppText("Details"));
                sb.Append("</th>");
                sb.Append("</tr>");

                // Dequeuing as rows are written means each entry is reported exactly once.
                while (_errors.Count> 0)
                {
                    CommError ce = _errors.Dequeue();
                    // DATA
                    sb.Append("<tr>");
                    sb.Append("<td class='tr_st'>");
                    sb.Append(ErrorTypeFromEnum(ce.ErrorType));                    
                    sb.Append("</td>");
                    sb.Append("<td class='tr_op'>");
                    sb.Append(ce.OccurenceCount.ToString());
                    sb.Append("</td>");
                    sb.Append("<td class='tr_dt'>");
                    sb.Append(ce.FisrtOccurence.ToString(ValrovexConst.COMMDTH_FORMAT));
                    sb.Append("</td>");
                    sb.Append("<td class='tr_dt'>");
                    sb.Append(ce.LastOccurence.ToString(ValrovexConst.COMMDTH_FORMAT));
                    sb.Append("</td>");
                    sb.Append("<td class='tr_de'>");
                    sb.Append(ce.ErrorText);
                    sb.Append("</td>");
                    sb.Append("</tr>");
                    
                }
                sb.Append("</table>");
            }
        }

        /// <summary>
        /// Maps the four listed error types to localized labels; any other value yields an empty
        /// string in the first column.
        /// </summary>
        private string ErrorTypeFromEnum(CommErrorType cet)
        {
            string txt = "";

            switch (cet)
            {
                case CommErrorType.CannotLogin: txt = LanguageManager.Instance.GetAppText("Authen"); break;
                case CommErrorType.UploadImages: txt = LanguageManager.Instance.GetCommonText("Image"); break;
                case CommErrorType.MajCardDataMajor: txt = LanguageManager.Instance.GetCommonText("CardDataEx"); break;
                case CommErrorType.MajCardDataMinor: txt = LanguageManager.Instance.GetCommonText("CardData"); break;
            }
            return txt;
        }

    }
}
