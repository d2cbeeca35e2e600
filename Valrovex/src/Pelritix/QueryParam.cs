/*
 * Modal dialog that edits the values of one runtime query element. The constructor creates one
 * editor control chosen by the element type, adds it to the form and preloads it with the
 * element's current values. Params reads back from whichever editor exists. Ok becomes true only
 * through the Ok button, so closing the window any other way leaves it false.
 */
using System;
using System.Windows.Forms;

using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    public partial class QueryParam : Form
    {
        /// <summary>
        /// Only one of these four is non-null in a given dialog; the others stay null and are
        /// skipped by Params and by the close handler.
        /// </summary>
        ParamBetween paramBetween1;
        ParamIn paramIn1;
        ParamLike paramLike1;
        ParamYesNo paramYesNo1;

        public bool Ok;

        public QueryParam(MCMain mcMain, QueryElem qe)
        {
            InitializeComponent();

            this.Text = qe.qf.ShowName;

            switch (qe.qf.queryElemType)
            {
                case QueryElemTypes.BetweenInt:
                case QueryElemTypes.BetweenReal:
                    {
                        paramBetween1 = new ParamBetween();
                        this.Controls.Add(paramBetween1);
                        paramBetween1.Params = qe.p;

                    }
                    break;

                case QueryElemTypes.Like:
                    {
                        paramLike1 = new ParamLike();
                        this.Controls.Add(paramLike1);
                        paramLike1.Params = qe.p;

                    }
                    break;

                case QueryElemTypes.YesNo:
                    {
                        paramYesNo1 = new ParamYesNo();
                        this.Controls.Add(paramYesNo1);
                        paramYesNo1.Params = qe.p;
                    }
                    break;

                // List-type elements get ParamIn, whose items are filled from mcMain for the
                // element type before the values are set.
                default:
                    {
                        paramIn1 = new ParamIn();
                        this.Controls.Add(paramIn1);
                        paramIn1.SetLstItems(qe.qf.queryElemType, mcMain);
                        paramIn1.Params = qe.p;
                    }
                    break;
            }
        }

        /// <summary>
        /// Editors are checked in a fixed order; null would come back only if no editor existed,
        /// and the constructor's switch always creates one.
        /// </summary>
        public string[] Params
        {
            get
            {
                if (paramBetween1 != null)
                {
                    return paramBetween1.Params;
                }

                if (paramLike1 != null)
                {
                    return paramLike1.Params;
                }

                if (paramYesNo1 != null)
                {
                    return paramYesNo1.Params;
                }

                if (paramIn1 != null)
                {
                    return paramIn1.Params;
                }

                return null;
            }
        }

        private void QueryParam_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (paramBetween1 != null)
            {
                paramBetween1.Dispose();
            }
            if (paramLike1 != null)
            {
                paramLike1.Dispose();
            }

            if (paramYesNo1 != null)
            {
                paramYesNo1.Dispose();
            }

            if (paramIn1 != null)
            {
                paramIn1.Dispose();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Ok = true;
            // Hiding ends the modal ShowDialog call, so the caller can read Ok and Params before
            // disposing the form.
            this.Hide();
        }
    }
}
