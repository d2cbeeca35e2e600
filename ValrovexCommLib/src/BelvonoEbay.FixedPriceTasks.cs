/*
 * Lists, revises, relists, ends and verifies fixed-price items held as eBayCard objects, through
 * the eBay Sell Feed REST task endpoints and the eBay Trading SDK. For bulk work, LMSItem_New
 * creates a feed task, uploads the request as a zipped XML file, polls the task status, and then
 * matches each item response to a card by correlation id, returning one validation record per
 * item. The single-item methods call the SDK, let _ResMan record success or the exception, and
 * then read _ResMan.Success to decide how the card's fees, times, item id and status string
 * change. The feed calls read the bearer token from apiContext each time a request is built, so a
 * refresh through ApiCredentialValidation applies to the next request.
 */
using eBay.Service.Call;
using eBay.Service.Core.Sdk;
using eBay.Service.Core.Soap;
using eBay.Service.Util;
using HtmlAgilityPack;
using Valrovex.DB;
using Valrovex.PelritixLib;
using log4net;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serialization.Xml;
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mime;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using System.Xml.Serialization;

namespace Valrovex.CommLib
{
    public partial class BelvonoEbay
    {
        /// <summary>
        /// Builds the URL by appending the task id to the feed task URL. The marketplace header
        /// comes from _eBayKmc's current site code, not from the siteCode that LMSItem_New
        /// receives. The body is parsed as JSON and then converted to TaskStatusResponse, whose
        /// Status LMSItem_New compares with "COMPLETED".
        /// </summary>
        public eBay.Models.LMSFeedXMLs.TaskStatusResponse GetTaskStatus(string taskId)
        {
            var marketPlaceId = eBayKmc.GetMarketplaceIdValueBySiteCode(_eBayKmc.GetSiteCode);
            var client = new RestClient($"{KeBayConsts.SellFeedTaskUrl}/{taskId}");
            // A timeout of -1 removes the client-side limit, so a stalled endpoint blocks the
            // caller until the connection itself gives up.
            client.Timeout = -1;
            var request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", "Bearer " + apiContext.ApiCredential.eBayToken);
            request.AddHeader("X-EBAY-C-MARKETPLACE-ID", marketPlaceId);
            request.AddHeader("Accept", "application/json");
            var responseStr = WebConnection.JSonDeserializeObject(client.Execute(request).Content);
            return responseStr.ToObject<eBay.Models.LMSFeedXMLs.TaskStatusResponse>();

        }

        /// <summary>
        /// Only refreshes the access token. The feed requests read
        /// apiContext.ApiCredential.eBayToken when they are built, so this must run before them
        /// once the token has expired.
        /// </summary>
        private void ApiCredentialValidation()
        {
            RefreshAccessToken();

        }

        /// <summary>
        /// The new task's id is not in the response body but in the Location header, and its last
        /// path segment is returned. For example, a Location ending in "/task/ABC-1" gives "ABC-1".
        /// </summary>
        internal string CreatLMSeBayTask(string feedType, string marketPlaceId)
        {
            var schemaVersion = "1149";
            var client = new RestClient(KeBayConsts.SellFeedTaskUrl);
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Bearer " + apiContext.ApiCredential.eBayToken);
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("X-EBAY-C-MARKETPLACE-ID", marketPlaceId);
            // Builds a body of the form {"schemaVersion": "1149", "feedType": "<feedType>"} by
            // concatenation, with extra whitespace and line breaks between the fields.
            var jsonString = @"{
                        " + $"\n  \"schemaVersion\": \"{schemaVersion}\"" + @",
                        " + $"\n  \"feedType\": \"{feedType}\""+@"
                        " + "\n}";
            request.AddParameter("application/json", jsonString, ParameterType.RequestBody);
            var header = client.Execute(request).Headers;

            // If the response has no Location header, Find returns null and reading Value throws.
            // LMSItem_New catches that, and no task id is returned.
            var loc = header.ToList().Find(x => x.Name == "Location").Value;
            return loc.ToString().Split('/').Last();
        }

        /// <summary>
        /// Sends the item batch to an existing task as a multipart upload. The batch is serialized
        /// to XML, encoded as UTF-8 and zipped as requestFile.xml inside requestFile.zip. The
        /// method returns true only for HTTP 200, so any other status, including other 2xx codes,
        /// counts as failure.
        /// </summary>
        public bool SendTaskBody(string taskId, eBay.Models.LMSFeedXMLs.BulkDataExchangeRequestsType AFPItem)
        {
            var marketPlaceId = eBayKmc.GetMarketplaceIdValueBySiteCode(_eBayKmc.GetSiteCode);
            var client = new RestClient($"{KeBayConsts.SellFeedTaskUrl}/{taskId}/upload_file");
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Bearer " + apiContext.ApiCredential.eBayToken);
            request.AddHeader("X-EBAY-C-MARKETPLACE-ID", marketPlaceId);
            request.AddHeader("Accept", "application/json");
            request.AddHeader("Content-Type", "multipart/form-data");
            request.AddParameter("fileName", "valrovexResponse.xml");
            XmlDocument xmlDoc = SerializeToXmlDocument(AFPItem);
            byte[] xmlFileContent = ConvertXmlToByteArray(xmlDoc, Encoding.UTF8);


            // The debug copy is written only when the ini value WriteEbayXML is 1; the default of
            // 0 applies when the key is missing.
            if (_km.Ini.ReadInt(ResNames.I_SETUP, "WriteEbayXML", 0) == 1)
            {
                #region For DEBUG ONLY CREATE xml FILE IN LOGS FOLDER
                // Any failure here is logged and swallowed, so the debug copy can never stop the
                // upload.
                try
                {
                    XmlDocument tmpDoc = new XmlDocument();
                    // The file is saved from a separate document parsed from the same markup, so
                    // the document being uploaded is not touched.
                    tmpDoc.LoadXml(xmlDoc.InnerXml);

                    // The name has one-second resolution, so two uploads within the same second
                    // write to the same path and the later file replaces the earlier one.
                    string fileName = DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + "_xmlFile.xml";
                    string directoryPath = Path.Combine(Environment.GetEnvironmentVariable("ProgramData"), "Valrovex", "Logs");
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                    string filePath = Path.Combine(directoryPath, fileName);
                    tmpDoc.Save(filePath);
                }
                catch (System.Exception ex)
                {
                    log.Error("Exception:: Can't write eBay DEBUG XML files to Logs folder!");
                    log.Error(ex.Message);
                }
                #endregion
            }


            using (var zipStream = new MemoryStream())
            {
                // leaveOpen is true so that zipStream stays usable once the archive is disposed.
                // Disposing the archive writes the zip's central directory, so the bytes are read
                // only after this using block ends.
                using (var zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
                {
                    var entry = zipArchive.CreateEntry("requestFile.xml", CompressionLevel.Fastest);
                    using (var entryStream = entry.Open())
                    {
                        entryStream.Write(xmlFileContent, 0, xmlFileContent.Length);
                    }
                }

                zipStream.Position = 0;
                // ToArray returns the whole written buffer, which at this point is a complete zip
                // file.
                var bbb = zipStream.ToArray();
                request.AddFile("file", bbb, "requestFile.zip", "application/zip");
            }

            request.AddParameter("type", "form-data");

            IRestResponse response = client.Execute(request);
            // The response body is only printed to the console; the result depends on the status
            // code alone.
            Console.WriteLine(response.Content);
            return response.StatusCode == HttpStatusCode.OK;

        }


        /// <summary>
        /// Revises a listing under the card's existing item id and uuid; RelistFixedItem, by
        /// contrast, creates a new uuid. The "N" format gives 32 hex digits with no hyphens. On
        /// failure the card's status and other fields are left as they were, and the item specifics
        /// are logged as JSON. In both cases _ResMan's error text is added to the card's details.
        /// </summary>
        internal bool ReviseFixedItem(eBayCard ebc, ItemType item)
        {
            bool retVal = false;
            string lastCall = "ReviseItem";

            item.ItemID = ebc._eB_Id;
            item.UUID = ebc._eB_uuid.ToString("N");

            ReviseFixedPriceItemCall api = new ReviseFixedPriceItemCall(apiContext);
            try
            {
                api.Site = item.Site;
                api.ReviseFixedPriceItem(item, null);

                _ResMan.HandleSuccess(lastCall);

            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(lastCall, ex, api);
                log.Info($"Exception::ReviseFixedItem {JsonConvert.SerializeObject(item.ItemSpecifics)}");
                log.Info(ex.Message);
            }

            // The outcome is read from _ResMan.Success rather than from a local flag, so
            // HandleSuccess or HandleEbayException must have set it for this call.
            if (_ResMan.Success)
            {

                // Only fees named ListingFee are kept. If several match, the last one wins; if
                // none match, _eB_Fees keeps its old value.
                foreach (FeeType ft in api.FeeList)
                {
                    if (ft.Name == "ListingFee")
                        ebc._eB_Fees = ft.Fee.Value;
                }
                ebc._eB_Start = api.StartTime;
                ebc._eB_End = api.EndTime;
                ebc.status = "FIXED";
                retVal = true;
            }
            else
            {
                log.Info($"NotSuccess::ReviseFixedItem {JsonConvert.SerializeObject(item.ItemSpecifics)}");
            }
            _ResMan.AddErrorMsgToDetails(ebc);

            return retVal;
        }


        /// <summary>
        /// Copies, by reflection, each writable property of BulkDataExchangeItemResponse that has a
        /// property of the same name on the item's runtime type. Properties with no match keep
        /// their defaults. Matching names with incompatible types make SetValue throw, and a null
        /// item throws at GetType. Values are assigned as they are, so reference-type members are
        /// shared rather than cloned.
        /// </summary>
        public BulkDataExchangeItemResponse ConvertToBulkDataExchangeItemResponse(object item)
        {
            BulkDataExchangeItemResponse converted = new BulkDataExchangeItemResponse();
            Type type = item.GetType();

            foreach (var property in typeof(BulkDataExchangeItemResponse).GetProperties())
            {
                PropertyInfo targetProperty = type.GetProperty(property.Name);
                if (targetProperty != null && property.CanWrite)
                {
                    property.SetValue(converted, targetProperty.GetValue(item));
                }
            }

            return converted;
        }

        /// <summary>
        /// Runs one bulk feed operation for a batch of cards and returns one validation record per
        /// item in the result file. With an empty taskId it creates a task and uploads AFPItem;
        /// with a taskId it skips straight to polling, which lets a caller resume a task returned
        /// earlier as Waithing. Cards are updated in place: id, fees, times and the status argument
        /// on success, or "ERROR" on failure.
        /// </summary>
        internal List<eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation> LMSItem_New(eBayCard[] ebcs, eBay.Models.LMSFeedXMLs.BulkDataExchangeRequestsType AFPItem, string taskId, int siteCode, EbcOperationType operation,string feedType, string status)
        {

            var trueResult = new List<eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation>();
            var sucessOnCreateTask = false;
            // i counts status polls, and errorFounded makes the response file go to FTP once the
            // items have been processed.
            var i = 0;
            var errorFounded = false;
            log.Info(String.Concat(operation, " started"));
            try
            {
                if (string.IsNullOrEmpty(taskId))
                {
                    Serialize(AFPItem);
                    // Only task creation uses the siteCode argument. The upload and the status
                    // polls take their marketplace from _eBayKmc.GetSiteCode.
                    var marketPlaceId = eBayKmc.GetMarketplaceIdValueBySiteCode(siteCode);
                    taskId = CreatLMSeBayTask(feedType, marketPlaceId);
                    sucessOnCreateTask = SendTaskBody(taskId, AFPItem);
                }
                else
                {
                    sucessOnCreateTask = true;
                }


                if (sucessOnCreateTask)
                {
                    eBay.Models.LMSFeedXMLs.TaskStatusResponse taskStatusResponse = null;
                    // Each pass polls the status and then waits 5 seconds, even when the status is
                    // already COMPLETED. The loop stops on COMPLETED, on a null response, or after
                    // the sixth poll. For example, completion on the third poll means 3 calls and
                    // 15 seconds of waiting; no completion means 6 calls and 30 seconds.
                    do
                    {
                        taskStatusResponse = GetTaskStatus(taskId);
                        i++;
                        Task.Delay(5000).Wait();
                    } while (taskStatusResponse != null && (taskStatusResponse.Status != "COMPLETED" && i < 6));
                    // Any status other than COMPLETED after the loop leads to the Waithing record
                    // below, which carries taskId so the caller can poll again later.
                    if (taskStatusResponse.Status == "COMPLETED")
                    {
                        log.Info($"eBay {operation}: return the status: COMPLETED");
                        var response = GetFileResponse(taskId);
                        // A completed task with no items returns an empty list.
                        if (response.Items != null && response.Items.Any())
                        {
                            foreach (var item in response.Items)
                            {
                                var bulkDataItem = ConvertToBulkDataExchangeItemResponse(item);
                                var bulkDataItemValidation = new eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation();
                                log.Info($"bulkDataItem.Ack:: {bulkDataItem.Ack}");
                                
                                // Failure and PartialFailure both set errorFounded, even when no
                                // entry has Error severity, so the response file is still sent to
                                // FTP.
                                if (bulkDataItem.Ack == eBay.Models.LMSFeedXMLs.AckCodeType.Failure || bulkDataItem.Ack == eBay.Models.LMSFeedXMLs.AckCodeType.PartialFailure)
                                {
                                    errorFounded = true;
                                    if (bulkDataItem.Errors != null)
                                    {
                                        if (bulkDataItem.Errors.Where(p => p.SeverityCode == eBay.Models.LMSFeedXMLs.SeverityCodeType.Error).Any())
                                        {
                                            // The log joins the messages of all severities with ".
                                            // ", while ErrorMessage joins only Error-severity
                                            // messages with "; ".
                                            log.Info($"Errors:: {string.Join(". ", bulkDataItem.Errors.Select(p => p.LongMessage).ToArray())}");
                                            bulkDataItemValidation.ErrorMessage = string.Join("; ", bulkDataItem.Errors.Where(p => p.SeverityCode == eBay.Models.LMSFeedXMLs.SeverityCodeType.Error).Select(p => p.LongMessage).ToArray());

                                            // Matching is an ordinal string comparison against
                                            // Guid.ToString(), which gives the lowercase
                                            // hyphenated form, so CorrelationID must arrive in
                                            // exactly that format. When nothing matches, the
                                            // record has no CardGuid and keeps its default
                                            // response type.
                                            eBayCard ebc = ebcs.Where(p => p.CardGuid.ToString() == bulkDataItem.CorrelationID).FirstOrDefault();
                                            if (ebc != null)
                                            {
                                                bulkDataItemValidation.CardGuid = ebc.CardGuid;
                                                bulkDataItemValidation.UUID = ebc._eB_uuid;
                                                ebc.status = "ERROR";
                                                bulkDataItemValidation.BulkDataExchangeResponseTypeValue =  eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Error;
                                            }

                                            // The first Error-severity entry drives the special
                                            // handling below. It is never null, because the Any
                                            // check above guarantees at least one such entry.
                                            var error = (from er in bulkDataItem.Errors where er.SeverityCode == eBay.Models.LMSFeedXMLs.SeverityCodeType.Error select er).FirstOrDefault();

                                            // This single error code is mapped to an
                                            // eBaySpecialError through _ResMan.GeEbayException;
                                            // other codes leave Error unset unless an item id is
                                            // found below.
                                            if (error.ErrorCode == "21916271")
                                            {
                                                bulkDataItemValidation.Error = _ResMan.GeEbayException(error);
                                            }

                                            if (error.ErrorParameters != null)
                                            {
                                                if (error.ErrorParameters[0] != null)
                                                {
                                                    // If an item id is extracted from the long message
                                                    // and a card matched, the card's _eB_Id is replaced
                                                    // with it and the special error is recorded.
                                                    string itemID = Util.ExtractBetween(error.LongMessage, "item ID=", ".");
                                                    if (!string.IsNullOrEmpty(itemID))
                                                    {
                                                        if (ebc != null)
                                                        {
                                                            ebc._eB_Id = itemID;
                                                            bulkDataItemValidation.Error = _ResMan.GeEbayException(error);
                                                        }
                                                    }
                                                    // Runs whenever the first error parameter is
                                                    // present, whether or not an item id was found.
                                                    _ResMan.HandleEbayException_New(error);
                                                }
                                            }
                                        }
                                    }
                                    
                                }
                                else if (bulkDataItem.Ack == eBay.Models.LMSFeedXMLs.AckCodeType.CustomCode)
                                {
                                }
                                else if (bulkDataItem.Ack == eBay.Models.LMSFeedXMLs.AckCodeType.Success || bulkDataItem.Ack == eBay.Models.LMSFeedXMLs.AckCodeType.Warning)
                                {

                                    // Matched with the same CorrelationID-to-CardGuid comparison
                                    // as the failure branch.
                                    eBayCard ebc = ebcs.Where(p => p.CardGuid.ToString() == bulkDataItem.CorrelationID).FirstOrDefault();
                                    if (ebc != null)
                                    {
                                        // End operations keep the existing item id and fees; only
                                        // the times and the status change.
                                        if (operation != EbcOperationType.EndAuction && operation != EbcOperationType.EndFixed)
                                        {
                                            ebc._eB_Id = bulkDataItem.ItemID;
                                            foreach (eBay.Models.LMSFeedXMLs.FeeType ft in bulkDataItem.Fees)
                                            {
                                                if (ft.Name == "ListingFee")
                                                    ebc._eB_Fees = ft.Fee.Value;
                                            }
                                        }
                                        ebc._eB_Start = bulkDataItem.StartTime;
                                        ebc._eB_End = bulkDataItem.EndTime;
                                        // The status string is supplied by the caller, so one
                                        // method serves every operation type.
                                        ebc.status = status;
                                        _ResMan.HandleSuccess(operation.ToString());
                                        bulkDataItemValidation.CardGuid = ebc.CardGuid;
                                        bulkDataItemValidation.UUID = ebc._eB_uuid;
                                        bulkDataItemValidation.BulkDataExchangeResponseTypeValue = eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Success;

                                    }
                                    else
                                    {
                                        // The response file goes to FTP for each unmatched
                                        // successful item, and its record is added without a
                                        // CardGuid.
                                        SendXmlresponseFileFoftpServer(taskId);
                                        log.Info($"{operation.ToString()}: cannot find the local card using itemid and sku! card listed in Ebay bay local will be marked as RDY");
                                    }
                                }
                                // Every item adds one record, including CustomCode acks, whose
                                // record keeps all its defaults.
                                trueResult.Add(bulkDataItemValidation);
                            }
                            if (errorFounded)
                            {
                                // Sent once per batch, after all items have been processed.
                                SendXmlresponseFileFoftpServer(taskId);
                            }
                        }
                    }
                    else
                    {
                        log.Info($"{operation}: return the status: Waiting processing");
                        trueResult.Add(new eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation()  {  BulkDataType= operation.ToString(), Error= eBaySpecialError.None, TaskId = taskId, BulkDataExchangeResponseTypeValue = eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing });
                    }
                }
                else 
                {
                    // A failed upload returns an empty list, and the task id is not handed back.
                    log.Info("Error");
                }
            }
            catch (Exception ex)
            {
                // An exception before the upload succeeds returns whatever trueResult holds, which
                // is normally empty. After a successful upload, records already built are kept.
                log.Error($"Exception::LMSItem_New {operation}", ex);
                // Once the body is uploaded, the task id is handed back so polling can resume.
                if (sucessOnCreateTask && !string.IsNullOrEmpty(taskId))
                {
                    trueResult.Add(new eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation()  {  BulkDataType= operation.ToString(), Error= eBaySpecialError.None, TaskId = taskId, BulkDataExchangeResponseTypeValue = eBay.Models.LMSFeedXMLs.BulkDataExchangeItemValidation.BulkDataExchangeResponseType.Waithing });
                }
            }
            log.Info($"{operation} finishid");
            return trueResult;
        }

        /// <summary>
        /// Relists with a new uuid on every call, so a retried relist sends a different UUID from
        /// the first attempt. On success the card takes the item id returned by the call, replacing
        /// the old one, along with fees, times and "FIXED". On failure the status becomes "ERROR",
        /// unlike ReviseFixedItem, which leaves it alone.
        /// </summary>
        internal bool RelistFixedItem(eBayCard ebc, global::eBay.Service.Core.Soap.ItemType item)
        {
            bool retVal = false;
            string lastCall = "RelistItem";

            ebc._eB_uuid = Guid.NewGuid();
            item.ItemID = ebc._eB_Id;
            item.UUID = ebc._eB_uuid.ToString("N");

            RelistFixedPriceItemCall api = new RelistFixedPriceItemCall(apiContext);
            try
            {
                api.Site = item.Site;
                api.RelistFixedPriceItem(item, null);

                _ResMan.HandleSuccess(lastCall);

            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(lastCall, ex, api);
            }

            if (_ResMan.Success)
            {
                ebc.status = "FIXED";
                retVal = true;
                foreach (FeeType ft in api.FeeList)
                {
                    if(ft.Name == "ListingFee")
                        ebc._eB_Fees = ft.Fee.Value;
                }
                ebc._eB_Id = api.ItemID;
                ebc._eB_Start = api.StartTime;
                ebc._eB_End = api.EndTime;
            }
            else
            {
                ebc.status = "ERROR";
            }
            _ResMan.AddErrorMsgToDetails(ebc);

            return retVal;
        }

        /// <summary>
        /// Ends the listing with reason NotAvailable on the site stored on the card. Beyond a plain
        /// success, the ItemNotFound and ItemEnded error flags also mark the card "REMOVED" and
        /// return true, so ending an item that is already gone counts as done.
        /// </summary>
        internal bool EndFixedItem(eBayCard ebc)
        {
            string lastCall = "EndItem";
            bool retVal = false;

            EndFixedPriceItemCall api = new EndFixedPriceItemCall(apiContext);
            try
            {
                api.Site = (SiteCodeType) ebc.eBSiteCode;
                api.EndFixedPriceItem(ebc._eB_Id, EndReasonCodeType.NotAvailable, null);
                _ResMan.HandleSuccess(lastCall);
            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(lastCall, ex, api);
            }

            if (_ResMan.Success)
            {
                ebc.status = "REMOVED";
                retVal = true;
            }
            else if (_ResMan.Error.HasFlag(eBaySpecialError.ItemNotFound) || _ResMan.Error.HasFlag(eBaySpecialError.ItemEnded))
            {
                ebc.status = "REMOVED";
                retVal = true;
            }
            _ResMan.AddErrorMsgToDetails(ebc);

            return retVal;
        }

        /// <summary>
        /// A SaleStatus of "EBF" selects the fixed-price path, and the same flag is passed to
        /// CreateItem. On success the result is two localized lines followed by the fee lines held
        /// in _ResMan.Message. Message is then cleared so the next verify starts empty. On failure
        /// _ResMan.LastError is returned.
        /// </summary>
        public string VerifyItem(eBayCard ebCard)
        {
            string retVal = null;
            bool sucess = false;
            bool lms = (ebCard.card.SaleStatus == "EBF");

            //CreateItem
            ItemType item = CreateItem(ebCard, lms);

            if (lms)
            {
                sucess = VerifyFixedPriceItem_New(item);
            }
            else
            {
                sucess = VerifyAuctionItem_New(item);
            }

            if (sucess)
            {
                retVal = LanguageManager.Instance.GetAppText("EBSuccess") + Environment.NewLine
                + LanguageManager.Instance.GetAppText("EBFee") + Environment.NewLine
                + _ResMan.Message;
                _ResMan.Message = "";
            }
            else
            {
                retVal = _ResMan.LastError;
            }

            return retVal;
        }


        /// <summary>
        /// Verifies through the SDK and, on success, rebuilds _ResMan.Message as one line per fee.
        /// fees is read only when Success is true, which means the call returned without an
        /// exception.
        /// </summary>
        internal bool VerifyFixedPriceItem(ItemType item)
        {
            string lastCall = "VerifyFixedPriceItem";
            VerifyAddFixedPriceItemCall api = new VerifyAddFixedPriceItemCall(apiContext);
            api.Item = item;
            FeeTypeCollection fees = null;
            try
            {
                api.Site = item.Site;
                fees = api.VerifyAddFixedPriceItem(item);

                _ResMan.HandleSuccess(lastCall);

            }
            catch (Exception ex)
            {
                _ResMan.HandleEbayException(lastCall, ex, api);
            }

            if (_ResMan.Success)
            {
                _ResMan.Message = "";
                foreach (FeeType ft in fees.ToArray())
                {
                    // Fees with a nonzero value are included, and ListingFee is always included
                    // even when it is zero. For example, ListingFee 0 and another fee of 0.35 USD
                    // give "ListingFee 0.00 USD" and "<name> 0.35 USD" on separate lines.
                    if (ft.Fee.Value != 0.0d || ft.Name == "ListingFee")
                        _ResMan.Message = _ResMan.Message + ft.Name + " " + ft.Fee.Value.ToString("F2") + " " + ft.Fee.currencyID.ToString() + Environment.NewLine;
                }
            }

            return _ResMan.Success;
        }


        /// <summary>
        /// Verifies through a raw Trading API POST of the serialized item, with the call name,
        /// compatibility level and LMS site id carried in headers. Success depends only on the HTTP
        /// status; the Ack inside the XML is not checked. The fee lines follow the same rule as
        /// VerifyFixedPriceItem. A non-success status is only logged and does not update _ResMan.
        /// </summary>
        internal bool VerifyFixedPriceItem_New(ItemType item)
        {
            bool result = false;
            string lastCall = "VerifyFixedPriceItem_New";

            try
            {
                var client = new RestClient(KeBayConsts.TradingApiUrl);
                var request = new RestRequest(Method.POST);
                string versionNumber = "1271";
                request.AddHeader("X-EBAY-API-CALL-NAME", "VerifyAddFixedPriceItem");
                request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", versionNumber);
                request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));
                string xmlString = Serialize(item);
                request.AddParameter("text/xml", xmlString, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    var verifyFixedPriceItemResponse = Deserialize<eBay.Models.LMSFeedXMLs.VerifyAddFixedPriceItemResponseType>(response.Content);
                    _ResMan.Message = "";
                    foreach (eBay.Models.LMSFeedXMLs.FeeType ft in verifyFixedPriceItemResponse.Fees.ToArray())
                    {
                        if (ft.Fee.Value != 0.0d || ft.Name == "ListingFee")
                            _ResMan.Message = _ResMan.Message + ft.Name + " " + ft.Fee.Value.ToString("F2") + " " + ft.Fee.currencyID.ToString() + Environment.NewLine;
                    }
                    result = true;
                }
                else
                {
                    log.Info($"Exception::VerifyFixedPriceItem_New: {response.ErrorMessage}");
                }
            }
            catch (Exception ex)
            {
                // The null argument is cast so that the GeteBayDetailsResponse overload is chosen.
                // Parse failures, and a response without Fees, also end up here.
                _ResMan.HandleEbayException_New(lastCall, ex, (eBay.Models.GeteBayDetailsResponse)null);
            }

            return result;
        }
    }
}
