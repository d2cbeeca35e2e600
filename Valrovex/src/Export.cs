/*
 * Collects export options in a dialog and runs the export of cards and their images. The Export
 * form reads its settings from the EXPORT section of the ini in its constructor. On click it
 * passes them to EvvaviaExport and writes them back. EvvaviaExport runs DoExportData on a pool
 * task inside a LongWork dialog. It builds one delimited text per LocationExportNode, with a
 * header row and one row per card, and can copy, rename and rotate each card's front and back
 * images. Each node's text then goes to a CSV in the destination folder, or is kept for the
 * clipboard. EndNum carries the running file number in both directions between the form and the
 * export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Valrovex.Pelritix;
using Valrovex.PelritixUILib;
using Valrovex.PelritixLib;
using Valrovex.Lib;
using log4net;

namespace Valrovex
{
    /// <summary>
    /// Collects the destination folder and export options, restores and saves them in the EXPORT
    /// section of the ini, and runs EvvaviaExport inside a LongWork dialog.
    /// </summary>
    public class Export:Form
    {
        MCMain _mcMain;
        LocationExportModel _locationExport;
        private GroupBox groupBoxRenameOptions;
        private System.ComponentModel.IContainer components = null;
        private Valrovex.PelritixUILib.kFaButton btnExport;
        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.TextBox txtDestBackup;
        private System.Windows.Forms.RadioButton rbDataOnly;
        private System.Windows.Forms.RadioButton rbCopy;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.CheckBox chkexportSLDAndSHP;
        private System.Windows.Forms.RadioButton chkRenameLabel;
        private System.Windows.Forms.RadioButton chkRenameLocation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numStart;
        private System.Windows.Forms.CheckBox checkBoxCSVOnly;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The ini defaults apply on first run. DataOnly defaults to "1", which checks rbDataOnly
        /// and overrides rbCopy being checked in InitializeComponent. Start defaults to 1. Only the
        /// label-rename radio is restored from "Rename". NumericUpDown throws if the stored Start
        /// lies outside 0 to 99999999.
        /// </summary>
        public Export(MCMain mcMain, LocationExportModel locationExport)
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            _locationExport = locationExport;
            _mcMain = mcMain;
            txtDestBackup.Text = _mcMain.km.Ini.Read("EXPORT", "Dest", "");
            if(_mcMain.km.Ini.Read("EXPORT", "DataOnly", "1") == "1")
                rbDataOnly.Checked = true;
            else
                rbCopy.Checked = true;


            chkRenameLabel.Checked = _mcMain.km.Ini.ReadInt("EXPORT", "Rename", 0)!=0;
            
            this.numStart.Value = _mcMain.km.Ini.ReadInt("EXPORT", "Start", 1);

           
        }

        /// <summary>
        /// A folder is required in every mode. If it is missing, the user is asked whether to
        /// create it. If creation is declined or fails, the Directory.Exists check below skips the
        /// export. The ini is written on every path, so settings are kept even when no export ran.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            LanguageManager lg = LanguageManager.Instance;

            //validate folder
            string folder = txtDestBackup.Text.Trim();
            if (!string.IsNullOrEmpty(folder))
            {
                // Because txtDestBackup is read-only, the path here can only come from the ini or
                // from btnFolder_Click.
                if (!Directory.Exists(folder) && (ValrovexUIHelper.Question(lg.GetCommonText("CreatFold"), MessageBoxButtons.YesNo) == DialogResult.Yes))
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Create dir " + folder, ex);
                        ValrovexUIHelper.MsgBoxError(string.Format(lg.GetCommonText("CreatFoldErr"), folder, ex.Message));
                    }
                }

                if (Directory.Exists(folder))
                {
                    EvvaviaExport exp = new EvvaviaExport(_mcMain,
                        folder,
                        _locationExport,
                        rbCopy.Checked,
                        chkRenameLabel.Checked,
                        chkexportSLDAndSHP.Checked,
                        checkBoxCSVOnly.Checked, 
                        chkRenameLocation.Checked, 
                        (int)this.numStart.Value) ;
                    // ShowDialog blocks until the LongWork window is closed, so EndNum is final
                    // when read back.
                    LongWork lw = new LongWork(exp);
                    lw.ShowDialog();
                    // Copying EndNum back lets the next export continue numbering. For example, a
                    // start of 5 with three renamed cards leaves 8, and 8 is then also saved as
                    // Start.
                    numStart.Value = exp.EndNum;
                    lw.Dispose();
                }
            }
            else
            {
                ValrovexUIHelper.MsgBoxInfo(lg.GetCommonText("FoldReq"));
            }


            _mcMain.km.Ini.Write("EXPORT", "Dest", txtDestBackup.Text.Trim());
            _mcMain.km.Ini.Write("EXPORT", "DataOnly", rbDataOnly.Checked?"1":"0");
            _mcMain.km.Ini.Write("EXPORT", "Rename", chkRenameLabel.Checked?"1":"0");
            _mcMain.km.Ini.Write("EXPORT", "Start", this.numStart.Value.ToString());
           
            _mcMain.km.Ini.Save();
        }

        /// <summary>
        /// The browser opens at the current path. Both OK and Yes are taken as a confirmed choice.
        /// </summary>
        private void btnFolder_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.SelectedPath = txtDestBackup.Text ;

            DialogResult rs = folderBrowserDialog1.ShowDialog();
            if (rs == DialogResult.OK || rs == DialogResult.Yes)
            {
                txtDestBackup.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnFolder = new System.Windows.Forms.Button();
            this.txtDestBackup = new System.Windows.Forms.TextBox();
            this.rbDataOnly = new System.Windows.Forms.RadioButton();
            this.rbCopy = new System.Windows.Forms.RadioButton();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.btnExport = new Valrovex.PelritixUILib.kFaButton();
            this.chkexportSLDAndSHP = new System.Windows.Forms.CheckBox();
            this.chkRenameLabel = new System.Windows.Forms.RadioButton();
            this.chkRenameLocation = new System.Windows.Forms.RadioButton();
            this.groupBoxRenameOptions = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numStart = new System.Windows.Forms.NumericUpDown();
            this.checkBoxCSVOnly = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numStart)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFolder
            // 
            this.btnFolder.BackColor = System.Drawing.SystemColors.Control;
            this.btnFolder.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnFolder.Location = new System.Drawing.Point(44, 35);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(369, 21);
            this.btnFolder.TabIndex = 43;
            this.btnFolder.Text = "#DestPath";
            this.btnFolder.UseVisualStyleBackColor = false;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // txtDestBackup
            // 
            this.txtDestBackup.Location = new System.Drawing.Point(44, 57);
            this.txtDestBackup.MaxLength = 200;
            this.txtDestBackup.Name = "txtDestBackup";
            this.txtDestBackup.ReadOnly = true;
            this.txtDestBackup.Size = new System.Drawing.Size(587, 20);
            this.txtDestBackup.TabIndex = 42;
            // 
            // rbDataOnly
            // 
            this.rbDataOnly.BackColor = System.Drawing.SystemColors.Control;
            this.rbDataOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbDataOnly.Location = new System.Drawing.Point(17, 168);
            this.rbDataOnly.Checked = false;
            this.rbDataOnly.Name = "rbDataOnly";
            this.rbDataOnly.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.rbDataOnly.Size = new System.Drawing.Size(630, 30);
            this.rbDataOnly.TabIndex = 45;
            this.rbDataOnly.Text = "Copy all colunms data and images paths to clipboard";
            this.rbDataOnly.UseVisualStyleBackColor = false;
            // 
            // rbCopy
            // 
            this.rbCopy.BackColor = System.Drawing.SystemColors.Control;
            this.rbCopy.AutoSize = true;
            this.rbCopy.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbCopy.Checked = true;
            this.rbCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbCopy.Location = new System.Drawing.Point(17, 12);
            this.rbCopy.Name = "rbCopy";
            this.rbCopy.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.rbCopy.Size = new System.Drawing.Size(630, 149);
            this.rbCopy.TabIndex = 46;
            this.rbCopy.TabStop = true;
            this.rbCopy.Text = "Copy data and images to specified folder:";
            this.rbCopy.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.rbCopy.UseVisualStyleBackColor = false;
            // 
            // btnExport
            // 
            this.btnExport.FaText = "\uF064";
            this.btnExport.Location = new System.Drawing.Point(528, 207);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(119, 35);
            this.btnExport.TabIndex = 44;
            this.btnExport.Text = "Export!";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // chkexportSLDAndSHP
            // 
            this.chkexportSLDAndSHP.AutoSize = true;
            this.chkexportSLDAndSHP.BackColor = System.Drawing.SystemColors.Control;
            this.chkexportSLDAndSHP.Location = new System.Drawing.Point(17, 207);
            this.chkexportSLDAndSHP.Name = "chkexportSLDAndSHP";
            this.chkexportSLDAndSHP.Size = new System.Drawing.Size(182, 17);
            this.chkexportSLDAndSHP.TabIndex = 47;
            this.chkexportSLDAndSHP.Text = "Export sold cards too (SLD/SHP)";
            this.chkexportSLDAndSHP.UseVisualStyleBackColor = false;
            // 
            // chkRenameLabel
            // 
            this.chkRenameLabel.AutoSize = true;
            this.chkRenameLabel.BackColor = System.Drawing.SystemColors.Control;
            this.chkRenameLabel.Location = new System.Drawing.Point(5, 30);
            this.chkRenameLabel.Name = "chkRename";
            this.chkRenameLabel.Size = new System.Drawing.Size(419, 17);
            this.chkRenameLabel.TabIndex = 47;
            this.chkRenameLabel.Text = "Rename images as card title";
            this.chkRenameLabel.UseVisualStyleBackColor = false;
            // 
            // chkRenameLocation
            // 
            this.chkRenameLocation.AutoSize = true;
            this.chkRenameLocation.BackColor = System.Drawing.SystemColors.Control;
            this.chkRenameLocation.Location = new System.Drawing.Point(5, 7);
            this.chkRenameLocation.Name = "chkRename";
            this.chkRenameLocation.Size = new System.Drawing.Size(419, 17);
            this.chkRenameLocation.TabIndex = 48;
            this.chkRenameLocation.Text = "Rename images as Location(SKU)";
            this.chkRenameLocation.UseVisualStyleBackColor = false;
            // 
            // groupBoxRenameOptions: the rename choices are a radio group of their own, apart
            // from rbCopy/rbDataOnly.
            // 
            this.groupBoxRenameOptions.Controls.Add(this.chkRenameLocation);
            this.groupBoxRenameOptions.Controls.Add(this.chkRenameLabel);
            this.groupBoxRenameOptions.Location = new System.Drawing.Point(60, 78);
            this.groupBoxRenameOptions.Name = "groupBoxRenameOptions";
            this.groupBoxRenameOptions.Size = new System.Drawing.Size(430, 50);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(84, 145);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(234, 13);
            this.label1.TabIndex = 49;
            this.label1.Text = "where X is an auto increment number starting at:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.Location = new System.Drawing.Point(82, 130);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(361, 13);
            this.label2.TabIndex = 50;
            this.label2.Text = "Note that not selecting that option will make file names using the internal Id.";
            // 
            // numStart
            // 
            this.numStart.Location = new System.Drawing.Point(355, 145);
            this.numStart.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            this.numStart.Name = "numStart";
            this.numStart.Size = new System.Drawing.Size(77, 20);
            this.numStart.TabIndex = 51;
            this.numStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numStart.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // checkBoxCSVOnly
            // 
            this.checkBoxCSVOnly.AutoSize = true;
            this.checkBoxCSVOnly.BackColor = System.Drawing.SystemColors.Control;
            this.checkBoxCSVOnly.Location = new System.Drawing.Point(231, 207);
            this.checkBoxCSVOnly.Name = "checkBoxCSVOnly";
            this.checkBoxCSVOnly.Size = new System.Drawing.Size(155, 17);
            this.checkBoxCSVOnly.TabIndex = 52;
            this.checkBoxCSVOnly.Text = "Export CSV Only no images";
            this.checkBoxCSVOnly.UseVisualStyleBackColor = false;
            // 
            // Export
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(665, 265);
            this.Controls.Add(this.checkBoxCSVOnly);
            this.Controls.Add(this.numStart);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBoxRenameOptions);
            this.Controls.Add(this.chkexportSLDAndSHP);
            this.Controls.Add(this.rbDataOnly);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnFolder);
            this.Controls.Add(this.txtDestBackup);
            this.Controls.Add(this.rbCopy);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Export";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Export";
            ((System.ComponentModel.ISupportInitialize)(this.numStart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }



    /// <summary>
    /// Runs inside LongWork. Start launches the work, Cancel only raises a flag that the worker
    /// polls, and EndNum is read by the caller afterwards.
    /// </summary>
    public class EvvaviaExport : LongTask //Base
    {

        MCMain _mcMain;
        /// <summary>
        /// Set by Cancel and checked before the header, after each card, before the CSV save and
        /// before the final message. A card whose images are being copied is finished before the
        /// stop.
        /// </summary>
        bool _cancelWork = false;
        string _destFolder;
        LocationExportModel _locationExport;
        /// <summary>
        /// Comes from rbCopy. Together with the two rename flags it decides whether images are
        /// copied and a CSV is written.
        /// </summary>
        bool _withFiles;
        bool _renameFiles;
        bool _exportSLDAndSHP;
        bool _exportCSVOnly;
        bool _useLocationAsFileName;
        /// <summary>
        /// Filled only when no file option is set. Start then puts it on the clipboard.
        /// </summary>
        string clipboardtext;
        public int EndNum;

        /// <summary>
        /// withFiles is rbCopy, rename is the label-rename radio, and useLocationAsFileName is the
        /// location-rename radio. startNum seeds EndNum.
        /// </summary>
        public EvvaviaExport(MCMain mcMain, string DestFolder, LocationExportModel locationExport, bool withFiles, bool rename, bool exportSLDAndSHP, bool exportCSVOnly, bool useLocationAsFileName, int startNum)
        {
            _mcMain = mcMain;
            _destFolder = DestFolder;
            _locationExport = locationExport;
            _withFiles = withFiles;
            _renameFiles = rename;
            _exportSLDAndSHP = exportSLDAndSHP;
            _exportCSVOnly = exportCSVOnly;
            _useLocationAsFileName = useLocationAsFileName;
            this.EndNum = startNum;
        }

        /// <summary>
        /// The export runs on a pool thread while the wait text shows. Done and the clipboard copy
        /// run only after it finishes.
        /// </summary>
        public override async void Start(LongWork longwork)
        {
            base.Start(longwork);

            // Start Long Job
            SetWaitText("Evvavia Export. Depending on number of cards this can take many minutes...");
            await Task.Factory.StartNew(DoExportData);
            SetWaitText("");
            Done();
            if (clipboardtext != null && _withFiles == false)
            {
                Clipboard.SetText(clipboardtext, TextDataFormat.Text);
            }
        }

        public override void Cancel()
        {
            _cancelWork = true;
        }

        /// <summary>
        /// Each node gets its own header and its own output. After a cancel, each remaining node
        /// returns at its first flag check.
        /// </summary>
        private void DoExportData()
        {
            foreach (LocationExportNode node in _locationExport.Nodes)
            {
                DoSampleExportData(node);
             }
        }

        private void DoSampleExportData(LocationExportNode node)
        {

            
            // The column separator comes from the setup section of the ini and falls back to a
            // comma.
            string delimiter = _mcMain.km.Ini.Read(ResNames.I_SETUP, "ExportColumnSeparator", ",");
            StringBuilder sb = new StringBuilder();
            sb.Append("");

            if (_cancelWork) return;            
            sb.Append("Location");
            sb.Append(delimiter);

            sb.Append("Category");
            sb.Append(delimiter);

            sb.Append("Quality");
            sb.Append(delimiter);
            
            sb.Append("Year");
            sb.Append(delimiter);

            sb.Append("Product");
            sb.Append(delimiter);

            sb.Append("Set");
            sb.Append(delimiter);

            sb.Append("Team");
            sb.Append(delimiter);

            sb.Append("CardNumber");
            sb.Append(delimiter);

            sb.Append("Description");
            sb.Append(delimiter);

            sb.Append("SaleStatus");
            sb.Append(delimiter);

            sb.Append("SalePrice");
            sb.Append(delimiter);

            sb.Append("Auction");
            sb.Append(delimiter);

            sb.Append("Value");
            sb.Append(delimiter);

            sb.Append("Rookie");
            sb.Append(delimiter);

            sb.Append("Authograph");
            sb.Append(delimiter);

            sb.Append("Memorabilia");
            sb.Append(delimiter);

            sb.Append("SerialNumber");
            sb.Append(delimiter);

            sb.Append("Special");
            sb.Append(delimiter);

            sb.Append("Grade");
            sb.Append(delimiter);

            sb.Append("Grader");
            sb.Append(delimiter);

            sb.Append("SubTitle");
            sb.Append(delimiter);

            sb.Append("CSKU");
            sb.Append(delimiter);

            sb.Append("SoldPrice");
            sb.Append(delimiter);

            sb.Append("recto_fileName");
            sb.Append(delimiter);

            sb.Append("verso_fileName");
            sb.AppendLine("");



            // Unless sold cards are wanted, cards whose SaleStatus is "SLD" or "SHP" are left out.
            List<Card> CardsToExport = new List<Card>();
            if(_exportSLDAndSHP == true)
            {
                CardsToExport = node.Cards;
            }
            else
            {
                CardsToExport = node.Cards.Where(p => p.SaleStatus != "SLD" && p.SaleStatus != "SHP").ToList();
            }


            string _destFile = "";
            foreach (Card c in CardsToExport)
            {
                // The Location column is "SBLocation-position", for example "B2-5". It is empty
                // when the card has no storeBox.
                if(c.storeBox != null)
                    sb.Append(String.Format("{0}-{1}", c.storeBox.SBLocation, c.storeBox.position));
                else
                    sb.Append("");
                sb.Append(delimiter);

                sb.Append(c.category);
                sb.Append(delimiter);

                sb.Append(c.quality);
                sb.Append(delimiter);

                sb.Append(c.yearTxt);
                sb.Append(delimiter);

                sb.Append(c.product);
                sb.Append(delimiter);

                sb.Append(c.serie);
                sb.Append(delimiter);

                sb.Append(c.Team);
                sb.Append(delimiter);

                sb.Append(c.cardNumber);
                sb.Append(delimiter);

                sb.Append(c.description);
                sb.Append(delimiter);

                sb.Append(c.SaleStatus);
                sb.Append(delimiter);

                sb.Append(c.txtPriceBuyNow);
                sb.Append(delimiter);

                sb.Append(c.txtPriceAuction);
                sb.Append(delimiter);

                sb.Append(c.txtPriceSuggested);
                sb.Append(delimiter);

                sb.Append(c.rookie.ToString());
                sb.Append(delimiter);

                sb.Append(c.handSigned.ToString());
                sb.Append(delimiter);

                sb.Append(c.memorabilia);
                sb.Append(delimiter);

                sb.Append(c.serialNumbered);
                sb.Append(delimiter);

                sb.Append(c.special);
                sb.Append(delimiter);

                sb.Append(c.Grade);
                sb.Append(delimiter);

                sb.Append(c.Grader);
                sb.Append(delimiter);

                sb.Append(c.subTitle);
                sb.Append(delimiter);

                sb.Append(c.CSKU);
                sb.Append(delimiter);

                sb.Append(c.SoldPrice);
                sb.Append(delimiter);


                // These start as the source paths and are replaced by the destination path only
                // when that copy succeeds. A failed or skipped copy therefore still lists the
                // original file in the row.
                string FrontImg = c.recto.fileName;
                string BackImg = c.verso.fileName;

                
                //
                // Export Images 
                //
                if (_withFiles || _useLocationAsFileName || _renameFiles)
                {
                    // Images are copied when any file option is on and CSV-only is not ticked.
                    // With CSV-only ticked, the CSV is still written but lists the source paths.
                    if (_exportCSVOnly != true)
                    {
                        //
                        // FRONT
                        //
                        try
                        {
                            // A location name takes precedence over a label name. With neither,
                            // the original file name is kept. "A" marks the front and "B" the
                            // back.
                            if (_useLocationAsFileName || _renameFiles)
                            {
                                if (_useLocationAsFileName)
                                {
                                    _destFile = Path.Combine(_destFolder,renameFilesAsLocation(c) + "A.jpg");
                                }
                                else
                                {
                                    _destFile = Path.Combine(_destFolder,renameFiles(c, EndNum) + "A.jpg");
                                }
                            }
                            else
                            {
                                _destFile = Path.Combine(_destFolder, Path.GetFileName(c.recto.fileName));
                            }
                            
                            // An unrotated image is copied byte for byte. File.Copy without
                            // overwrite throws when the target exists, so a repeat export into the
                            // same folder reports each such image as failed.
                            if (c.recto.rotation == 0.0)
                            {
                                File.Copy(c.recto.fileName, _destFile);
                            }
                            else
                            {
                                SaveWithRotation(c.recto, _destFile);
                            }
                            FrontImg = _destFile;
                            //
                            // End Front
                            //
                        }
                        catch (Exception ex)
                        {
                            // A failure only adds a message. The card's row is still written and
                            // the back image is still tried.
                            AddMessage("Could not export front image of " + c.Title() + " because " + ex.Message);
                        }


                        //
                        // VERSO
                        //
                        
                        
                        
                        try
                        {
                            // The back reuses the same EndNum as the front so the pair share a
                            // number. EndNum is raised right after the back name is built, even if
                            // that copy then fails.
                            if (_useLocationAsFileName || _renameFiles)
                            {
                                if (_useLocationAsFileName)
                                {
                                    _destFile = Path.Combine(_destFolder, renameFilesAsLocation(c) + "B.jpg");
                                }
                                else
                                {
                                    _destFile = Path.Combine(_destFolder, renameFiles(c, EndNum) + "B.jpg");
                                }
                                // EndNum is raised for the location naming as well, although
                                // renameFilesAsLocation does not use it.
                                EndNum++;
                            }
                            else
                            {
                                _destFile = Path.Combine(_destFolder, Path.GetFileName(c.verso.fileName));
                            }
                            
                            if (c.verso.rotation == 0.0)
                            {
                                File.Copy(c.verso.fileName, _destFile);
                            }
                            else
                            {
                                
                                SaveWithRotation(c.verso, _destFile);
                            }
                            // The "exported" message below follows only a successful back copy.
                            BackImg = _destFile;
                            //
                            // End Back
                            //
                            
                            AddMessage("Card " + c.Title() + " exported.");
                        }
                        catch (Exception ex)
                        {
                            
                            AddMessage("Could not export back image of " + c.Title() + " because " + ex.Message);
                        }
                        
                    }
                }    

                sb.Append(FrontImg);
                sb.Append(delimiter);
                sb.Append(BackImg);
                sb.AppendLine("");

                // This check sits after the row is complete, so a cancelled export never leaves a
                // half-written row in sb.
                if (_cancelWork) return;    
            } // for


            //
            // Check for data clipboard
            //
            if (_withFiles==false && _useLocationAsFileName == false && _renameFiles == false)
                clipboardtext = sb.ToString();


            //
            // Save CSV if requested
            //
            if (_cancelWork) return;
            // A CSV is written when any file option is set. Otherwise the text was kept above for
            // the clipboard. Each node writes its own file.
            if (_withFiles || _useLocationAsFileName || _renameFiles)
            {
                string _destData = string.Empty;
                // The file takes the node's SheetName. Without one, it is "Cards" plus a
                // "_yyyyMMdd_hhmmss" time stamp with a 12-hour hour.
                if (!string.IsNullOrEmpty(node.SheetName))
                {
                    _destData = Path.Combine(_destFolder, node.SheetName + ".csv");
                  }
                else
                {
                    _destData = Path.Combine(_destFolder, "Cards" + DateTime.Now.ToString("_yyyyMMdd_hhmmss") + ".csv");
                }

                try
                {
                    // WriteAllText replaces any existing file of the same name.
                    File.WriteAllText(_destData, sb.ToString());
                    AddMessage("Data file " + _destData + " saved.");
                }
                catch (Exception ex)
                {
                    AddMessage("Could not append data to " + _destData + " because " + ex.Message);
                }
            }

            //
            // Check if user cancelled
            //
            if (_cancelWork) return;
            AddMessage("Complete! You can close this window");
        }

        /// <summary>
        /// Non-empty year, product, serie, card number, description and special are joined, each
        /// followed by "_", and the number comes last. For example, year "1990", product "Fleer",
        /// number "12" and num 3 give "1990_Fleer_12_3_", and the caller adds "A.jpg". Spaces and
        /// slashes become "-" before the invalid-character removal, so "/" turns into a dash
        /// instead of being dropped.
        /// </summary>
        private string renameFiles(Card c, int num)
        {
            String filename = "";

            if (!string.IsNullOrEmpty(c.yearTxt))
                filename += c.yearTxt + "_";

            if (!string.IsNullOrEmpty(c.product))
                filename += c.product + "_";
            if (!string.IsNullOrEmpty(c.serie))
                filename += c.serie + "_";
            if (!string.IsNullOrEmpty(c.cardNumber))
                filename += c.cardNumber + "_";
            if (!string.IsNullOrEmpty(c.description))
                filename += c.description + "_";
            if (!string.IsNullOrEmpty(c.special))
                filename += c.special + "_";

            filename += num.ToString() + "_";


            filename = filename.Replace(' ', '-');
            filename = filename.Replace('/', '-');
            // Remove Invalid chars from filenames:
            return string.Join("", filename.Split(Path.GetInvalidFileNameChars()));

        }

        /// <summary>
        /// Pads to at least four digits. 7 gives "0007", and 12345 stays "12345".
        /// </summary>
        private String numberZeroPadding(int num)
        {
            string val = num.ToString().PadLeft(4, '0'); 
            return val;
        }

        
        /**
        Will rename location files using the well knoll <location>-<shelfposition>
         ***/

        private string renameFilesAsLocation(Card c)
        {
            // The position is padded to three digits, so location "B2" with position 5 gives
            // "B2-005". A card without a storeBox throws here, and the caller's catch reports it
            // as a failed image.
            String filename = c.storeBox.SBLocation.ToString() + "-" + c.storeBox.position.ToString().PadLeft(3,'0');

            filename = filename.Replace(' ', '-');
            filename = filename.Replace('/', '-');
            // Remove Invalid chars from filenames:
            return string.Join("", filename.Split(Path.GetInvalidFileNameChars()));
        }


        /***
        Permanently rotate images when exporting, using the method described here:
        https://docs.microsoft.com/en-us/dotnet/framework/winforms/advanced/how-to-rotate-and-flip-an-image
        ***/
        private void SaveWithRotation(CardImage ci, String _destFile)
        {


            // Image.FromFile keeps the source file open until disposal, and the using block
            // releases it. Only 90, 180 and -90 are rotated, with -90 done as a 270 clockwise
            // turn. Any other non-zero rotation is saved unrotated. The result is always
            // re-encoded as JPEG.
            using (var imgToRotate = System.Drawing.Image.FromFile(ci.fileName))
            {
                if (ci.rotation == 90f)
                {
                    imgToRotate.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                else if (ci.rotation == 180f)
                {
                    imgToRotate.RotateFlip(RotateFlipType.Rotate180FlipNone);
                }
                else if (ci.rotation == -90f)
                {
                    imgToRotate.RotateFlip(RotateFlipType.Rotate270FlipNone);
                }

                imgToRotate.Save(_destFile, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }

    }
}
