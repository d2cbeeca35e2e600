using System;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// A report shown by GenReport: its title, which of GenReport's actions it offers, and the grid
    /// it fills over the chosen dates. ColCardGuid is the column holding the card guid (-1: none).
    /// </summary>
    public interface IReport
    {
        string Title { get; }
        bool UseDates { get; }
        bool ShowRefresh { get; }
        bool ShowClose { get; }
        bool ShowRowNumbers { get; }
        int ColCardGuid { get; }
        void InitGrid(DataGridView grdReport);
        void ActionRefresh(DataGridView grdReport, DateTime dtFrom, DateTime dtTo);
        void Action(string action, DataGridView grdReport);
    }
}
