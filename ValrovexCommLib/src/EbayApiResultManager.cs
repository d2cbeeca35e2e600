using eBay.Service.Core.Sdk;
using Valrovex.CommLib.eBay.Models;
using LMSFeedXMLs = Valrovex.CommLib.eBay.Models.LMSFeedXMLs;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;

namespace Valrovex.CommLib
{
    /// <summary>
    /// Holds the outcome of the last eBay call: a classification in Error, the readable text in
    /// LastError, and a running count of failed add-item calls that gates further adds.
    /// </summary>
    public class EbayApiResultManager
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public eBaySpecialError Error;

        /// <summary>
        /// Warnings count as success, so callers go on with the result while LastError still
        /// carries the warning text.
        /// </summary>
        public bool Success => (Error == eBaySpecialError.None || Error == eBaySpecialError.Warning);

        /// <summary>
        /// Only HTTP failures and eBay's internal error code 10007 are treated as worth retrying;
        /// every other error means the same request would fail again.
        /// </summary>
        public bool RetryTask => (Error == eBaySpecialError.HttpError || Error == eBaySpecialError.EbayInternalError);

        public int AddItemErrorCount;
        public int MaxAddItemError = 3;
        /// <summary>
        /// With the default limit of 3, adds are blocked after three failed AddFixedItem or
        /// AddAuctionItem calls in a row; HandleSuccess resets the count for either call.
        /// </summary>
        public bool CanAddItem => AddItemErrorCount < MaxAddItemError;

        public string LastError;
        public string UUIDAlreadyUsedItemId;
        public string Message;

        /// <summary>
        /// Classifies a GeteBayDetailsResponse. With no response the result is GenericError, with
        /// the exception text if there is one. Errors take precedence over warnings, and Error and
        /// LastError are reset first so nothing from an earlier call survives.
        /// </summary>
        internal void HandleEbayException_New(string callName, Exception ae = null, GeteBayDetailsResponse apiCall = null)
        {
            Error = eBaySpecialError.None;
            LastError = "";
            if (apiCall == null)
            {
                Error = eBaySpecialError.GenericError;
                if (ae != null)
                {
                    log.Error(callName, ae);
                    LastError = "API ERROR in function " + callName + ": " + ae.Message;
                }
                else
                {
                    LastError = "API ERROR in function " + callName;
                    log.Error(callName, new Exception(LastError));
                }
                return;
            }

            // Only entries of severity Error are mapped here; a reply that carries only warnings
            // drops to the else branch and ends as Warning.
            if (apiCall.Errors != null && apiCall.Errors.Any(p => p.SeverityCode == global::eBay.Service.Core.Soap.SeverityCodeType.Error))
            {
                foreach (var err in apiCall.Errors.Where(p => p.SeverityCode == global::eBay.Service.Core.Soap.SeverityCodeType.Error).ToList())
                {
                    // Message text is HTML-encoded here, but the joined LongMessage text added at
                    // the end is HTML-decoded, so LastError can contain both forms.
                    LastError += "Error: " + err.ErrorCode + ": " + WebUtility.HtmlEncode(err.ShortMessage + " " + ((err.LongMessage != err.ShortMessage) ? err.LongMessage : "")) + Environment.NewLine;
                    switch (err.ErrorCode)
                    {
                        case "488":
                            // 2017-01-30 T21:50:24 API ERROR in function AddFixedItem: LAST error msg:Error: 488 Item with user supplied UUID details already exists. Old item ID=262837891429. 
                            UUIDAlreadyUsedItemId = err.LongMessage.ExtractBetween("item ID=", ".");
                            // Flags are OR-ed because one reply can hold several errors; callers
                            // should test single bits rather than compare for equality when more
                            // than one code may come back.
                            Error |= eBaySpecialError.UUIDAlreadyUsed;
                            break;

                        case "291":     // Api Error Description: 291 -- An error occurred during the ReviseItem process. The item listing cannot be revised after it is closed or after one session. (An item in the  warning period cannot be revised.) The item listing cannot be revised if less than 12 hours remain in the listing.
                                        // 20143 - You cannot revise a listing whose end time is less than 12 hours away.                A revision request is specified that includes an end time that is less than 12 hours after the current time.
                        case "20143":   // Second occurence 
                        case "1047": // 2015-04-14T17:17:32   API ERROR in function ReviseItem: LAST error msg:Error: 1047: The item is currently up for Auction and requires StartPrice or Buy It Now price. Use GetItem to check if HasAskingPrice attribute is false.
                            Error |= eBaySpecialError.ItemEnded;
                            break;

                        case "300":
                        case "21209":
                        case "17":
                        case "21916270":
                            Error |= eBaySpecialError.ItemNotFound;
                            break;

                        case "196":
                            Error |= eBaySpecialError.ItemIsActive;
                            break;
                        case "10007":
                            Error |= eBaySpecialError.EbayInternalError;
                            break;
                    }
                }
                // None at this point means every error code was unknown, so the call is counted as
                // a generic failure and, for add calls, counts toward the add-item limit.
                if (Error == eBaySpecialError.None)
                {
                    Error = eBaySpecialError.GenericError;
                    if (callName == "AddFixedItem" || callName == "AddAuctionItem")
                        AddItemErrorCount++;


                    // This can only run if ae is set, because with a null ae this line throws.
                    if (LastError.Length == 0)
                        LastError = ae.Message;
                }
            }
            else
            {
                if (apiCall.Errors != null && apiCall.Errors.Any(p => p.SeverityCode == global::eBay.Service.Core.Soap.SeverityCodeType.Warning))
                {
                    List<Error> warnings = apiCall.Errors.Where(p => p.SeverityCode == global::eBay.Service.Core.Soap.SeverityCodeType.Warning).ToList();
                    Error = eBaySpecialError.Warning;
                    foreach (var err in warnings)
                    {
                        LastError += "Warning: " + err.ErrorCode + ":" + err.ShortMessage + " " + ((err.LongMessage != err.ShortMessage) ? err.LongMessage : "") + Environment.NewLine;
                    }
                }
            }

            // Runs for warnings and clean replies as well, so an empty LastError is logged through
            // the error log too.
            log.Error(callName + " " + LastError);

            // The long messages are added a second time after the formatted lines; any failure
            // while building this extra text is ignored so the classification already made is
            // kept.
            if (apiCall.Errors != null && apiCall.Errors.Any(p => p.SeverityCode == global::eBay.Service.Core.Soap.SeverityCodeType.Warning || p.SeverityCode == global::eBay.Service.Core.Soap.SeverityCodeType.Error))
            {
                try
                {
                    string msg = String.Join(";", apiCall.Errors.Where(p => p.SeverityCode == global::eBay.Service.Core.Soap.SeverityCodeType.Warning || p.SeverityCode == global::eBay.Service.Core.Soap.SeverityCodeType.Error).Select(error => error.LongMessage).ToArray());

                    if (!String.IsNullOrEmpty(msg))
                    {
                        LastError += WebUtility.HtmlDecode(msg) + Environment.NewLine;
                    }
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Classifies an exception thrown by an SDK ApiCall. HTTP failures become retryable,
        /// ApiException is broken down by eBay error code, and SDK or other exceptions become
        /// GenericError. ae must not be null in any branch.
        /// </summary>
        internal void HandleEbayException(string callName, Exception ae, ApiCall apiCall)
        {
            Error = eBaySpecialError.None;
            LastError = "";

            if (apiCall == null)
            {
                Error = eBaySpecialError.GenericError;
                log.Error(callName, ae);
                LastError = "API ERROR in function " + callName + ": " + ae.Message;
            }
            else
            {
                // HttpException is tested first so connection failures are marked retryable rather
                // than generic.
                if (ae is HttpException)//Connection errors and such
                {
                    Error = eBaySpecialError.HttpError;
                    LastError = "HTTP ERROR in function " + callName + ": " + ae.Message;
                    log.Error(callName, ae);
                }
                else if (ae is ApiException)
                {
                    if (apiCall.HasError) //Some serious error
                    {
                        // The errors come from apiCall.ApiException, not from ae, so they depend
                        // on the SDK having filled that property.
                        foreach (global::eBay.Service.Core.Soap.ErrorType err in apiCall.ApiException.Errors)
                        {
                            LastError += "Error: " + err.ErrorCode + ": " + WebUtility.HtmlEncode(err.ShortMessage + " " + ((err.LongMessage != err.ShortMessage) ? err.LongMessage : "")) + Environment.NewLine;
                            switch (err.ErrorCode)
                            {
                                case "488":
                                    // 2017-01-30 T21:50:24 API ERROR in function AddFixedItem: LAST error msg:Error: 488 Item with user supplied UUID details already exists. Old item ID=262837891429. 
                                    UUIDAlreadyUsedItemId = err.LongMessage.ExtractBetween("item ID=", ".");
                                    Error |= eBaySpecialError.UUIDAlreadyUsed;
                                    break;

                                case "291":     // Api Error Description: 291 -- An error occurred during the ReviseItem process. The item listing cannot be revised after it is closed or after one session. (An item in the  warning period cannot be revised.) The item listing cannot be revised if less than 12 hours remain in the listing.
                                                // 20143 - You cannot revise a listing whose end time is less than 12 hours away.                A revision request is specified that includes an end time that is less than 12 hours after the current time.
                                case "20143":   // Second occurence 
                                case "1047": // 2015-04-14T17:17:32   API ERROR in function ReviseItem: LAST error msg:Error: 1047: The item is currently up for Auction and requires StartPrice or Buy It Now price. Use GetItem to check if HasAskingPrice attribute is false.
                                    Error |= eBaySpecialError.ItemEnded;
                                    break;

                                case "300":
                                case "21209":
                                case "17":
                                case "21916270":
                                    Error |= eBaySpecialError.ItemNotFound;
                                    break;

                                case "196":
                                    Error |= eBaySpecialError.ItemIsActive;
                                    break;
                                case "10007":
                                    Error |= eBaySpecialError.EbayInternalError;
                                    break;
                            }
                        }
                        if (Error == eBaySpecialError.None)
                        {
                            Error = eBaySpecialError.GenericError;
                            if (callName == "AddFixedItem" || callName == "AddAuctionItem")
                                AddItemErrorCount++;


                            if (LastError.Length == 0)
                                LastError = ae.Message;
                        }
                    }
                    else if (apiCall.HasWarning)
                    {
                        Error = eBaySpecialError.Warning;
                        // Every entry is listed here, not just warnings, but since HasError was
                        // false only warnings are expected.
                        foreach (global::eBay.Service.Core.Soap.ErrorType err in apiCall.ApiException.Errors)
                        {
                            LastError += "Warning: " + err.ErrorCode + ":" + err.ShortMessage + " " + ((err.LongMessage != err.ShortMessage) ? err.LongMessage : "") + Environment.NewLine;
                        }
                    }
                    log.Error(callName + " " + LastError);

                    if (apiCall.HasError || apiCall.HasWarning)
                    {
                        try
                        {
                            // Only the first <Message> element of the raw SOAP reply is taken; a
                            // missing element or a null reply is swallowed by the empty catch.
                            string msg = apiCall.SoapResponse.ExtractBetween("<Message>", "</Message>");
                            if (!String.IsNullOrEmpty(msg))
                            {
                                LastError += WebUtility.HtmlDecode(msg) + Environment.NewLine;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (ae is SdkException) //Configuration errors and such
                {
                    Error = eBaySpecialError.GenericError;
                    LastError = "SDK ERROR in function " + callName + ": " + ae.Message;
                    log.Error(callName, ae);
                }
                else
                {
                    Error = eBaySpecialError.GenericError;
                    LastError = "GEN ERROR in function " + callName + ": " + ae.Message;
                    log.Error(callName, ae);
                }
            }
        }

        /// <summary>
        /// Merges one feed error into the current state without resetting it, so repeated calls
        /// build up flags across a batch. Unknown codes leave Error unchanged.
        /// </summary>
        internal void HandleEbayException_New(LMSFeedXMLs.ErrorType etElem)
        {
            switch (etElem.ErrorCode)
            {
                case "488":
                    // 2017-01-30 T21:50:24 API ERROR in function AddFixedItem: LAST error msg:Error: 488 Item with user supplied UUID details already exists. Old item ID=262837891429. 
                    UUIDAlreadyUsedItemId = etElem.LongMessage.ExtractBetween("item ID=", ".");
                    Error |= eBaySpecialError.UUIDAlreadyUsed;
                    break;

                case "291":     // Api Error Description: 291 -- An error occurred during the ReviseItem process. The item listing cannot be revised after it is closed or after one session. (An item in the  warning period cannot be revised.) The item listing cannot be revised if less than 12 hours remain in the listing.
                                // 20143 - You cannot revise a listing whose end time is less than 12 hours away.                A revision request is specified that includes an end time that is less than 12 hours after the current time.
                case "20143":   // Second occurence 
                case "1047": // 2015-04-14T17:17:32   API ERROR in function ReviseItem: LAST error msg:Error: 1047: The item is currently up for Auction and requires StartPrice or Buy It Now price. Use GetItem to check if HasAskingPrice attribute is false.
                    Error |= eBaySpecialError.ItemEnded;
                    break;

                case "300":
                case "21209":
                case "17":
                case "21916270":
                    Error |= eBaySpecialError.ItemNotFound;
                    break;

                case "196":
                    Error |= eBaySpecialError.ItemIsActive;
                    break;
                case "10007":
                    Error |= eBaySpecialError.EbayInternalError;
                    break;
            }
        }

        /// <summary>
        /// Pure mapping with no side effects. Unlike the other handlers it also maps 21916271 to
        /// ItemIsActive, and it does not set UUIDAlreadyUsedItemId for 488.
        /// </summary>
        internal eBaySpecialError GeEbayException(LMSFeedXMLs.ErrorType etElem)
        {
            eBaySpecialError spcErr = eBaySpecialError.None;
            switch (etElem.ErrorCode)
            {
                case "488":
                    // 2017-01-30 T21:50:24 API ERROR in function AddFixedItem: LAST error msg:Error: 488 Item with user supplied UUID details already exists. Old item ID=262837891429. 
                    spcErr = eBaySpecialError.UUIDAlreadyUsed;
                    break;

                case "291":     // Api Error Description: 291 -- An error occurred during the ReviseItem process. The item listing cannot be revised after it is closed or after one session. (An item in the  warning period cannot be revised.) The item listing cannot be revised if less than 12 hours remain in the listing.
                                // 20143 - You cannot revise a listing whose end time is less than 12 hours away.                A revision request is specified that includes an end time that is less than 12 hours after the current time.
                case "20143":   // Second occurence 
                case "1047": // 2015-04-14T17:17:32   API ERROR in function ReviseItem: LAST error msg:Error: 1047: The item is currently up for Auction and requires StartPrice or Buy It Now price. Use GetItem to check if HasAskingPrice attribute is false.
                    spcErr = eBaySpecialError.ItemEnded;
                    break;

                case "300":
                case "21209":
                case "17":
                case "21916270":
                    spcErr = eBaySpecialError.ItemNotFound;
                    break;

                case "196":
                case "21916271":
                    spcErr = eBaySpecialError.ItemIsActive;
                    break;

                case "10007":
                    spcErr = eBaySpecialError.EbayInternalError;
                    break;
            }
            return spcErr;
        }

        /// <summary>
        /// A successful AddFixedItem or AddAuctionItem clears the failure count.
        /// </summary>
        internal void HandleSuccess(string callName)
        {
            Error = eBaySpecialError.None;
            LastError = "";
            if (callName == "AddFixedItem" || callName == "AddAuctionItem")
                AddItemErrorCount = 0;
        }

        /// <summary>
        /// Appends on a new line so earlier details stay; nothing changes when there is no error
        /// text.
        /// </summary>
        internal void AddErrorMsgToDetails(eBayCard ebc)
        {
            if (!string.IsNullOrEmpty(LastError))
            {
                if (!string.IsNullOrEmpty(ebc.details))
                    ebc.details += Environment.NewLine + LastError;
                else
                {
                    ebc.details = LastError;
                }
            }
        }
    }
}
