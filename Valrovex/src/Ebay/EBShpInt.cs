/*
 * Builds the international shipping panel: a grid of shipping services with a destinations button
 * column and a cost column, a fixed four-row discount profile grid, and a global shipping
 * checkbox. Init stores the BelvonoEbay context and applies translated texts; FinalizeInit moves
 * the checkbox into the panel's action area and loads its state; InitGrids defines both grids and
 * fills the discount choices. The shipping service choices come from a separate
 * setShipperColsDataSource call. Clicking a destinations button opens the eBayDest dialog and
 * writes the chosen destinations back as one joined string.
 */
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixUILib;
using Valrovex.PelritixLib;
using Valrovex.CommLib;
using Valrovex.Pelritix;


namespace Valrovex.Ebay
{
  public partial class EBShpInt : UserControl
  {
    #region Private Data
    BelvonoEbay _KE;
    #endregion
    #region Constructor

    public EBShpInt()
    {
      InitializeComponent();
    }

    public void Init(BelvonoEbay KE)
    {
      _KE = KE;
      //-- Language initialization.
      LanguageManager.Instance.SetControlsText(this);
    }

    /// <summary>
    /// Needs Init first, since it reads _KE. Adding the checkbox to innerActionsPanel's Controls
    /// takes it out of the panel where the designer placed it, and its height is then matched to
    /// that action area.
    /// </summary>
    public void FinalizeInit()
    {
      kapShpInt.innerActionsPanel.Controls.Add(cbEbayGlobalShipping);
      cbEbayGlobalShipping.Checked = _KE.eBayKmc.EBUseGlobalShipping;
      cbEbayGlobalShipping.Font = Font;
      cbEbayGlobalShipping.Size = new Size(cbEbayGlobalShipping.Size.Width, kapShpInt.innerActionsPanel.Height);
    }

    public void InitGrids()
    {
      LanguageManager LM = LanguageManager.Instance;

      gridShpInt.AutoGenerateColumns = false;
      gridShpInt.Font = Font;

      string[,] digGridCols =
      {
        //{Name, Text, Alignment, MinWidth, ARS},                
         {"DescShp",          LM.GetAppText("DescShp"),   "c",   "220", ""}, 
         {"Destinations",     LM.GetAppText("Destinations"),   "B",   "200", ""}, 
         {"Cost",			      LM.GetAppText("Amount"),    "t",   "100",  "rf"},
      };
      ValrovexUIHelper.InitializeGridColunms(gridShpInt, digGridCols);

      gridShpInt.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      gridShpInt.ColumnHeadersHeight = 20;
      gridShpInt.RowHeadersWidth = 20;

      gridCombineInt.AutoGenerateColumns = false;
      gridCombineInt.Font = Font;

      string[,] digGridCols2 = 
      {
        //{Name, Text, Alignment, MinWidth, ARS},                
         {"CombinedPayments", LM.GetAppText("ComboPay"),      "t",   "150",  "o"}, 
         {"DiscountProfile",  LM.GetAppText("DiscountPro"),   "c",   "300",  "f"}, 
      };
      ValrovexUIHelper.InitializeGridColunms(gridCombineInt, digGridCols2);

      gridCombineInt.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      gridCombineInt.ColumnHeadersHeight = 20;
      gridCombineInt.RowHeadersWidth = 20;

      //Lets take the opportunity to set these...
      gridCombineInt.RowTemplate.Height = 19;
      // The four rows are created here and labelled by index in this order, from 0 to 3; users
      // cannot add or delete rows.
      gridCombineInt.RowCount = 4;

      gridCombineInt[0, 0].Value = LM.GetAppText("StdCard");
      gridCombineInt[0, 1].Value = LM.GetAppText("MemCard");
      gridCombineInt[0, 2].Value = LM.GetAppText("BigCard");
      gridCombineInt[0, 3].Value = LM.GetAppText("GradedCard");

      gridCombineInt.CurrentCell = gridCombineInt[1, 0]; // just so as it doesn't start on the first column since it can't output outside the grid

      setCombineColsDataSource();
    }

    #endregion
    #region Public access
    /// <summary>
    /// InitGrids does not call this, so the caller must run it after InitGrids has built column 0,
    /// and again to load a new site code's list; column 0 must be a combo-box column or the as cast
    /// gives null and the assignment throws.
    /// </summary>
    public void setShipperColsDataSource()
    {      
      (gridShpInt.Columns[0] as DataGridViewComboBoxColumn).DataSource = _KE.DictionnaryMan.GetArray("eB_ShpInt" + _KE.eBayKmc.StringSiteCode);
    }

    public void setCombineColsDataSource()
    {
      (gridCombineInt.Columns[1] as DataGridViewComboBoxColumn).DataSource = _KE.DictionnaryMan.GetArray("eB_DiscProf" + _KE.eBayKmc.StringSiteCode);
    }

    public KActionPanel kap
    {
      get { return kapShpInt; }
    }

    public DataGridView CombineInt
    {
      get { return gridCombineInt; }
    }

    public DataGridView ShpInt
    {
      get { return gridShpInt; }
    }

    /// <summary>
    /// Returns the checkbox's current state; nothing here writes it back to
    /// eBayKmc.EBUseGlobalShipping.
    /// </summary>
    public bool getUseEBGlobalShipping()
    {
      return cbEbayGlobalShipping.Checked;
    }
    #endregion
    #region Events
    private void gridInt_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
    }

    private void gridShpInt_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      DataGridView dgv = (DataGridView)sender;

      // RowIndex is -1 for the header row, so header clicks are skipped.
      if (dgv.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
      {
        // The dialog gets the destination list for the current site code and the row's shipping
        // service from column 0.
        eBayDest ebd = new eBayDest(_KE.DictionnaryMan.GetArray("eB_Dest" + _KE.eBayKmc.StringSiteCode), new bool[2] { false, false }, (string)dgv[0, e.RowIndex].Value);

        if (ebd.ShowDialog() == DialogResult.OK)
        {
          string[] sDest = ebd.selectedDest;
          string sOutput = "";

          // Joins each choice with " | " and then drops the trailing separator: {"A", "B"} gives
          // "A | B", and an empty selection leaves "".
          foreach (string s in sDest)
            sOutput = sOutput + s + " | ";

          if (sOutput.Length > 0)
            sOutput = sOutput.Substring(0, sOutput.Length - 3);

          dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = sOutput;
        }

        // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
        // whether or not OK was chosen.
        ebd.Dispose();
      }
    }

    /// <summary>
    /// Rounds the last column, the cost, to two decimals: a value parsed as 7 becomes "7.00". The
    /// cell value is cast to string, so a non-string value would throw.
    /// </summary>
    private void gridShpInt_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      DataGridView dgv = (DataGridView)sender;

      // ensure that costs are set to 2 decimals
      if (e.ColumnIndex == dgv.ColumnCount - 1)
      {
        double dValue = Util.ParseD((string)dgv[e.ColumnIndex, e.RowIndex].Value);
        dgv[e.ColumnIndex, e.RowIndex].Value = dValue.ToString("F2");
      }
    }
    #endregion

  }
}
