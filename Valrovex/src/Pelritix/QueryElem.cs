/*
 * Represents one step of a saved card search and turns an ordered list of these steps into a
 * parameterised SQL Server Compact command. Each element holds a field descriptor, an
 * operator-and-values array p, a runtime flag, and counts of the parentheses to open before it and
 * close after it. The AND and OR connectors are elements of their own. Elements are loaded from
 * and saved to XML field nodes and shown as readable text by ToString. CreateSqlCommand walks the
 * list in order, asks for values of runtime elements through a modal dialog, and numbers SQL
 * parameters across the whole list.
 */
using Valrovex.CommLib;
using Valrovex.PelritixLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Valrovex.Pelritix
{
    public class QueryElem
    {
        /// <summary>
        /// Field descriptor holding three things: the column name written into SQL, the display
        /// name used in text, and the element type that picks both the SQL shape and the parameter
        /// editor.
        /// </summary>
        public QueryField qf;
        /// <summary>
        /// The operator text is in p[0] and the values follow, for example {"Is between", "10",
        /// "20"}. p stays null when the XML has no p children, and runtime elements have it
        /// overwritten by the dialog values.
        /// </summary>
        public string[] p;
        /// <summary>
        /// Number of opening parentheses written before this element, in both the SQL and the
        /// display text; RightParCount is the matching count written after it.
        /// </summary>
        public int LeftParCount = 0;
        public int RightParCount = 0;

        /// <summary>
        /// When true, CreateSqlCommand asks for fresh values in a QueryParam dialog every time the
        /// command is built, instead of using the stored ones.
        /// </summary>
        public bool runtime;

        public QueryElem() { }

        public QueryElem(XElement x)
        {
            // Enum.Parse is called case-insensitively, so any casing of a type name maps to the
            // same value; an unknown name throws.
            QueryElemTypes qeType = (QueryElemTypes)Enum.Parse(typeof(QueryElemTypes), (string)x.Attribute("ftype"), true);

            qf = new QueryField((string)x.Attribute("name"), (string)x.Attribute("show"), qeType);

            runtime = (string)x.Attribute("runtime") == "1";
            // The explicit int conversions throw if the attribute is missing, so every field node
            // needs both counts, as ToXElement writes them.
            LeftParCount = (int)x.Attribute("LeftParCount");
            RightParCount = (int)x.Attribute("RightParCount");
            List<string> pv = new List<string>();


            // Descendants yields the p nodes in document order, so the operator stays first, as
            // ToXElement wrote it.
            foreach (XElement pElem in x.Descendants("p"))
            {
                pv.Add(pElem.Value);
            }
            // An element without values keeps p null rather than an empty array; ToXElement writes
            // no p nodes for either case.
            if (pv.Count > 0)
            {
                p = pv.ToArray();
            }
        }

        /// <summary>
        /// Does the inverse of the XElement constructor. It uses the same attribute names, writes
        /// runtime as "1" or "0" and adds one p child per value, so an element survives a save and
        /// reload.
        /// </summary>
        public XElement ToXElement()
        {
            XElement xe = new XElement("field");

            xe.SetAttributeValue("name", qf.FieldName);
            xe.SetAttributeValue("show", qf.ShowName);
            xe.SetAttributeValue("ftype", qf.queryElemType.ToString());
            xe.SetAttributeValue("runtime", runtime ? "1" : "0");
            xe.SetAttributeValue("LeftParCount", LeftParCount);
            xe.SetAttributeValue("RightParCount", RightParCount);
            if (p != null && p.Length > 0)
            {
                foreach (string pelem in p)
                {
                    xe.Add(new XElement("p", pelem));
                }

            }

            return xe;

        }



        /// <summary>
        /// Builds the readable line for a query step. For example, ShowName "Year" with p = {"Is
        /// between", "1990", "1995"} and LeftParCount 1 gives "( Year Is between 1990 and 1995".
        /// </summary>
        public override string ToString()
        {
            string strRes = null;
            switch (qf.queryElemType)
            {
                case QueryElemTypes.LogicalAnd:
                    strRes = "AND";
                    break;

                case QueryElemTypes.LogicalOr:
                    strRes = "OR";
                    break;

                case QueryElemTypes.BetweenInt:
                case QueryElemTypes.BetweenReal:
                    {
                        // Only the exact text "Is between" uses two values; any other operator
                        // shows p[0] and the single value p[1].
                        if (p[0] == "Is between")
                        {
                            strRes = qf.ShowName + " " + p[0] + " " + p[1] + " and " + p[2];
                        }
                        else
                        {
                            strRes = qf.ShowName + " " + p[0] + " " + p[1];
                        }

                    }
                    break;
                case QueryElemTypes.Like:
                    {
                        // Operator texts containing "empty" past index 1 take no value, so p[1] is
                        // not read; in "Is not empty", for example, "empty" sits at index 7.
                        if (p[0].IndexOf("empty") > 1)
                            strRes = qf.ShowName + " " + p[0];
                        else
                            strRes = qf.ShowName + " " + p[0] + " " + p[1];

                    }
                    break;

                case QueryElemTypes.YesNo:
                    {
                        if (p[0] == "1")
                            strRes = "Is " + qf.ShowName;
                        else
                            strRes = "Is not " + qf.ShowName;
                    }
                    break;

                // The remaining types are list types, whose values after p[0] are joined by single
                // spaces inside braces; {"Is in", "A", "B"} on Status gives "Status Is in {A B}".
                default:
                    {
                        strRes = qf.ShowName + " " + p[0] + " {";
                        for (int i = 1; i < p.Length; i++)
                        {
                            if (i != 1)
                            {
				                strRes += " ";
                            }
                            strRes += p[i];
                        }
                        strRes += "}";
                    }
                    break;

            }

            if (LeftParCount > 0)
                strRes = new string('(', LeftParCount) + " " + strRes;

            if (RightParCount > 0)
                strRes = strRes + " " + new string(')', RightParCount);
            return strRes;
        }


        public static System.Data.SqlServerCe.SqlCeCommand CreateSqlCommand(List<QueryElem> qps, MCMain mcMain,string SelFields)
        {
            List<System.Data.SqlServerCe.SqlCeParameter> prms = new List<System.Data.SqlServerCe.SqlCeParameter>();
            StringBuilder strQuery = new StringBuilder();
            // Shared by all elements so parameter names stay unique across the whole clause; each
            // case advances it once per parameter it adds.
            int iParamIndx = 0;

            strQuery.Append("SELECT " + SelFields + " From Cards WHERE ");

            foreach (QueryElem qe in qps)
            {
                // Runtime elements are filled in before anything is appended for them. The
                // dialog's values are written back into qe.p, so the caller's list keeps what was
                // just entered.
                if (qe.runtime)
                {
                    QueryParam qp = new QueryParam(mcMain, qe);
                    qp.TopMost = true;
                    qp.ShowDialog();

                    bool b = qp.Ok;

                    if (b)
                    {
                        qe.p = qp.Params;
                    }

                    // The dialog is disposed on both paths, but only after Ok and Params have been
                    // read from it.
                    qp.Dispose();
                    if (!b)
                    {
                        return null;
                    }
                }

                // Opening parentheses go directly before the condition with no space; the closing
                // ones are appended after it.
                if (qe.LeftParCount > 0)
                {
                    strQuery.Append(new string('(', qe.LeftParCount));
                }

                switch (qe.qf.queryElemType)
                {
                    // Connectors carry their own surrounding spaces, which separates them from
                    // YesNo conditions, since those end without a trailing space.
                    case QueryElemTypes.LogicalAnd:
                        {
                            strQuery.Append(" AND ");
                        }
                        break;

                    case QueryElemTypes.LogicalOr:
                        {
                            strQuery.Append(" OR ");
                        }
                        break;

                    case QueryElemTypes.BetweenReal:
                        {
                            //WHERE BuyNow BETWEEN 20 AND 30
                            //WHERE BuyNow > 20
                            //WHERE BuyNow >= 20
                            //WHERE BuyNow < 20
                            //WHERE BuyNow <= 20

                            if (qe.p[0] == "Is between")
                            {
                                // Two consecutive parameters are used here. With iParamIndx 2, for
                                // example, this appends "BuyNow BETWEEN @p2 AND @p3 " and leaves
                                // the index at 4.
                                strQuery.Append(qe.qf.FieldName + " BETWEEN @p" + iParamIndx + " AND @p" + (iParamIndx + 1) + " ");
                                prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.Float, 0, Util.ParseD(qe.p[1])));
                                iParamIndx++;
                                prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.Float, 0, Util.ParseD(qe.p[2])));
                                iParamIndx++;
                            }
                            else
                            {
                                // Other operators map through IntRealCompare to a single
                                // comparison; "Is less than" with index 0 gives "BuyNow < @p0 ".
                                strQuery.Append(qe.qf.FieldName + IntRealCompare(qe.p[0]) + "@p" + iParamIndx + " ");
                                prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.Float, 0, Util.ParseD(qe.p[1])));
                                iParamIndx++;
                            }
                        }
                        break;

                    case QueryElemTypes.BetweenInt:
                        {
                            if (qe.p[0] == "Is between")
                            {
                                strQuery.Append(qe.qf.FieldName + " BETWEEN @p" + iParamIndx + " AND @p" + (iParamIndx + 1) + " ");
                                // Same shape as BetweenReal, but the values are read with
                                // Util.Parse and sent as Int parameters.
                                prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.Int, 0, Util.Parse(qe.p[1])));
                                iParamIndx++;
                                prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.Int, 0, Util.Parse(qe.p[2])));
                                iParamIndx++;

                            }
                            else
                            {
                                strQuery.Append(qe.qf.FieldName + IntRealCompare(qe.p[0]) + "@p" + iParamIndx + " ");
                                prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.Int, 0, Util.Parse(qe.p[1])));
                                iParamIndx++;
                            }
                        }
                        break;

                    case QueryElemTypes.Like:
                        {
                            // Operator texts are matched by substring found past index 1, checked
                            // in the order empty, starts, ends, contains, equal. The first match
                            // wins, and "not" past index 1 negates it.
                            if (qe.p[0].IndexOf("empty") > 1)
                            {
                                if (qe.p[0].IndexOf("not") > 1)
                                {
                                    // The empty tests compare against NULL and '' and need no
                                    // parameter, so iParamIndx is not advanced.
                                    strQuery.Append("(" + qe.qf.FieldName + " IS NOT NULL AND " + qe.qf.FieldName + " <> ''" + ") ");
                                }
                                else
                                {
                                    strQuery.Append("(" + qe.qf.FieldName + " IS NULL OR " + qe.qf.FieldName + " = ''" + ") ");
                                }
                            }
                            else if (qe.p[0].IndexOf("starts") > 1)
                            {
                                strQuery.Append(qe.qf.FieldName + (qe.p[0].IndexOf("not") > 1 ? " NOT" : "") + " LIKE @p" + iParamIndx + " ");
    	                        // The parameter size is the value length plus one for the added
    	                        // wildcard: "Ace" becomes "Ace%" with size 4. Contains adds two
    	                        // and equal adds none.
    	                        prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.NVarChar, qe.p[1].Length + 1, qe.p[1] + "%"));
                                iParamIndx++;

                            }
                            else if (qe.p[0].IndexOf("ends") > 1)
                            {
                                strQuery.Append(qe.qf.FieldName + (qe.p[0].IndexOf("not") > 1 ? " NOT" : "") + " LIKE @p" + iParamIndx + " ");
    	                        prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.NVarChar, qe.p[1].Length + 1, "%" + qe.p[1]));
                                iParamIndx++;
                            }
                            else if (qe.p[0].IndexOf("contains") > 1)
                            {
                                strQuery.Append(qe.qf.FieldName + (qe.p[0].IndexOf("not") > 1 ? " NOT" : "") + " LIKE @p" + iParamIndx + " ");
    	                        prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.NVarChar, qe.p[1].Length + 2, "%" + qe.p[1] + "%" ));
                                iParamIndx++;

                            }
                            else if (qe.p[0].IndexOf("equal") > 1)
                            {
                                // Equality uses = or <> with the value unchanged, so any % or _ in
                                // it is compared literally.
                                strQuery.Append(qe.qf.FieldName + (qe.p[0].IndexOf("not") > 1 ? " <> " : " = ") + " @p" + iParamIndx + " ");
    	                        prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.NVarChar, qe.p[1].Length , qe.p[1]  ));
                                iParamIndx++;
                            }
                        }
                        break;

                    case QueryElemTypes.YesNo:
                        {
                            strQuery.Append(qe.qf.FieldName + " = @p" + iParamIndx);
                            // The stored text "1" becomes a true bit value, and any other text
                            // becomes false.
                            prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.Bit, 0, qe.p[0] == "1"));
                            iParamIndx++;
                        }
                        break;

                    default:
                        {
                            // An operator plus one value becomes = or <>, and more values become
                            // an IN list. For example, {"Is in", "A", "B", "C"} on Status with
                            // iParamIndx 3 yields "Status IN (@p3,@p4,@p5) ".
                            if (qe.p.Length == 2)
                            {
                                strQuery.Append(qe.qf.FieldName + (qe.p[0].IndexOf("not") > 1 ? " <> " : " = ") + " @p" + iParamIndx + " ");
  	                            prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.NVarChar , qe.p[1].Length  , qe.p[1]  ));
                                iParamIndx++;
                            }
                            else
                            {
                                strQuery.Append(qe.qf.FieldName + (qe.p[0].IndexOf("not") > 1 ? " NOT IN (" : " IN ("));
                                for (int i = 1; i < qe.p.Length; i++)
                                {
                                    strQuery.Append("@p" + iParamIndx);
                                    // A comma follows every placeholder except the last.
                                    if (i != qe.p.Length - 1)
                                    {
                                        strQuery.Append(",");
                                    }
                                    prms.Add(LittleDBHelp.CreateParameter("@p" + iParamIndx, System.Data.SqlDbType.NVarChar, qe.p[i].Length, qe.p[i]));
                                    iParamIndx++;
                                }
                                strQuery.Append(") ");
                            }
                        }
                        break;
                }

                if (qe.RightParCount > 0)
                {
                    strQuery.Append(new string(')', qe.RightParCount));
                }



            }

            System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand(strQuery.ToString());
            // Parameters are added in the same order their names were appended to the text.
            cmd.Parameters.AddRange(prms.ToArray());

            return cmd;
        }

        /// <summary>
        /// Maps the four comparison texts to SQL operators padded with spaces; any other text
        /// returns null.
        /// </summary>
        static string IntRealCompare(string text)
        {
            string ret = null;
            switch (text)
            {
                case "Is greater than":
                    ret = " > ";
                    break;

                case "Is greater than or equal to":
                    ret = " >= ";
                    break;

                case "Is less than":
                    ret = " < ";
                    break;

                case "Is less than or equal to":
                    ret = " <= ";
                    break;
            }

            return ret;

        }
    }
}
