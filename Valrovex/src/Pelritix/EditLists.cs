/*
 * Shows each list as two columns: the content provided by Valrovex and a companion ".cus" file
 * holding entries the user added. The user can add or remove only those user entries. The
 * constructor builds the catalog from lists.json plus three read-only entries per category.
 * Selecting a list loads both files into the two list boxes. Add and Remove change only the user
 * list box and set _modif. CheckSave runs before switching lists and on closing; it offers to
 * rewrite the .cus file and refresh the cached autocomplete data. Closing may show a notice and
 * restart the service.
 */
using Cyotek.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using PelritixLib;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
  public class EditLists : Form
  {
    // Editable lists :
    // EditLists Valrovex content
    //     custom :   *.cus

    // EditLists 'known to Pelritix but not editable'  : .kpro 
    //      custom :   *.kpro.cus

    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// The main object passed in; it supplies the data folder, the categories and the shared
    /// autocomplete manager.
    /// </summary>
    private MCMain _mcMain;
    private KLists _kLists;
    /// <summary>
    /// Set by Add and Remove and cleared after a list is loaded; CheckSave does nothing while it is
    /// false.
    /// </summary>
    private bool _modif;
    /// <summary>
    /// Indexes both listBoxLists.Items and _kLists.Lists; the two stay aligned because the box is
    /// filled from that list in order.
    /// </summary>
    private int _curListIdx;
    /// <summary>
    /// Becomes true once any save is accepted, and stays true until the form closes.
    /// </summary>
    private bool _changesWereDone;
    /// <summary>
    /// Set only when a saved list's file name starts with "txt".
    /// </summary>
    private bool _mustRestartService;

    private System.ComponentModel.IContainer components;
    private ListBox listBoxLists;
    private Label label1;
    private Label labelDescription;
    private Label label2;
    private Label label3;
    private ListBox listBoxKrz;
    private ListBox listBoxUser;
    private kFaButton buttonAdd;
    private ToolTip toolTip1;
    private kFaButton buttonRemove;
    private Label labelCntKrz;
    private Label labelCntUser;

    public EditLists(MCMain mcMain)
    {
      this.InitializeComponent();
      _mcMain = mcMain;

      // If lists.json is missing or deserializes to null, an empty KLists is used instead.
      var lstFileName = System.IO.Path.Combine(_mcMain.km.AppDataFolder, "dict", "lists.json");
      if (System.IO.File.Exists(lstFileName))
      {
        dynamic d = Util.JSonDeserializeObject(System.IO.File.ReadAllText(lstFileName, new UTF8Encoding()));
        _kLists = d.ToObject<KLists>();
      }

      if (_kLists == null)
        _kLists = new KLists();

      // make a list for other categories than the Valrovex built-in ones
      foreach (var item in _mcMain.km.Categs.Categs.Values)
      { 
        // Each category appends three non-editable lists, e.g. category "Hockey" gives
        // Hockey.kpro, PHockey.kacl and THockey.kacl.
        KList kl = new KList();
        kl.Custom = true;
        kl.Editable = false;   // edit the file, not through the UI, for custom categories 
        kl.FileName = item.Name + ".kpro";
        kl.ListType = "kpro";
        kl.Subfolder = "dict";
        kl.Description = "List of 'Year / Product / Set' for the product lookup when the category is " + item.Name;
        _kLists.Lists.Add(kl);

        kl = new KList();
        kl.Custom = true;
        kl.Editable = false;     // edit the file, not through the UI, for custom categories 
        kl.FileName = "P"+ item.Name + ".kacl";
        kl.ListType = "kacl";
        kl.Subfolder = "dict";
        kl.Description = "List of possible values for the 'Product' field when the category is " + item.Name;
        _kLists.Lists.Add(kl);

        kl = new KList();
        kl.Custom = true;
        kl.Editable = false;     // edit the file, not through the UI, for custom categories 
        kl.FileName = "T" + item.Name + ".kacl";
        kl.ListType = "kacl";
        kl.Subfolder = "dict";
        kl.Description = "List of possible values for the 'Team' field when the category is " + item.Name;
        _kLists.Lists.Add(kl);
      }

      listBoxLists.Items.AddRange(_kLists.Lists.ToArray());
      // Setting the index raises SelectedIndexChanged, which loads the first list; this assumes at
      // least one list exists.
      listBoxLists.SelectedIndex = 0;
    }

    private void listBoxLists_SelectedIndexChanged(object sender, EventArgs e)
    {
      // _curListIdx still points at the previously shown list here, so pending edits go to that
      // list's file before the index moves below.
      if (_modif)
        CheckSave();

      ValrovexUIHelper.ShowWork();

      listBoxKrz.Items.Clear();
      listBoxUser.Items.Clear();

      _curListIdx = listBoxLists.SelectedIndex;

      KList kl = (KList)listBoxLists.Items[_curListIdx];
      if (kl != null)
      {
        labelDescription.Text = kl.Description;

        // the 'KZ' file
        var fn = System.IO.Path.Combine(_mcMain.km.AppDataFolder, kl.Subfolder, kl.FileName);
        if (System.IO.File.Exists(fn))
        {
          var content2 = System.IO.File.ReadAllLines(fn);
          Show(content2, listBoxKrz, kl.ListType);
        }
        
        // the 'CUS' file
        fn = System.IO.Path.Combine(_mcMain.km.AppDataFolder, kl.Subfolder, kl.FileName + ".cus");
        if (System.IO.File.Exists(fn))
        {
          var content = System.IO.File.ReadAllLines(fn);
          Show(content, listBoxUser, kl.ListType);
        }
      }

      labelCntUser.Text = listBoxUser.Items.Count.ToString() + " entries";
      labelCntKrz.Text = listBoxKrz.Items.Count.ToString() + " entries";

      ValrovexUIHelper.WorkDone();
      // Cleared after loading so the new content counts as unchanged; edits the user declined to
      // save are dropped with the reload.
      _modif = false;
    }

    void CheckSave()
    {
      if (!_modif)
        return;

      var kl = _kLists.Lists[_curListIdx];
      var fn = System.IO.Path.Combine(_mcMain.km.AppDataFolder, kl.Subfolder, kl.FileName + ".cus");

      // Answering No leaves the .cus file untouched, and the caller then reloads or closes,
      // discarding the edits.
      if (ValrovexUIHelper.Question("Save changes you made in the content of list " + _kLists.Lists[_curListIdx].FileName +" ?", MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        _changesWereDone = true;

        try
        {
          // Delete-then-append rewrites the whole file; an empty user list leaves no .cus file at
          // all. Errors are logged and shown, but the reload steps below still run.
          if (System.IO.File.Exists(fn))
            System.IO.File.Delete(fn);

          if (listBoxUser.Items.Count > 0)
            System.IO.File.AppendAllLines(fn, listBoxUser.Items.OfType<string>().ToArray());
        }
        catch (Exception ex)
        {
          log.Error("Save list " + fn + " : ", ex);
          ValrovexUIHelper.MsgBoxError(ex.Message);
        }

        // only the CaseExceptions.kacl can be reloaded immediately
        if (kl.FileName.Substring(0, 3).ToLower() == "txt")
        // altered data will only show the next time a card is scanned / browsed 
        {
          // Names starting with "txt" in any case lead to a service restart at close; the check
          // assumes names of at least three characters.
          _mustRestartService = true;
        }

        else if (kl.FileName.ToLower() == "caseexceptions.kacl")
        { // active it now
          // A separate manager on the dict folder reads the case-exceptions array and
          // reinitializes SmartCaser, then releases it.
          AutoCompleteManager scm = new AutoCompleteManager(System.IO.Path.Combine(_mcMain.km.AppDataFolder, "dict"));
          SmartCaser.SmartCaserInit(scm.GetArray(ResNames.A_CASEEXCEPTIONS));
          scm.Dismiss(ResNames.A_CASEEXCEPTIONS);
        }

        else if (kl.ListType == "kacl" || kl.ListType == "kacw")
        {
          // Dismisses the cached entry named after the file without extension. Names starting with
          // P or T also dismiss a spelling with the rest lowercased, e.g. "PHockey" and "Phockey".
          var acName = System.IO.Path.GetFileNameWithoutExtension(kl.FileName);
          _mcMain.AutoCompleteMan.Dismiss(acName);

          if ((acName[0] == 'P') || (acName[0] == 'T'))
          {
            acName = acName.Substring(0, 1) + acName.Substring(1).ToLowerInvariant();
            _mcMain.AutoCompleteMan.Dismiss(acName);
          }
        }
      }
    }

    /// <summary>
    /// ListType is ignored; every line, blank ones included, is added as it is.
    /// </summary>
    private void Show(string[] lines, ListBox lb, string ListType)
    {
      foreach (var line in lines)
        lb.Items.Add(line);
    }
    
    private void buttonRemove_Click(object sender, EventArgs e)
    {
      if (listBoxUser.SelectedItems.Count <= 0)
      {
        return;
      }
      
      if (ValrovexUIHelper.Question("Remove the " + listBoxUser.SelectedItems.Count.ToString() + " selected items for the content you added?", MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        _modif = true;
        // Goes backwards because each removal shrinks SelectedItems; a forward pass would skip
        // items.
        for (int ii = listBoxUser.SelectedItems.Count - 1; ii >= 0; ii -= 1)
        {
          listBoxUser.Items.Remove(listBoxUser.SelectedItems[ii]);
          labelCntUser.Text = listBoxUser.Items.Count.ToString() + " entries";
        }
      }
    }
    
    private void buttonAdd_Click(object sender, EventArgs e)
    {
      var kl = _kLists.Lists[_curListIdx];

      // Both columns go to the adder as sets so it can check new entries against them. On success,
      // the user column is replaced wholesale with its result.
      var ItemsAsHashKrz = new HashSet<string>(listBoxKrz.Items.OfType<string>().ToArray());
      var ItemsAsHashUser = new HashSet<string>(listBoxUser.Items.OfType<string>().ToArray());
      using (var ssf = new ListContentAdder(_mcMain, kl, ItemsAsHashKrz, ItemsAsHashUser))
      {
        ssf.ShowDialog();
        if (ssf.EntriesAdded)
        {
          _modif = true;
          listBoxUser.Items.Clear();
          listBoxUser.Items.AddRange(ssf.ModifiedUserData.ToArray());
          labelCntUser.Text = listBoxUser.Items.Count.ToString() + " entries";
        }
      }
    }

    private void EditLists_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Saves first so that an accepted save is counted before the notice is chosen.
      CheckSave();

      if (_changesWereDone)
      {
        ValrovexUIHelper.MsgBoxInfo(
         "Please note that changes will be applied to Kronoscan only the next time it is started. If you were scanning cards then it is a good idea to close Kronoscan and restart it."
        + "\n"
        + "\n"
        + "The same is true for Evvavia edition windows (single and group): changes will be applied only next time an edition window is opened."
        );
      }

      // Runs after the notice, only when a "txt" list was saved.
      if (_mustRestartService)
        SvcUtil.RestartService();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// listBoxUser is the only box with multi-selection, which the backwards removal loop relies
    /// on.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.listBoxLists = new System.Windows.Forms.ListBox();
      this.label1 = new System.Windows.Forms.Label();
      this.labelDescription = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.listBoxKrz = new System.Windows.Forms.ListBox();
      this.listBoxUser = new System.Windows.Forms.ListBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.buttonRemove = new Valrovex.PelritixUILib.kFaButton();
      this.buttonAdd = new Valrovex.PelritixUILib.kFaButton();
      this.labelCntKrz = new System.Windows.Forms.Label();
      this.labelCntUser = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // listBoxLists
      // 
      this.listBoxLists.FormattingEnabled = true;
      this.listBoxLists.Location = new System.Drawing.Point(5, 21);
      this.listBoxLists.Name = "listBoxLists";
      this.listBoxLists.Size = new System.Drawing.Size(191, 602);
      this.listBoxLists.TabIndex = 0;
      this.listBoxLists.SelectedIndexChanged += new System.EventHandler(this.listBoxLists_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
      this.label1.Location = new System.Drawing.Point(3, 3);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(115, 16);
      this.label1.TabIndex = 1;
      this.label1.Text = "Evvavia Lists";
      // 
      // labelDescription
      // 
      this.labelDescription.AutoSize = true;
      this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.labelDescription.Location = new System.Drawing.Point(208, 5);
      this.labelDescription.Name = "labelDescription";
      this.labelDescription.Size = new System.Drawing.Size(106, 16);
      this.labelDescription.TabIndex = 2;
      this.labelDescription.Text = "labelDescription";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
      this.label2.Location = new System.Drawing.Point(208, 30);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(211, 16);
      this.label2.TabIndex = 3;
      this.label2.Text = "Content provided by Valrovex";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
      this.label3.Location = new System.Drawing.Point(606, 30);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(176, 16);
      this.label3.TabIndex = 4;
      this.label3.Text = "Content provided by you";
      // 
      // listBoxKrz
      // 
      this.listBoxKrz.FormattingEnabled = true;
      this.listBoxKrz.Location = new System.Drawing.Point(211, 49);
      this.listBoxKrz.Name = "listBoxKrz";
      this.listBoxKrz.Size = new System.Drawing.Size(391, 576);
      this.listBoxKrz.TabIndex = 5;
      // 
      // listBoxUser
      // 
      this.listBoxUser.FormattingEnabled = true;
      this.listBoxUser.Location = new System.Drawing.Point(609, 49);
      this.listBoxUser.Name = "listBoxUser";
      this.listBoxUser.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.listBoxUser.Size = new System.Drawing.Size(391, 576);
      this.listBoxUser.TabIndex = 6;
      // 
      // buttonRemove
      // 
      this.buttonRemove.FaText = "\uF056";
      this.buttonRemove.Location = new System.Drawing.Point(962, 12);
      this.buttonRemove.Name = "buttonRemove";
      this.buttonRemove.Size = new System.Drawing.Size(38, 35);
      this.buttonRemove.TabIndex = 46;
      this.buttonRemove.Text = "Save and close";
      this.toolTip1.SetToolTip(this.buttonRemove, "Remove content");
      this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
      // 
      // buttonAdd
      // 
      this.buttonAdd.FaText = "\uF055";
      this.buttonAdd.Location = new System.Drawing.Point(918, 12);
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.Size = new System.Drawing.Size(38, 35);
      this.buttonAdd.TabIndex = 45;
      this.buttonAdd.Text = "Save and close";
      this.toolTip1.SetToolTip(this.buttonAdd, "Add content");
      this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
      // 
      // labelCntKrz
      // 
      this.labelCntKrz.AutoSize = true;
      this.labelCntKrz.Location = new System.Drawing.Point(213, 627);
      this.labelCntKrz.Name = "labelCntKrz";
      this.labelCntKrz.Size = new System.Drawing.Size(48, 13);
      this.labelCntKrz.TabIndex = 47;
      this.labelCntKrz.Text = "X entries";
      // 
      // labelCntUser
      // 
      this.labelCntUser.AutoSize = true;
      this.labelCntUser.Location = new System.Drawing.Point(611, 627);
      this.labelCntUser.Name = "labelCntUser";
      this.labelCntUser.Size = new System.Drawing.Size(48, 13);
      this.labelCntUser.TabIndex = 48;
      this.labelCntUser.Text = "X entries";
      // 
      // EditLists
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1008, 644);
      this.Controls.Add(this.labelCntUser);
      this.Controls.Add(this.labelCntKrz);
      this.Controls.Add(this.buttonRemove);
      this.Controls.Add(this.buttonAdd);
      this.Controls.Add(this.listBoxUser);
      this.Controls.Add(this.listBoxKrz);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.labelDescription);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.listBoxLists);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EditLists";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Lists";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditLists_FormClosing);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
