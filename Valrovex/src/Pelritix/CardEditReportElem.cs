/*
 * Holds one reported problem as an index, a row, a card string and a message; the constructor
 * fills all four, and each stays settable afterward.
 */
using System;

namespace Valrovex.Pelritix
{
    public class CardEditReportElem
    {
        public int Index { set; get; }
        public int Row { set; get; }
        public String Card { set; get; }
        public String Problem { set; get; }

        /// <summary>
        /// The message parameter is stored in Problem.
        /// </summary>
        public CardEditReportElem(int index, int row, String card, String message)
        {
            this.Index = index; this.Row = row; Card = card; Problem = message;
        }
    }
}
