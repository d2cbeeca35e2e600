/*
 * Loads the editable category set from the dict folder under the app data folder, lists it sorted
 * by key with each Active flag as a check mark, and shows the selected category in the right-hand
 * panel. Change events set _modif or _mapModif only while _user is true. Before the user switches
 * category or site, closes the form or opens the lists dialog, the code calls CheckForSave. That
 * method validates the fields, copies them into the in-memory Category and increments _modifCnt.
 * SaveEditedCategories writes to disk only after the user answers Yes. The text-map grid rows come
 * from the FieldsMapTips.json keys, and the same key order is used to fill and read that grid.
 */
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Dialog for switching categories on or off, creating virtual sub-categories and editing
	/// per-site eBay mappings. Edits are committed to the in-memory Categories object, and they are
	/// written to disk only after the user confirms on close or before managing lists.
	/// </summary>
	public class EditCategories : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the set read by ReadEditionUseCategories. The list box items are added from its
		/// values, and SaveEditedCategories writes it out.
		/// </summary>
		private Categories _categs;

		/// <summary>
		/// Supplies the site dictionary, the current eBay site code, the app data folder and the
		/// card database used by the inactivation check.
		/// </summary>
		private MCMain _mcMain;

		/// <summary>
		/// Set by edits to the location code, the parent-lists box, the item-condition grid and the
		/// check marks. ShowCategory and CheckForSave clear it.
		/// </summary>
		private bool _modif;

		/// <summary>
		/// Set by the eBay code boxes, the text-map grid and a colour pick. Only when it is true
		/// does CheckForSave rewrite the TextMap entries.
		/// </summary>
		private bool _mapModif;

		/// <summary>
		/// Set false while code fills controls so their change events do not mark the form as
		/// modified. It stays false until Load, so the constructor's setup never counts as an edit.
		/// </summary>
		private bool _user;

		/// <summary>
		/// Counts committed edits and virtual categories created. A non-zero value makes closing or
		/// managing lists offer to save.
		/// </summary>
		private int _modifCnt;

		/// <summary>
		/// The site whose map is shown and committed. It starts at KE.EBSiteCodeAsInt, and the
		/// combo handler changes it only after any pending edits commit.
		/// </summary>
		private int _actualEBSiteCode;

		/// <summary>
		/// Index of the category shown in the panel. CheckForSave and ValidateFields read this
		/// index instead of SelectedIndex, because during SelectedIndexChanged the selection has
		/// already moved to the new item while pending edits belong to the old one.
		/// </summary>
		private int _idxCurCateg;

        /// <summary>
        /// Maps each field key to its tip text. It stays empty when FieldsMapTips.json is absent,
        /// and then the text-map grid gets no rows.
        /// </summary>
        private Dictionary<string, string> _FieldTip = new Dictionary<string, string>();

		/// <summary>
		/// Becomes true once SaveEditedCategories has run from this dialog, either on close or
		/// before opening the lists dialog.
		/// </summary>
		public bool ChangeWhereSaved = false;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Label labelmap;
		private System.Windows.Forms.Button buttonCreateVirtual;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBoxEbaySite;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxEBCodeSingle;
		private System.Windows.Forms.TextBox textBoxEBCodeSet;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.DataGridView gridMap;
		private System.Windows.Forms.Label labelLocCode;
		private System.Windows.Forms.TextBox textBoxLocCode;
		private System.Windows.Forms.CheckBox checkBoxUseParentLists;
		private System.Windows.Forms.Label labelUseParent;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label labelCategName;
		private System.Windows.Forms.Label labelCatDesc;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Label labelFieldTip;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label labelColor;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.DataGridView gridItemCond;
        private System.Windows.Forms.DataGridViewTextBoxColumn Quality;
        private System.Windows.Forms.DataGridViewTextBoxColumn eBaycode;
        private Button button8;

        public EditCategories(MCMain mcMain)
		{
			// The controls must exist before the grids are sized and the site combo is filled
			// below.
			InitializeComponent();
            // Rows A to D are fixed labels. Only rows A to C are read into or written from
            // ItemCondition.
            gridItemCond.RowCount = 4;
            gridItemCond[0, 0].Value = "A";
            gridItemCond[0, 1].Value = "B";
            gridItemCond[0, 2].Value = "C";
            gridItemCond[0, 3].Value = "D";
            textBoxLocCode.CharacterCasing = CharacterCasing.Upper;
            _mcMain = mcMain;
            // The combo must be filled before its Text can be set to the current site's value on
            // the next lines.
            _mcMain.KE.DictionnaryMan.FillComboBoxWithValues("eBaySites", comboBoxEbaySite);
            _actualEBSiteCode = _mcMain.KE.EBSiteCodeAsInt;
            // The site code is turned into its dictionary key string to find the display value
            // shown in the combo.
            comboBoxEbaySite.Text = _mcMain.KE.DictionnaryMan.getValFromKey("eBaySites", _actualEBSiteCode.ToString());
            _categs = new Categories(Path.Combine(_mcMain.km.AppDataFolder, "dict"));
            _categs.ReadEditionUseCategories();
            if (_categs.Categs != null)
			{
				// Sort by dictionary key so the list order is stable between sessions.
				List<KeyValuePair<string, Category>> list = Enumerable.ToList(Enumerable.OrderBy(_categs.Categs, (KeyValuePair<string, Category> kvp) => kvp.Key));
				checkedListBox1.Items.Clear();
				foreach (KeyValuePair<string, Category> item in list)
				{
					int num = checkedListBox1.Items.Add(item.Value);
					// SetItemChecked raises ItemCheck, but _user is still false here, so Active is
					// not flipped and nothing is marked modified.
					checkedListBox1.SetItemChecked(num, item.Value.Active);
				}
			}
			string text = Path.Combine(_mcMain.km.AppDataFolder, "dict", "FieldsMapTips.json");
			if (File.Exists(text))
			{
				// The file is UTF-8 JSON whose object properties become the key-to-tip pairs.
				dynamic d = Util.JSonDeserializeObject(File.ReadAllText(text, new UTF8Encoding()));
                _FieldTip = d.ToObject<Dictionary<string, string>>();
                // Grid rows follow the enumeration order of _FieldTip.Keys. ShowEbayMappings and
                // CheckForSave index rows by that same order, so the three loops must stay
                // aligned.
                gridMap.RowCount = _FieldTip.Count;
				int num2 = 0;
				foreach (string key in _FieldTip.Keys)
				{
					gridMap[0, num2].Value = key;
					num2++;
				}
				// Shades the key column, which the layout sets read-only, apart from the editable
				// text column.
				gridMap.Columns[0].DefaultCellStyle.BackColor = Color.LightGray;
			}
		}

		/// <summary>
		/// Opens the help page with the shell's default handler.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("https://help.cardmaker.example");
		}

		private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_user)
			{
				// A failed validation keeps the user on the current category. Resetting the
				// selection with _user off stops this handler from running again.
				if ((_modif || _mapModif) && !CheckForSave())
				{
					_user = false;
					checkedListBox1.SelectedIndex = _idxCurCateg;
					_user = true;
				}
				else
				{
					_idxCurCateg = checkedListBox1.SelectedIndex;
					// Reached only after any pending edits were committed to the previous
					// category, or when there were none.
					ShowCategory((Category)checkedListBox1.Items[_idxCurCateg]);
				}
			}
		}

		/// <summary>
		/// Fills every panel control from c with tracking off, so loading a category never counts
		/// as an edit.
		/// </summary>
		private void ShowCategory(Category c)
		{
			_user = false;
			labelCategName.Text = c.Name;
			labelCatDesc.Text = c.Description;
			textBoxLocCode.Text = c.Code;
			// The location code is only editable right after creating a virtual category.
			// ValidateFields checks it only in that state.
			textBoxLocCode.Enabled = false;
			// Only virtual categories may change UseParentLists. For built-in ones the box just
			// displays the stored value.
			checkBoxUseParentLists.Enabled = c.UserVirtual;
			checkBoxUseParentLists.Checked = c.UseParentLists;
			buttonCreateVirtual.Text = $"Create a virtual category for {c.Name}";
			// The button is hidden on virtual categories, so a virtual category cannot get its own
			// virtual child here.
			buttonCreateVirtual.Visible = !c.UserVirtual;
			ShowEbayMappings(c);
            ShowItemConditionCodes(c);
			// Reset after the nested Show methods, which turn _user back on partway through.
			_modif = false;
			_user = true;
		}

        private void ShowItemConditionCodes(Category c)
        {
            _user = false;
            // Only the first three ItemCondition entries map to grid rows A to C.
            gridItemCond[1, 0].Value = c.ItemCondition[0];
            gridItemCond[1, 1].Value = c.ItemCondition[1];
            gridItemCond[1, 2].Value = c.ItemCondition[2];
            _user = true;
        }

        private void gridItemCond_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_user)
            {
                _modif = true;
            }
        }
        /// <summary>
        /// Shows the eBay codes, accent colour and text mappings of c for _actualEBSiteCode, then
        /// clears _mapModif because the shown values match what is stored.
        /// </summary>
        private void ShowEbayMappings(Category c)
		{
			_user = false;
			labelmap.Text = $"Mappings of {c.Name} for eBay listings";
			// A category with no map dictionary, or no entry for this site, shows blank codes and
			// the default accent colour.
			if (c.eBaySiteMaps != null && c.eBaySiteMaps.ContainsKey(_actualEBSiteCode))
			{
				categEbayMap categEbayMap = c.eBaySiteMaps[_actualEBSiteCode];
				textBoxEBCodeSingle.Text = categEbayMap.CategoryIDSingle;
				textBoxEBCodeSet.Text = categEbayMap.CategoryIDSet;
				labelColor.BackColor = int2RGB(categEbayMap.AccentColor);
			}
			else
			{
				textBoxEBCodeSingle.Text = "";
				textBoxEBCodeSet.Text = "";
				labelColor.BackColor = int2RGB(0xF68205);
			}
			int num = 0;
			// Row num here is the row whose key the constructor wrote at the same position.
			foreach (string key in _FieldTip.Keys)
			{
				// Falls back to the text the Categories object supplies when no site-specific
				// entry exists.
				string textMap = _categs.GetTextMap(c.Name, _actualEBSiteCode, key);
				gridMap[1, num].Value = textMap;
				num++;
			}
			_mapModif = false;
			_user = true;
		}

        private Color int2RGB(int value)
        {
            // Forces full opacity, so stored values carry RGB only. For example, 0xF68205 becomes
            // 0xFFF68205.
            return Color.FromArgb(unchecked((int)0xFF000000) | value);
        }

        private int RGB2int(Color c)
        {
            // Drops the alpha byte. For example, opaque 0xFFF68205 is stored as 0xF68205.
            return c.ToArgb() & 0x00FFFFFF;
        }

        /// <summary>
        /// Copies the form's fields into the current category. It returns false only when
        /// validation fails, and every caller then keeps the user where they are.
        /// </summary>
        private bool CheckForSave()
		{
			// Nothing is copied if validation fails, so the category keeps its last committed
			// values.
			if (!ValidateFields())
			{
				return false;
			}
			Category category = (Category)checkedListBox1.Items[_idxCurCateg];
			// Stored trimmed and upper-cased whatever the box holds. For example, " ab " becomes
			// "AB".
			category.Code = textBoxLocCode.Text.Trim().ToUpper();
			category.UseParentLists = checkBoxUseParentLists.Checked;
			if (category.eBaySiteMaps == null)
			{
				category.eBaySiteMaps = new Dictionary<int, categEbayMap>();
			}
			// The map for a site is created the first time something is committed for it.
			if (!category.eBaySiteMaps.ContainsKey(_actualEBSiteCode))
			{
				category.eBaySiteMaps.Add(_actualEBSiteCode, new categEbayMap());
				category.eBaySiteMaps[_actualEBSiteCode].EBSiteCode = _actualEBSiteCode;
			}
            // Reads the displayed text of rows A to C and converts it with Util.Parse.
            category.ItemCondition[0] = Util.Parse((string)gridItemCond[1, 0].FormattedValue);
            category.ItemCondition[1] = Util.Parse((string)gridItemCond[1, 1].FormattedValue);
            category.ItemCondition[2] = Util.Parse((string)gridItemCond[1, 2].FormattedValue);
            // The codes and the colour are written on every commit, even when only _modif was set.
            category.eBaySiteMaps[_actualEBSiteCode].CategoryIDSingle = textBoxEBCodeSingle.Text.Trim();
			category.eBaySiteMaps[_actualEBSiteCode].CategoryIDSet = textBoxEBCodeSet.Text.Trim();
            category.eBaySiteMaps[_actualEBSiteCode].AccentColor = RGB2int(labelColor.BackColor);
			// The grid texts are skipped unless a mapping edit was tracked, so a plain code or
			// check-mark edit leaves TextMap untouched.
			if (_mapModif)
			{
				if (category.eBaySiteMaps[_actualEBSiteCode].TextMap == null)
				{
					category.eBaySiteMaps[_actualEBSiteCode].TextMap = new Dictionary<string, string>();
				}
				Dictionary<string, string> textMap = category.eBaySiteMaps[_actualEBSiteCode].TextMap;
				int num = 0;
				foreach (string key in _FieldTip.Keys)
				{
					// Only texts that differ from the "!Krz" / -1 entry are stored. A text set
					// back to that value is removed so the shared value applies again.
					string textMap2 = _categs.GetTextMap("!Krz", -1, key);
					string text = (string)gridMap[1, num].Value;
					if (text != textMap2)
					{
						if (!textMap.ContainsKey(key))
						{
							textMap.Add(key, text);
                        }
                        else
                        {
                            textMap[key] = text;
                        }
                    }
					else if (textMap.ContainsKey(key))
					{
						textMap.Remove(key);
					}
					num++;
				}
			}
			// Each successful commit counts once, whatever it changed.
			_modifCnt++;
			_modif = false;
			_mapModif = false;
			return true;
		}

		/// <summary>
		/// Returns true unless the location code box is editable and its code is empty or equals
		/// another category's Code.
		/// </summary>
		private bool ValidateFields()
		{
			// Only a just-created virtual category has an editable code. Existing codes are not
			// rechecked.
			if (textBoxLocCode.Enabled && !textBoxLocCode.ReadOnly)
			{
				string text = textBoxLocCode.Text.ToUpper().Trim();
				if (string.IsNullOrEmpty(text))
				{
					ValrovexUIHelper.MsgBoxInfo("Location Code is mandatory (1 to 4 chars)");
					return false;
				}
				Category category = (Category)checkedListBox1.Items[_idxCurCateg];
				// Checks every category in the set, including virtual ones added in this session.
				foreach (Category value in _categs.Categs.Values)
				{
					// Compare by reference so the category's own code does not count as a
					// duplicate.
					if ((object)category != value && text == value.Code)
					{
						ValrovexUIHelper.MsgBoxInfo("Location Code already used by " + ((object)value).ToString() + "\nPlease choose a unique code.");
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Switches the shown eBay site after committing pending edits to the old one.
		/// </summary>
		private void comboBoxEbaySite_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The event can fire without a real site change, so compare dictionary keys before
			// doing anything.
			if (_user && _mcMain.KE.DictionnaryMan.getKeyFromVal("eBaySites", comboBoxEbaySite.Text) != _actualEBSiteCode.ToString())
			{
				if ((_modif || _mapModif) && !CheckForSave())
				{
					_user = false;
					// Restore the previous site with _user off, so the revert does not re-enter
					// this handler.
					comboBoxEbaySite.Text = _mcMain.KE.DictionnaryMan.getValFromKey("eBaySites", _actualEBSiteCode.ToString());
					_user = true;
				}
				else
				{
					// The dictionary key of the chosen display value is parsed back into the
					// numeric site code.
					_actualEBSiteCode = Util.Parse(_mcMain.KE.DictionnaryMan.getKeyFromVal("eBaySites", comboBoxEbaySite.Text));
					// Reloads only the site-dependent part of the panel for the same category.
					ShowEbayMappings((Category)checkedListBox1.Items[_idxCurCateg]);
				}
			}
		}

		private void gridMap_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_user)
			{
				_mapModif = true;
			}
		}

		/// <summary>
		/// Runs after the constructor, once the controls and list are filled.
		/// </summary>
		private void EditCategories_Load(object sender, EventArgs e)
		{
			// Enabling tracking before selecting index 0 lets the resulting SelectedIndexChanged
			// show the first category.
			_user = true;
			if (checkedListBox1.Items.Count > 0)
			{
				checkedListBox1.SelectedIndex = 0;
			}
		}

		private void textBoxLocCode_TextChanged(object sender, EventArgs e)
		{
			if (_user)
			{
				_modif = true;
			}
		}

		private void checkBoxUseParentLists_CheckedChanged(object sender, EventArgs e)
		{
			if (_user)
			{
				_modif = true;
			}
		}

		private void textBoxEBCodeSingle_TextChanged(object sender, EventArgs e)
		{
			if (_user)
			{
				_mapModif = true;
			}
		}

		private void textBoxEBCodeSet_TextChanged(object sender, EventArgs e)
		{
			if (_user)
			{
				_mapModif = true;
			}
		}

		/// <summary>
		/// The Categories object is created by this form, so answering No leaves the file on disk
		/// unchanged and drops the in-memory edits with the form.
		/// </summary>
		private void EditCategories_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Invalid fields cancel the close. Committed edits are only written to disk if the
			// user answers Yes.
			if ((_modif || _mapModif) && !CheckForSave())
			{
				e.Cancel = true;
			}
			else if (_modifCnt > 0 && ValrovexUIHelper.Question("Do you want to save your changes?", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_categs.SaveEditedCategories();
				// Tells the caller that categories on disk changed.
				ChangeWhereSaved = true;
			}
		}

		/// <summary>
		/// Prompts for a name, checks it in order (not blank, not already a key, 3 to 64
		/// characters, not a known name with one extra leading character, unchanged by
		/// GetSafeFilename), then adds a virtual child of the shown category.
		/// </summary>
		private void buttonCreateVirtual_Click(object sender, EventArgs e)
		{
			Category category = (Category)checkedListBox1.Items[_idxCurCateg];
			// The prompt is prefilled with the parent's name. A null or blank answer ends the
			// method with no change.
			string text = ValrovexUIHelper.Question("New Virtual Category", "Please enter the virtual category name. Please check your spelling as you wont be able to rename it once created.\nRemember that this new virtual category must be a closely related its parent category: " + category.Name, category.Name)?.Trim();
			if (!string.IsNullOrEmpty(text))
			{
				if (_categs.Categs != null && _categs.Categs.ContainsKey(text))
				{
					ValrovexUIHelper.MsgBoxError("Sorry: this category already exists");
                    return;
				}
				if (text.Length < 3)
				{
					ValrovexUIHelper.MsgBoxError("Sorry: The category name should be at least 3 characters.");
                    return;
				}
				if (text.Length > 64)
				{
					ValrovexUIHelper.MsgBoxError("Sorry: The category name should not be longer than 64 characters. Keep it short and simple!");
                    return;
				}
				// Rejects a name that is an existing name with one extra leading character. For
				// example, "XFoo" is rejected when "Foo" exists.
				if (_categs.Categs.ContainsKey(text.Substring(1)))
				{
					ValrovexUIHelper.MsgBoxError("Sorry: The category should not so similar to " + text.Substring(1));
                    return;
				}
				// The name must survive Util.GetSafeFilename unchanged.
				if (Util.GetSafeFilename(text) != text)
				{
					ValrovexUIHelper.MsgBoxError("Some of the characters in " + text + " are not accepted.");
                    return;
				}
				// The new category copies the parent's description, starts active and uses the
				// parent lists. Its Code stays unset until CheckForSave commits the box.
				Category category2 = new Category();
				category2.Name = text;
				category2.Parent = category.Name;
				category2.Active = true;
				category2.Description = category.Description;
				category2.UseParentLists = true;
				if (_categs.Categs == null)
				{
					_categs.Categs = new Dictionary<string, Category>();
				}
				// The name becomes the dictionary key, which is what the first duplicate check
				// tests.
				_categs.Categs.Add(text, category2);
				// Added at the end of the list, not in sorted position. It takes its sorted place
				// the next time the dialog opens.
				int num = checkedListBox1.Items.Add(category2);
				// Selecting the new item runs ShowCategory, which disables the code box. The code
				// box must therefore be enabled after this line.
				checkedListBox1.SelectedIndex = num;
                // With _user now true, ItemCheck runs: GetItemChecked is still false, so Active
                // becomes true and _modif is set. Leaving this category therefore forces
                // ValidateFields to check the new code.
                checkedListBox1.SetItemChecked(num, category2.Active);
				textBoxLocCode.Enabled = true;
				// Counted even if the category is never committed, so closing still offers to save
				// it.
				_modifCnt++;
			}
		}

		/// <summary>
		/// Keeps Active in step with the check mark and refuses to clear it while cards still use
		/// the category.
		/// </summary>
		private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (_user)
			{
				Category category = (Category)checkedListBox1.Items[e.Index];
				// ItemCheck fires before the check state changes, so GetItemChecked still returns
				// the old state.
				category.Active = !checkedListBox1.GetItemChecked(e.Index);
                if (!category.Active)
                {
                    ValrovexUIHelper.ShowWork();
                    // Queries the card database for the category name. ShowWork and WorkDone
                    // bracket the call as a busy indicator.
                    bool f = _mcMain.dbMan.kdbCards.CategoryIsUsed(category.Name);
                    ValrovexUIHelper.WorkDone();
                    if (f)
                    {
                        ValrovexUIHelper.MsgBoxError("Sorry. This category is used by some cards and cannot be inactivated");
                        _user = false;
                        category.Active = true;
                        // Overriding NewValue keeps the box checked without raising another check
                        // change.
                        e.NewValue = CheckState.Checked;
                        _user = true;
                    }
                }
				// Set even when the uncheck was refused.
				_modif = true;
			}
		}

        /// <summary>
        /// Shows the tip of the key in the entered row.
        /// </summary>
        private void gridMap_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // The row's key cell is used to look up the tip text.
                labelFieldTip.Text = "Use: " + _FieldTip[(string)gridMap[0, e.RowIndex].Value];
            }
        }

        /// <summary>
        /// Opens the colour dialog on the current accent colour and keeps the choice only on OK.
        /// </summary>
        private void labelColor_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = labelColor.BackColor;
            colorDialog1.AllowFullOpen = true;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                labelColor.BackColor = colorDialog1.Color;
                // Changing BackColor raises no tracked event, so the modification is flagged here.
                _mapModif = true;
            }
        }

        /// <summary>
        /// Commits pending edits, offers to save counted changes, then opens the lists dialog.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (_modif || _mapModif)
            {
                if (!CheckForSave())
                {
                    // A failed validation stops here, so the lists dialog does not open.
                    return;
                }
            }
            // EditLists needs saved categories. After saving, the normal-use categories are
            // reloaded and the counter is cleared, so closing does not ask again.
            if (_modifCnt > 0 && Valrovex.PelritixUILib.ValrovexUIHelper.Question("To access lists for new categories and newly activated categories you have to save your changes.\n\nDo you want to save your changes?", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _categs.SaveEditedCategories();
                _mcMain.km.Categs.ReadNormalUseCategories();
                ChangeWhereSaved = true;
                _modifCnt = 0;
            }
            // The lists dialog is modal and is disposed when it closes.
            using (EditLists editLists = new EditLists(_mcMain))
            {
                editLists.ShowDialog();
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            GetHelp("locationcodeen", labelLocCode.Text);
        }

        private void GetHelp(string name, string Title)
        {
        }

        private void button7_Click(object sender, EventArgs e)
        {
            GetHelp("useparentlistsen", labelUseParent.Text);
        }

        private void button5_Click(object sender, EventArgs e)
        {
            GetHelp("ebaycategorycodeen", "Ebay category code");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            GetHelp("ebaymap", "Ebay Texts Mappings");
        }

        private void button8_Click(object sender, EventArgs e)
        {
            GetHelp("ebayitemcondition", "eBay Item Condition");
        }

        /// <summary>
        /// Disposes the component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the controls and wires every event handler used above. Both grids
		/// mark their first column read-only, the location code box allows 4 characters and the
		/// eBay code boxes allow 12.
		/// </summary>
		private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.labelmap = new System.Windows.Forms.Label();
            this.buttonCreateVirtual = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxEbaySite = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxEBCodeSingle = new System.Windows.Forms.TextBox();
            this.textBoxEBCodeSet = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.gridMap = new System.Windows.Forms.DataGridView();
            this.labelLocCode = new System.Windows.Forms.Label();
            this.textBoxLocCode = new System.Windows.Forms.TextBox();
            this.checkBoxUseParentLists = new System.Windows.Forms.CheckBox();
            this.labelUseParent = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.labelCategName = new System.Windows.Forms.Label();
            this.labelCatDesc = new System.Windows.Forms.Label();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.labelFieldTip = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.label10 = new System.Windows.Forms.Label();
            this.labelColor = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label8 = new System.Windows.Forms.Label();
            this.gridItemCond = new System.Windows.Forms.DataGridView();
            this.Quality = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.eBaycode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button8 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridMap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridItemCond)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(252, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Available categories. Check those you want to use. ";
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(5, 19);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(312, 616);
            this.checkedListBox1.TabIndex = 1;
            this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            this.checkedListBox1.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged);
            // 
            // labelmap
            // 
            this.labelmap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelmap.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelmap.Location = new System.Drawing.Point(319, 234);
            this.labelmap.Name = "labelmap";
            this.labelmap.Size = new System.Drawing.Size(558, 402);
            this.labelmap.TabIndex = 2;
            this.labelmap.Text = "Mappings of ~categ~ for eBay listings";
            // 
            // buttonCreateVirtual
            // 
            this.buttonCreateVirtual.Location = new System.Drawing.Point(323, 61);
            this.buttonCreateVirtual.Name = "buttonCreateVirtual";
            this.buttonCreateVirtual.Size = new System.Drawing.Size(336, 28);
            this.buttonCreateVirtual.TabIndex = 3;
            this.buttonCreateVirtual.Text = "Create Virtual Category for ~categ~";
            this.buttonCreateVirtual.UseVisualStyleBackColor = true;
            this.buttonCreateVirtual.Click += new System.EventHandler(this.buttonCreateVirtual_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(805, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(68, 28);
            this.button2.TabIndex = 4;
            this.button2.Text = "Help!";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 641);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(259, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "You can contact Valrovex to request a new category!";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(326, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(256, 39);
            this.label3.TabIndex = 6;
            this.label3.Text = "By creating a virtual category: \r\n1) It can help to manage your items\r\n2) You can" +
    " map your items to the right eBay category\r\n";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(327, 260);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Mappings for eBay Site:";
            // 
            // comboBoxEbaySite
            // 
            this.comboBoxEbaySite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEbaySite.FormattingEnabled = true;
            this.comboBoxEbaySite.Location = new System.Drawing.Point(330, 276);
            this.comboBoxEbaySite.Name = "comboBoxEbaySite";
            this.comboBoxEbaySite.Size = new System.Drawing.Size(143, 21);
            this.comboBoxEbaySite.TabIndex = 8;
            this.comboBoxEbaySite.SelectedIndexChanged += new System.EventHandler(this.comboBoxEbaySite_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(327, 307);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(173, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "eBay Category code for single item:";
            // 
            // textBoxEBCodeSingle
            // 
            this.textBoxEBCodeSingle.Location = new System.Drawing.Point(330, 324);
            this.textBoxEBCodeSingle.MaxLength = 12;
            this.textBoxEBCodeSingle.Name = "textBoxEBCodeSingle";
            this.textBoxEBCodeSingle.Size = new System.Drawing.Size(125, 20);
            this.textBoxEBCodeSingle.TabIndex = 10;
            this.textBoxEBCodeSingle.TextChanged += new System.EventHandler(this.textBoxEBCodeSingle_TextChanged);
            // 
            // textBoxEBCodeSet
            // 
            this.textBoxEBCodeSet.Location = new System.Drawing.Point(518, 324);
            this.textBoxEBCodeSet.MaxLength = 12;
            this.textBoxEBCodeSet.Name = "textBoxEBCodeSet";
            this.textBoxEBCodeSet.Size = new System.Drawing.Size(125, 20);
            this.textBoxEBCodeSet.TabIndex = 12;
            this.textBoxEBCodeSet.TextChanged += new System.EventHandler(this.textBoxEBCodeSet_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(515, 307);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(177, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "eBay Category code for set of items:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(326, 350);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(247, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Texts mappings for item Specifics and Description :";
            // 
            // gridMap
            // 
            this.gridMap.AllowUserToAddRows = false;
            this.gridMap.AllowUserToDeleteRows = false;
            this.gridMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridMap.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.gridMap.Location = new System.Drawing.Point(329, 366);
            this.gridMap.Name = "gridMap";
            this.gridMap.Size = new System.Drawing.Size(543, 222);
            this.gridMap.TabIndex = 14;
            this.gridMap.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridMap_CellEnter);
            this.gridMap.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridMap_CellValueChanged);
            // 
            // labelLocCode
            // 
            this.labelLocCode.AutoSize = true;
            this.labelLocCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLocCode.Location = new System.Drawing.Point(326, 152);
            this.labelLocCode.Name = "labelLocCode";
            this.labelLocCode.Size = new System.Drawing.Size(89, 13);
            this.labelLocCode.TabIndex = 15;
            this.labelLocCode.Text = "Location Code";
            // 
            // textBoxLocCode
            // 
            this.textBoxLocCode.Location = new System.Drawing.Point(329, 168);
            this.textBoxLocCode.MaxLength = 4;
            this.textBoxLocCode.Name = "textBoxLocCode";
            this.textBoxLocCode.Size = new System.Drawing.Size(60, 20);
            this.textBoxLocCode.TabIndex = 16;
            this.textBoxLocCode.TextChanged += new System.EventHandler(this.textBoxLocCode_TextChanged);
            // 
            // checkBoxUseParentLists
            // 
            this.checkBoxUseParentLists.AutoSize = true;
            this.checkBoxUseParentLists.Location = new System.Drawing.Point(463, 170);
            this.checkBoxUseParentLists.Name = "checkBoxUseParentLists";
            this.checkBoxUseParentLists.Size = new System.Drawing.Size(44, 17);
            this.checkBoxUseParentLists.TabIndex = 17;
            this.checkBoxUseParentLists.Text = "Yes";
            this.checkBoxUseParentLists.UseVisualStyleBackColor = true;
            this.checkBoxUseParentLists.CheckedChanged += new System.EventHandler(this.checkBoxUseParentLists_CheckedChanged);
            // 
            // labelUseParent
            // 
            this.labelUseParent.AutoSize = true;
            this.labelUseParent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUseParent.Location = new System.Drawing.Point(460, 152);
            this.labelUseParent.Name = "labelUseParent";
            this.labelUseParent.Size = new System.Drawing.Size(95, 13);
            this.labelUseParent.TabIndex = 18;
            this.labelUseParent.Text = "Use parent lists";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(463, 193);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(154, 24);
            this.button3.TabIndex = 19;
            this.button3.Text = "Manage lists...";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // labelCategName
            // 
            this.labelCategName.AutoSize = true;
            this.labelCategName.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCategName.Location = new System.Drawing.Point(329, 7);
            this.labelCategName.Name = "labelCategName";
            this.labelCategName.Size = new System.Drawing.Size(119, 31);
            this.labelCategName.TabIndex = 20;
            this.labelCategName.Text = "~Categ~";
            // 
            // labelCatDesc
            // 
            this.labelCatDesc.AutoSize = true;
            this.labelCatDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCatDesc.Location = new System.Drawing.Point(324, 42);
            this.labelCatDesc.Name = "labelCatDesc";
            this.labelCatDesc.Size = new System.Drawing.Size(293, 13);
            this.labelCatDesc.TabIndex = 21;
            this.labelCatDesc.Text = "This category must contains Football trading cards";
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(395, 166);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(17, 21);
            this.button4.TabIndex = 22;
            this.button4.Text = "?";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(461, 323);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(17, 21);
            this.button5.TabIndex = 23;
            this.button5.Text = "?";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(653, 323);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(17, 21);
            this.button6.TabIndex = 24;
            this.button6.Text = "?";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button5_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(513, 166);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(17, 21);
            this.button7.TabIndex = 25;
            this.button7.Text = "?";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // labelFieldTip
            // 
            this.labelFieldTip.Location = new System.Drawing.Point(349, 590);
            this.labelFieldTip.Name = "labelFieldTip";
            this.labelFieldTip.Size = new System.Drawing.Size(524, 42);
            this.labelFieldTip.TabIndex = 26;
            this.labelFieldTip.Text = "labelFieldTip";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(515, 260);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(127, 13);
            this.label10.TabIndex = 27;
            this.label10.Text = "Description Accent Color:";
            // 
            // labelColor
            // 
            this.labelColor.BackColor = System.Drawing.Color.DarkOrange;
            this.labelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelColor.ForeColor = System.Drawing.Color.White;
            this.labelColor.Location = new System.Drawing.Point(518, 276);
            this.labelColor.Name = "labelColor";
            this.labelColor.Size = new System.Drawing.Size(125, 21);
            this.labelColor.TabIndex = 28;
            this.labelColor.Text = "Click!";
            this.labelColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColor.Click += new System.EventHandler(this.labelColor_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(329, 589);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(17, 21);
            this.button1.TabIndex = 29;
            this.button1.Text = "?";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Valrovex";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 240;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Text to use on eBay";
            this.Column2.Name = "Column2";
            this.Column2.Width = 240;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(714, 245);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 13);
            this.label8.TabIndex = 30;
            this.label8.Text = "Item Condition";
            // 
            // gridItemCond
            // 
            this.gridItemCond.AllowUserToAddRows = false;
            this.gridItemCond.AllowUserToDeleteRows = false;
            this.gridItemCond.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridItemCond.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Quality,
            this.eBaycode});
            this.gridItemCond.Location = new System.Drawing.Point(717, 261);
            this.gridItemCond.Name = "gridItemCond";
            this.gridItemCond.RowHeadersVisible = false;
            this.gridItemCond.Size = new System.Drawing.Size(155, 89);
            this.gridItemCond.TabIndex = 31;
            this.gridItemCond.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridItemCond_CellValueChanged);
            // 
            // Quality
            // 
            this.Quality.HeaderText = "Quality";
            this.Quality.Name = "Quality";
            this.Quality.ReadOnly = true;
            this.Quality.Width = 60;
            // 
            // eBaycode
            // 
            this.eBaycode.HeaderText = "eBay code";
            this.eBaycode.Name = "eBaycode";
            this.eBaycode.Width = 70;
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(856, 239);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(17, 21);
            this.button8.TabIndex = 32;
            this.button8.Text = "?";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // EditCategories
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(880, 662);
            this.Controls.Add(this.button8);
            this.Controls.Add(this.gridItemCond);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.labelColor);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.labelFieldTip);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.labelCatDesc);
            this.Controls.Add(this.labelCategName);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.labelUseParent);
            this.Controls.Add(this.checkBoxUseParentLists);
            this.Controls.Add(this.textBoxLocCode);
            this.Controls.Add(this.labelLocCode);
            this.Controls.Add(this.gridMap);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxEBCodeSet);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxEBCodeSingle);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBoxEbaySite);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.buttonCreateVirtual);
            this.Controls.Add(this.labelmap);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditCategories";
            this.ShowInTaskbar = false;
            this.Text = "Categories";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditCategories_FormClosing);
            this.Load += new System.EventHandler(this.EditCategories_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridMap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridItemCond)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
