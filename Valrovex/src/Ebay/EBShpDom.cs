/*
 * Builds the domestic shipping panel: a grid of shipping services with a cost column, and a fixed
 * four-row grid that pairs each card type with a discount profile. Callers run Init to store the
 * BelvonoEbay context and apply translated texts, then InitGrids, which defines both grids'
 * columns and loads the discount choices for the current site code from the dictionary. The grids
 * are then exposed for reading and writing.
 */
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Valrovex.CommLib;

namespace Valrovex.Ebay
{
  public partial class EBShpDom : UserControl
  {
    #region Private Data
    BelvonoEbay _KE;
    #endregion
    #region Constructor

    public EBShpDom()
    {
      InitializeComponent();      
    }

    /// <summary>
    /// Must run before InitGrids, because InitGrids ends by calling setCombineColsDataSource, which
    /// reads _KE.
    /// </summary>
    public void Init(BelvonoEbay KE)
    {
      _KE = KE;
      //-- Language initialization.
      LanguageManager.Instance.SetControlsText(this);


    }

    public void InitGrids()
    {
      LanguageManager LM = LanguageManager.Instance;

      gridShpDom.AutoGenerateColumns = false;
      gridShpDom.Font = Font;
 
      string[,] digGridCols = 
      {
        //{Name, Text, Alignment, MinWidth, ARS},  
         {"DescShp",          LM.GetAppText("DescShp"),   "c",   "320", ""}, 
         {"Cost",			      LM.GetAppText("Amount"),    "t",   "100",  "rf"},
      };
      ValrovexUIHelper.InitializeGridColunms(gridShpDom, digGridCols);

      gridShpDom.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      gridShpDom.ColumnHeadersHeight = 20;
      gridShpDom.RowHeadersWidth = 20;

      gridCombineDom.AutoGenerateColumns = false;
      gridCombineDom.Font = Font;

      string[,] digGridCols2 = 
      {
        //{Name, Text, Alignment, MinWidth, ARS},                
         {"CombinedPayments", LM.GetAppText("ComboPay"),      "t",   "150",  "o"}, 
         {"DiscountProfile",  LM.GetAppText("DiscountPro"),   "c",   "300",  "f"}, 
      };
      ValrovexUIHelper.InitializeGridColunms(gridCombineDom, digGridCols2);

      gridCombineDom.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      gridCombineDom.ColumnHeadersHeight = 20;
      gridCombineDom.RowHeadersWidth = 20;

      //Lets take the opportunity to set these...
      gridCombineDom.RowTemplate.Height = 19;
      // The four rows are created here and labelled by index in this order, from 0 to 3; users
      // cannot add or delete rows.
      gridCombineDom.RowCount = 4;

      gridCombineDom[0, 0].Value = LM.GetAppText("StdCard");
      gridCombineDom[0, 1].Value = LM.GetAppText("MemCard");
      gridCombineDom[0, 2].Value = LM.GetAppText("BigCard");
      gridCombineDom[0, 3].Value = LM.GetAppText("GradedCard");

      gridCombineDom.CurrentCell = gridCombineDom[1, 0]; // just so as it doesn't start on the first column since it can't output outside the grid

      setCombineColsDataSource();
    }

    #endregion
    #region Public access

    /// <summary>
    /// Loads the discount profile list keyed by the current site code, so calling it again picks up
    /// a new site; column 1 must be a combo-box column, otherwise the as cast yields null and the
    /// assignment throws.
    /// </summary>
    public void setCombineColsDataSource()
    {
      (gridCombineDom.Columns[1] as DataGridViewComboBoxColumn).DataSource = _KE.DictionnaryMan.GetArray("eB_DiscProf" + _KE.eBayKmc.StringSiteCode);
    }

    public KActionPanel kap
    {
      get { return kapShpDom; }
    }

    public DataGridView CombineDom
    {
      get { return gridCombineDom; }
    }

    public DataGridView ShpDom
    {
      get { return gridShpDom; }
    }

    #endregion    
    #region Events
    
    /// <summary>
    /// Handling DataError, even with an empty body, keeps the grid from showing its default error
    /// dialog when a cell value does not fit its column.
    /// </summary>
    private void gridDom_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
    }

    /// <summary>
    /// Only the last column, the cost, is reformatted; if Util.ParseD reads "4.5" as 4.5, the cell
    /// becomes "4.50" in the current culture's format. The cell value is cast to string, so a
    /// non-string value would throw here.
    /// </summary>
    private void gridShpDom_CellEndEdit(object sender, DataGridViewCellEventArgs e)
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
