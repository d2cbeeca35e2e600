/*
 * Moves cards between installs through a folder of files. DoTransfer reads the unsold cards of the
 * chosen boxes and writes them to FolderOut: the cards, their scan groups, which images the server
 * already has, and the picture files. It can also queue ownership-transfer tasks and delete the
 * exported cards locally. DoImportCards reads those files back from FolderIn and inserts them into
 * the local databases. Both runners set Step, open the databases, then call their steps in a fixed
 * order, stopping at the first one that returns false. Every later step reads _BoxCards, which
 * ExportGetCardsList or ImportCardsData fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Valrovex.DB;
using Valrovex.FTS;
using Valrovex.PelritixLib;
using Newtonsoft.Json;
using System.Data.SqlServerCe;
using System.Data;
using Valrovex.CommLib;



namespace BrateFen.Transfer
{
    public class TransferController
    {
        /// <summary>
        /// Shared by all instances; ReportAction writes every progress line to it at Info level,
        /// and the runners log caught exceptions under the current Step.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Supplies the boxes, the input and output folders, the account and the delete and
        /// transfer switches read by the steps.
        /// </summary>
        TransferOptions _options;
        /// <summary>
        /// Optional progress target; while it is null, ReportAction only logs.
        /// </summary>
        BrateFenForm _form1;

        public bool Success;
        /// <summary>
        /// Name of the running step, reused as the first progress line of each step and as the
        /// label when an exception is logged.
        /// </summary>
        public string Step;

        /// <summary>
        /// Created in OpenDatabases; supplies the database file paths and, on import, the images
        /// folder.
        /// </summary>
        Valrovex.PelritixLib.ValrovexMain _km;
        DBManager _dbMan;
        CardSearch _cardSearchFreeText;
        Valrovex.CommLib.CommDBManager _commDBMan;
        Valrovex.DB.eBayDB _eBayDB;

        /// <summary>
        /// Key is a box id, value is that box's cards; export fills it from the Cards table and
        /// import from Cards.json, and every per-card step loops over it.
        /// </summary>
        Dictionary<string, List<Card>> _BoxCards;

        /// <summary>
        /// The parameterless UTF8Encoding writes no byte-order mark, so every JSON file starts
        /// directly with its text.
        /// </summary>
        UTF8Encoding _encoder = new UTF8Encoding();


        public TransferController(TransferOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// Call before a runner so progress shows in the form; without it the run still works and
        /// only logs.
        /// </summary>
        public void SetForm1(BrateFenForm f)
        {
            _form1 = f;
        }


        /// <summary>
        /// Each step returns false after reporting its own fatal message, and the sequence stops
        /// there. A thrown exception is caught below with Step still naming the step that failed.
        /// </summary>
        public void DoTransfer()
        {
            try
            {
                Step = "Open databases";
                // Must run first, because every later step uses the database managers it creates.
                if (!OpenDatabases())
                    return;
                   

                Step = "Get Cards List";
                // Fills _BoxCards, which each following export step reads.
                if (!ExportGetCardsList())
                        return;

                Step = "Serialize Cards To file";
                if (!ExportSerializeCards())
                        return;

                Step = "Get ScanGroups and serialize To file";
                if (!ExportGetAndSerializeGroups())
                    return;

                Step = "Get Images already on server and serialize to file";
                if (!ExportGetImagesOnServer())
                    return;



                // Only the step label changes here; ExportCopyCardPictures reads the same option
                // to choose between File.Move and File.Copy.
                if (_options.DeleteTransferredCards)
                    Step = "Move Card picture files";
                else
                    Step = "Copy Card picture files";
                if (!ExportCopyCardPictures())
                    return;



                //transfers to the portal account if required :
                if (_options.TransferToAccount)
                {
                    Step = "Add Transfer OwnerShip Commands for the server";
                    // Runs only when the options ask for it, after the pictures have been handled.
                    if (!ExportAddTransferOwnerShipCommands())
                        return;
                }

                //after transfer, if DELETE then :
                //delete listings in eBay database
                //and delete cards in Pelritix database
                if (_options.DeleteTransferredCards)
                {
                    Step = "Deleting From Database";
                    // Deletion comes last, so it only runs after the cards, groups, server-image
                    // list and pictures have all been exported without a step returning false.
                    if (!ExportDeleteFromDatabase())
                        return;
                }


            }
            catch (Exception ex)
            {
                log.Error(Step, ex);
                ReportAction("FATAL ERROR at step " + Step);
                ReportAction(ex.Message);                
            }

            try
            {
                // Each manager is closed only if it was created, so a failure part way through
                // OpenDatabases skips the ones that are still null.
                if (_eBayDB != null)
                    _eBayDB.CloseDatabase();
                if (_commDBMan != null)
                    _commDBMan.CloseDatabase();
                if (_cardSearchFreeText != null)
                    _cardSearchFreeText.CloseDatabase();
                if (_dbMan != null)
                    _dbMan.CloseDatabase();
            }
            catch (Exception ex)
            {
                log.Error("Cloing databases", ex);
            }
            
            
        }

        /// <summary>
        /// Always returns true; a failure to open shows up as an exception that the calling runner
        /// catches.
        /// </summary>
        bool OpenDatabases()
        {
            ReportAction(this.Step);

            _km = new Valrovex.PelritixLib.ValrovexMain("Pelritix", "BrateFen");

            // The free-text search and communication databases are opened before DBManager,
            // because _dbMan.OpenDatabase takes both of them as arguments.
            _cardSearchFreeText = new CardSearch(_km.FTSFile, BrateFenForm.DBPassword);
            _cardSearchFreeText.OpenDatabase();

            _commDBMan = new Valrovex.CommLib.CommDBManager(_km.CommFile, BrateFenForm.DBPassword);
            _commDBMan.OpenDatabase(false,_km);

            _dbMan = new DBManager(_km);
            _dbMan.OpenDatabase(_cardSearchFreeText, _commDBMan, false);

            _eBayDB = new Valrovex.DB.eBayDB(_km.EbayFile, BrateFenForm.DBPassword);
            _eBayDB.OpenDatabase(false,_km);

            ReportAction(this.Step+" DONE.");
            return true;
        }

        /// <summary>
        /// Runs one query per box and stores each result under the box id. Returns false only when
        /// the total over all boxes is zero, so one empty box among others is still accepted.
        /// </summary>
        bool ExportGetCardsList()
        {
            ReportAction(this.Step);

            int cnt = 0;
            _BoxCards = new Dictionary<string, List<Card>>();
            foreach (string BoxId in _options.BoxesToTransfer)
            {
                ReportAction(Step+" from box "+BoxId);
                List<Valrovex.PelritixLib.Card> lstsCard = new List<Card>(4096);

                // The pattern is the box id followed by a hyphen. For box "B12" it matches "B12-3"
                // but not "B120-1". Cards with status 'SLD' are left out.
                SqlCeCommand cmd = new SqlCeCommand(@"SELECT * FROM [Cards]  Where [SBLocation] LIKE @Box AND [Status] <> 'SLD';", _dbMan.SqlCnx);
                cmd.Parameters.AddWithValue("@Box", BoxId + "-%");
                _dbMan.kdbCards.GetCardsFromCommand(cmd, ref lstsCard);

                ReportAction("Got " + lstsCard.Count.ToString() + " cards from box " + BoxId);

                // Dictionary.Add throws if BoxesToTransfer lists the same box twice; DoTransfer
                // catches that as a fatal error at this step.
                _BoxCards.Add(BoxId, lstsCard); ;
                cnt += lstsCard.Count;
            }

            if (cnt > 0)
            {
                ReportAction(this.Step + " DONE.");
                return true;
            }

            ReportAction("FATAL: No cards found!");
            return false;

            


        }


        /// <summary>
        /// Writes the whole _BoxCards dictionary as one JSON text, which ImportCardsData reads back
        /// as a Dictionary keyed by box id.
        /// </summary>
        bool ExportSerializeCards()
        {
            ReportAction(this.Step);
            ReportAction("Please wait, this step is VERY long....");
     

            string fn = Path.Combine(_options.FolderOut, "Cards.json");
            // Deleting first matters because AppendAllText would otherwise add to the end of a
            // file left by an earlier run.
            if (File.Exists(fn))
                File.Delete(fn);

            File.AppendAllText(fn,Util.JSonOjbect(_BoxCards), _encoder);

            ReportAction(this.Step + " DONE.");
            return true;

        }


        /// <summary>
        /// Works in three passes over _BoxCards, each under its own lock. First it removes the
        /// cards and their group links from the card database. Then it deletes their ImageUploaded
        /// rows, and last their eBay Listings rows.
        /// </summary>
        bool ExportDeleteFromDatabase()
        {
            ReportAction(this.Step);

            // Collects each affected group once, so UpdateGroups gets a list without duplicates
            // even when many cards share a group.
            List<Guid> gidGrpChanged = new List<Guid>();
            int cnt = 0;

            lock (_dbMan.CardsDBLock)
            {

                using (SqlCeTransaction tx = _dbMan.GetTransaction())
                {

                    foreach (List<Card> cards in _BoxCards.Values)
                    {
                        cnt++;
                        ReportAction("...Box " + cnt.ToString());

                        foreach (Card card in cards)
                        {
                            // The group is looked up before RemoveCardFromGroup, while the card
                            // still belongs to it.
                            Guid gidGrp = _dbMan.kdbGroups.GetGroupGuidFromCardGuid(card.guidTxt);
                            if (!gidGrpChanged.Contains(gidGrp))
                                gidGrpChanged.Add(gidGrp);
                            _dbMan.kdbGroups.RemoveCardFromGroup(card.guidTxt);
                            // Only the card deletion is given the transaction; the group calls
                            // here take no transaction argument.
                            _dbMan.kdbCards.DeleteVendorCard(card.guidTxt, tx);

                        }

                    }
                    _dbMan.EndTransaction(tx);
                }



            }

            ReportAction("... updating groups");
            // Runs after the card lock is released and after the transaction has ended.
            _dbMan.kdbGroups.UpdateGroups(gidGrpChanged);

            ReportAction(this.Step + " images on serveur");
            lock (_commDBMan.CommDBLock)
            {


                // One parameter object is bound to the command once and only its Value changes per
                // card, so the same DELETE runs once for each card.
                SqlCeParameter ceGuid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);

                using (SqlCeCommand cmd = new SqlCeCommand("DELETE From ImageUploaded where Guid=@Guid", _commDBMan.SqlCnx))
                {
                    cmd.Parameters.Add(ceGuid);
                    cnt = 0;
                    foreach (List<Card> cards in _BoxCards.Values)
                    {
                        cnt++;
                        ReportAction("...Box " + cnt.ToString());

                        foreach (Card card in cards)
                        {
                            // The SQL tables are keyed by the Guid value (card.guid), while the
                            // group calls above take the text form (guidTxt).
                            ceGuid.Value = card.guid;
                            cmd.ExecuteNonQuery();



                        }

                    }
                }
            }

            ReportAction(this.Step + " listed on eBay");
            lock (_eBayDB.EbayDBLock)
            {
                // Same single-parameter pattern as the ImageUploaded pass, matching the Listings
                // rows on CardId.
                SqlCeParameter ceGuid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);
                using (SqlCeCommand cmd = new SqlCeCommand("DELETE From Listings where CardId=@Guid", _eBayDB.SqlCnx))
                {
                    cmd.Parameters.Add(ceGuid);
                    cnt = 0;
                    foreach (List<Card> cards in _BoxCards.Values)
                    {
                        cnt++;
                        ReportAction("...Box " + cnt.ToString());

                        foreach (Card card in cards)
                        {
                            ceGuid.Value = card.guid;
                            cmd.ExecuteNonQuery();



                        }

                    }
                }
            }



            ReportAction(this.Step + " DONE.");

            return true;
        }

        /// <summary>
        /// Adds one CommTask per card through SpecialTaskAdd, with Genre "TO", resID set to the
        /// card guid and Details set to the destination account as a string. All tasks are added
        /// while holding CommDBLock.
        /// </summary>
        bool ExportAddTransferOwnerShipCommands()
        {
            ReportAction(this.Step);

            lock (_commDBMan.CommDBLock)
            {
                int cnt = 0;
                foreach (List<Card> cards in _BoxCards.Values)
                {
                    cnt++;
                    ReportAction("...Box " + cnt.ToString());

                    foreach (Card card in cards)
                    {
                       CommTask t = new CommTask();
                        t.resID = card.guid;
                        t.Genre = "TO";
                        t.Details = _options.DestinationAccount.ToString();
                        _commDBMan.SpecialTaskAdd(t, null);
                       
                       

                    }

                }

            }

            ReportAction(this.Step + " DONE.");

            return true;
        }

        /// <summary>
        /// Images go under FolderOut\Images\&lt;SubFolder&gt;. A problem with the Images folder or
        /// a card's subfolder stops the step with false. A missing picture only adds a warning, and
        /// a failed copy or move only adds an error, then the loop goes on to the next image.
        /// </summary>
        bool ExportCopyCardPictures()
        {
            ReportAction(this.Step);

            string fldImages = Path.Combine(_options.FolderOut,"Images");
            try
            {
                // CreateDirectory does nothing when the folder already exists, so rerunning into
                // the same output folder is accepted here.
                Directory.CreateDirectory(fldImages);
            }
            catch (Exception ex)
            {
                ReportAction("FATAL Error creating images folder " + ex.Message);
                return false;
            }

            if (!Directory.Exists(fldImages))
            {
                ReportAction("FATAL " + fldImages + " not available");
                return false;
            }

            // Remembers subfolders already created, so CreateDirectory runs once per distinct
            // SubFolder rather than once per card.
            Dictionary<string, bool> Folders = new Dictionary<string, bool>();

            int cnt = 0;
            foreach (List<Card> cards in _BoxCards.Values)
            {
                cnt++;
                ReportAction("...Box " + cnt.ToString());

                foreach (Card card in cards)
                {
                    // Declared outside the try so the recto and verso blocks below can use the
                    // card's target folder.
                    string f = "";
                    try
                    {
                        f = Path.Combine(fldImages, card.SubFolder);
                        if (!Folders.ContainsKey(card.SubFolder))
                        {
                            Directory.CreateDirectory(f);
                            Folders.Add(card.SubFolder, true);
                        }                            
                    }
                    catch (Exception ex)
                    {

                        log.Error("Folder", ex);
                        ReportAction("FATAL Error Folder of card " + card.guid.ToString() + ": " + ex.Message);
                        return false;
                    }
                    

                    try
                    {
                        
                        // The file keeps its original name in the target folder. File.Copy does
                        // not overwrite, so an existing target throws and is reported through the
                        // catch below.
                        if (File.Exists(card.recto.fileName))
                            {
                            string ft = Path.Combine(f, Path.GetFileName(card.recto.fileName));
                            // When the cards are being deleted, the pictures are moved so they
                            // leave the local store along with the database rows.
                            if (_options.DeleteTransferredCards)
                                File.Move(card.recto.fileName, ft);
                            else 
                                File.Copy(card.recto.fileName, ft);
                        }
                        else
                        {
                            ReportAction("WARNING Recto image of card " + card.guid.ToString() + ": NOT FOUND");
                        };


                    }
                    catch (Exception ex)
                    {
                        log.Error("Recto", ex);
                        ReportAction("Error Recto image of card " + card.guid.ToString() + ": " + ex.Message);

                    }

                    try
                    {

                        // Same rules as recto: move or copy into the card's subfolder, warn when
                        // the source is missing, report and continue on error.
                        if (File.Exists(card.verso.fileName))
                        {
                            if (_options.DeleteTransferredCards)
                                File.Move(card.verso.fileName, Path.Combine(f, Path.GetFileName(card.verso.fileName)));
                            else
                                File.Copy(card.verso.fileName, Path.Combine(f, Path.GetFileName(card.verso.fileName)));
                        }
                        else
                        {
                            ReportAction("WARNING Verso image of card " + card.guid.ToString() + ": NOT FOUND");
                        };


                    }
                    catch (Exception ex)
                    {
                        log.Error("Verso", ex);
                        ReportAction("Error Verso image of card " + card.guid.ToString() + ": " + ex.Message);

                    }

                }

            }

            ReportAction(this.Step + " DONE.");
            return true;

        }


        /// <summary>
        /// For each exported card, checks whether an ImageUploaded row exists for its guid and
        /// records the guid when it does. For example, three cards of which two have rows produce a
        /// list of two guids. That list is written to ImagesOnServer.json for
        /// ImportImagesAlreadyOnServer.
        /// </summary>
        bool ExportGetImagesOnServer()
        {
            ReportAction(this.Step);
            List<Guid> gids = new List<Guid>();

            SqlCeParameter ceGuid = new SqlCeParameter("@Guid", SqlDbType.UniqueIdentifier);

            lock (_commDBMan.CommDBLock)
            {
                try 
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("SELECT * From ImageUploaded where Guid=@Guid", _commDBMan.SqlCnx))
                    {
                        cmd.Parameters.Add(ceGuid);

                        int cnt = 0;
                        foreach (List<Card> cards in _BoxCards.Values)
                        {
                            cnt++;
                            ReportAction("...Box " + cnt.ToString());

                            foreach (Card card in cards)
                            {
                                ceGuid.Value = card.guid;

                                // Only whether a first row exists matters; the columns are never
                                // read, and the reader is disposed before the next card reuses the
                                // command.
                                using (SqlCeDataReader rdr = cmd.ExecuteReader())
                                {
                                    if (rdr.Read())
                                    {
                                        gids.Add(card.guid);
                                    }
                                }

                            }

                        }

                    }


                }
                catch (SqlCeException ce)
                {

                    log.Error("GetImagesOnServer",ce);
                    ReportAction("FATAL: " + ce.Message);
                    return false;

                }
                            
            }

            try
            {
                string fn = Path.Combine(_options.FolderOut, "ImagesOnServer.json");
                if (File.Exists(fn))
                    File.Delete(fn);
                File.AppendAllText(fn, Util.JSonOjbect(gids), _encoder);
            }
            catch (Exception ex)
            {

                log.Error("GetImagesOnServer", ex);
                ReportAction("FATAL: " + ex.Message);
                return false;
            }

            ReportAction(this.Step + " DONE.");

            return true;

        }



        /// <summary>
        /// Builds two things for the exported cards: the distinct list of their scan groups, and a
        /// map from each card guid to its group guid. It writes Groups.json from the first and
        /// CardsGroups.json from the second.
        /// </summary>
        bool ExportGetAndSerializeGroups()
        {
            ReportAction(this.Step);

            List<Guid> gids = new List<Guid>();
            Dictionary<Guid, Guid> CardsGrps = new Dictionary<Guid, Guid>();

            int cnt = 0;
            lock (_dbMan.CardsDBLock)
            {
                foreach (List<Card> cards in _BoxCards.Values)
                {
                    cnt++;
                    ReportAction("...Box " + cnt.ToString());

                    foreach (Card card in cards)
                    {
                        Guid gGrp = _dbMan.kdbGroups.GetGroupGuidFromCardGuid(card.guidTxt);
                        if (!gids.Contains(gGrp))
                            gids.Add(gGrp);
                        // Add throws if a card guid appears twice across _BoxCards, which ends the
                        // run through DoTransfer's catch.
                        CardsGrps.Add(card.guid, gGrp);


                    }

                }
            }

            ReportAction("...Getting groups data");
            List<GroupOfCards> groupsOfCards = new List<GroupOfCards>();
            foreach (Guid guid in gids)
            {
                // Runs outside CardsDBLock. A group that ReadGroup cannot find is left out of
                // Groups.json, while the card-to-group map still refers to it.
                GroupOfCards g = _dbMan.kdbGroups.ReadGroup(guid.ToString());
                if (g!=null)
                    groupsOfCards.Add(g);
            }


            try
            {
                
                string fn1 = Path.Combine(_options.FolderOut, "Groups.json");
                if (File.Exists(fn1))
                    File.Delete(fn1);
                
                File.AppendAllText(fn1, Util.JSonOjbect(groupsOfCards), _encoder);

                string fn2 = Path.Combine(_options.FolderOut, "CardsGroups.json");
                if (File.Exists(fn2))
                    File.Delete(fn2);

                File.AppendAllText(fn2, Util.JSonOjbect(CardsGrps), _encoder);


            }
            catch (Exception ex)
            {

                log.Error("GetAndSerializeGroups", ex);
                ReportAction("FATAL: " + ex.Message);
                return false;
            }


            ReportAction(this.Step + " DONE.");
            return true;

        }

        /// <summary>
        /// Order matters here. ImportCardsData fills _BoxCards, which ImportCopyCardsPictures
        /// needs, and the group links and groups are inserted before the cards. A missing input
        /// file makes ReadAllText throw, and the catch below reports the current step.
        /// </summary>
        public void DoImportCards()
        {
            try
            {
                Step = "Open databases";
                if (!OpenDatabases())
                    return;

                Step = "Set images already on serveur";
                if (!ImportImagesAlreadyOnServer())
                    return;

                Step = "Import Scan Groups";
                if (!ImportScanGroups())
                    return;

                Step = "Import Cards Data";
                if (!ImportCardsData())
                    return;

                Step = "Copy cards pictures";
                if (!ImportCopyCardsPictures())
                    return;


            }
            catch (Exception ex)
            {
                log.Error(Step, ex);
                ReportAction("FATAL ERROR at step " + Step);
                ReportAction(ex.Message);
            }

            try
            {
                if (_eBayDB != null)
                    _eBayDB.CloseDatabase();
                if (_commDBMan != null)
                    _commDBMan.CloseDatabase();
                if (_cardSearchFreeText != null)
                    _cardSearchFreeText.CloseDatabase();
                if (_dbMan != null)
                    _dbMan.CloseDatabase();
            }
            catch (Exception ex)
            {
                log.Error("Cloing databases", ex);
            }
        }

        /// <summary>
        /// Copies each card's pictures from FolderIn\Images\&lt;SubFolder&gt; into the same
        /// SubFolder under the local images folder. Subfolders are created as needed, but the
        /// images folder itself must already exist. Files are always copied, never moved, so the
        /// input folder stays intact.
        /// </summary>
        bool ImportCopyCardsPictures()
        {
            ReportAction(this.Step);

            string fldMain = _km.ImagesFolder ;

            string archiveToFolder = Path.Combine(_options.FolderIn, "Images");

            if (!Directory.Exists(fldMain))
            {
                ReportAction("FATAL " + fldMain + " not available");
                return false;
            }


            
            Dictionary<string, bool> Folders = new Dictionary<string, bool>();

            int cnt = 0;
            foreach (List<Card> cards in _BoxCards.Values)
            {
                cnt++;
                ReportAction("...Box " + cnt.ToString());

                foreach (Card card in cards)
                {
                    string f = "";
                    try
                    {
                        f = Path.Combine(fldMain, card.SubFolder);
                        if (!Folders.ContainsKey(card.SubFolder))
                        {
                            Directory.CreateDirectory(f);
                            Folders.Add(card.SubFolder, true);
                        }
                    }
                    catch (Exception ex)
                    {

                        log.Error("Folder", ex);
                        ReportAction("FATAL Error Folder of card " + card.guid.ToString() + ": " + ex.Message);
                        return false;
                    }
                    try
                    {
                        // Import expects the name <guid>r.jpg. For a card with SubFolder "S1",
                        // FolderIn\Images\S1\<guid>r.jpg is copied to
                        // <ImagesFolder>\S1\<guid>r.jpg.
                        string imgName = Path.Combine(archiveToFolder, card.SubFolder, card.guid.ToString()+"r.jpg");

                        if (File.Exists(imgName))
                        {
                            string ft = Path.Combine(f, card.guid.ToString() + "r.jpg");

                            // No overwrite: if the target already exists, Copy throws and the
                            // error is reported without stopping the loop.
                            File.Copy(imgName, ft);

                        }
                        else
                        {
                            ReportAction("WARNING Recto image of card " + card.guid.ToString() + ": NOT FOUND");
                        };


                    }
                    catch (Exception ex)
                    {
                        log.Error("Recto", ex);
                        ReportAction("Error Recto image of card " + card.guid.ToString() + ": " + ex.Message);

                    }
                    try
                    {
                        // The verso picture follows the same pattern with the suffix "v.jpg".
                        string imgNameV = Path.Combine(archiveToFolder, card.SubFolder, card.guid.ToString() + "v.jpg");

                        if (File.Exists(imgNameV))
                        {
                            
                            File.Copy(imgNameV, Path.Combine(f, card.guid.ToString() + "v.jpg"));

                        }
                        else
                        {
                            ReportAction("WARNING Verso image of card " + card.guid.ToString() + ": NOT FOUND");
                        };


                    }
                    catch (Exception ex)
                    {
                        log.Error("Verso", ex);
                        ReportAction("Error Verso image of card " + card.guid.ToString() + ": " + ex.Message);

                    }

                }

            }

            ReportAction(this.Step + " DONE.");
            return true;




        }

        /// <summary>
        /// Replaces _BoxCards with the contents of Cards.json, then inserts every card with its own
        /// SubFolder. The inserts run one at a time in file order.
        /// </summary>
        bool ImportCardsData()
        {
            ReportAction(this.Step);

            object fromFile = Util.JSonDeserializeObject(File.ReadAllText(Path.Combine(_options.FolderIn, "Cards.json")));
            // The deserialized object is used through dynamic so its ToObject method is bound at
            // run time, producing the typed dictionary written by ExportSerializeCards.
            _BoxCards = (Dictionary<string, List<Card>>)((dynamic)fromFile).ToObject(typeof(Dictionary<string, List<Card>>));

            foreach (var kvp in _BoxCards)
            {

                ReportAction("...Box " + kvp.Key);
                foreach (Card card in kvp.Value)
                {
                    _dbMan.kdbCards.InsertCard(card, card.SubFolder, null);
                }

            }
            
            ReportAction(this.Step + " DONE.");
            return true;
        }

        /// <summary>
        /// First inserts every card-to-group link from CardsGroups.json. Then it inserts each group
        /// from Groups.json that is not already in the local database, so groups that already exist
        /// are left as they are.
        /// </summary>
        bool ImportScanGroups()
        {
            
            ReportAction(this.Step+ " cards");
            object fromFile1 = Util.JSonDeserializeObject(File.ReadAllText(Path.Combine(_options.FolderIn, "CardsGroups.json")));
            Dictionary<Guid, Guid>  dicCardsGrps = (Dictionary<Guid, Guid>) ((dynamic)fromFile1).ToObject(typeof(Dictionary<Guid, Guid>));
            // One Card instance is reused for every link, with only guid and groupGuid set before
            // each InsertGroupCard call.
            Card crd = new Card();
            foreach (var kvp in dicCardsGrps)
            {
                crd.guid = kvp.Key;
                crd.groupGuid = kvp.Value;
                _dbMan.kdbGroupsCards.InsertGroupCard(crd);

            }

            ReportAction(this.Step);
            object fromFile2 = Util.JSonDeserializeObject(File.ReadAllText(Path.Combine(_options.FolderIn, "Groups.json")));
            List<GroupOfCards>  lstGroups = (List<GroupOfCards>)((dynamic)fromFile2).ToObject(typeof(List<GroupOfCards>));
            foreach (GroupOfCards group in lstGroups)
            {
                var existingGroup = _dbMan.kdbGroups.ReadGroup(group.guid.ToString());
                if (existingGroup == null)
                {
                    //We don't change the date, it's already in virtual order (year-month/day)
                    DateTime gcDate = new DateTime(group.year, group.month,group.day);
                    _dbMan.kdbGroups.InsertGroup(group, null,gcDate);
                    // User notes are saved only for newly inserted groups, and only when they are
                    // not empty.
                    if (!string.IsNullOrEmpty(group.UserNotes))
                        _dbMan.kdbGroups.SaveUserNotes(group.guid.ToString(), group.UserNotes);
                }

                
            }

            ReportAction(this.Step + " DONE.");
            return true;


        }

        /// <summary>
        /// Passes each guid from ImagesOnServer.json to KToolsImageUploaded, reproducing on this
        /// side the ImageUploaded rows that ExportGetImagesOnServer found.
        /// </summary>
        bool ImportImagesAlreadyOnServer()
        {
            ReportAction(this.Step);

            object fromFile = Util.JSonDeserializeObject(File.ReadAllText(Path.Combine(_options.FolderIn, "ImagesOnServer.json")));
            List<Guid> lstGuids = (List<Guid>)((dynamic)fromFile).ToObject(typeof(List<Guid>));

            foreach (Guid guid in lstGuids)
            {
                _commDBMan.KToolsImageUploaded(guid);
            }



                ReportAction(this.Step + " DONE.");
            return true;

        }


        /// <summary>
        /// Every progress line goes to the log, and also to the form when SetForm1 has supplied
        /// one.
        /// </summary>
        void ReportAction(string desc)
        {
            log.Info(desc);
            if (_form1 != null)
                _form1.ReportAction(desc);
        }
    }
}
