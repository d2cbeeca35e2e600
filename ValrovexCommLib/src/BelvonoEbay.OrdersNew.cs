/*
 * Pulls eBay orders modified within a time window through the Trading API GetOrders call, sent as
 * XML over REST one page at a time, and turns each paid, completed order into a local order
 * record. For each transaction whose SKU carries the app's marker, it finds the local listing by
 * item id, by the UUID held in the listing's application data, or by the hex card id in the SKU.
 * It then saves the order, the cards' sold prices, the listing data and the card statuses. Pending
 * or incomplete orders go to HandleUncompleteOrder, which marks matching cards SLD and reports
 * them as awaiting payment. The last-fetched time is saved after each page that has orders, and at
 * the window end after a clean run, so the next call goes on from there.
 */
using log4net;
using eBay.Service.Call;
using eBay.Service.Util;
using Valrovex.CommLib.eBay.Models;
using Valrovex.CommLib.eBay.Models.eBayApi;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using EbaySoap = eBay.Service.Core.Soap;
using LMSFeed = Valrovex.CommLib.eBay.Models.LMSFeedXMLs;

namespace Valrovex.CommLib
{
	public partial class BelvonoEbay
	{
		/// <summary>
		/// Builds the window from utcDtFrom. For example, with utcDtFrom ten days ago, the window
		/// starts ten days and two minutes ago and ends five days after that. Any exception is
		/// logged at Info level with its message only, and the method returns without rethrowing.
		/// </summary>
		public void GetOrders_New(DateTime utcDtFrom, eBayComm ebComm)
		{
			try
			{
				// One client serves every page request of this call.
				var client = new RestClient(KeBayConsts.TradingApiUrl);

				const string compatibilityLevel = "1271";

				// Counts the matched cards in orders saved as paid across all pages; it is logged
				// as a single activity at the end.
				var numKzCards = 0;
				// The two-minute overlap fetches orders at the boundary again; the invoice lookup
				// below keeps a repeated order from being created twice.
				var dtFrom = utcDtFrom.AddMinutes(-2);
				// Example: if utcDtFrom is 90 days ago, dtFrom becomes exactly 60 days before now.
				if (DateTime.UtcNow.Subtract(dtFrom).TotalDays > 60)
				{
					dtFrom = DateTime.UtcNow.Subtract(new TimeSpan(60, 0, 0, 0)); // not more than 60 day since now
				}


				var dtTo = DateTime.UtcNow.AddMinutes(-5); // avoid the last minutes because it can lose some records!
				// Example: with dtFrom 12 days ago, dtTo becomes dtFrom plus five days, so this
				// pass covers days 12 to 7 before now.
				if (dtTo.Subtract(dtFrom).TotalDays > 5)
				{
					// A window longer than five days is capped at five; the next pass goes on from its end.
					dtTo = dtFrom.Add(new TimeSpan(5, 0, 0, 0));
				}
				log.Info("Ebay GetOrders from " + dtFrom.ToString() + " to " + dtTo.ToString());
				// Pages are 1-based. totPages starts at 0 and is refreshed from each response, so
				// the loop always runs once and ends after the first page when the response has no
				// pagination result.
				var page = 1;
				var totPages = 0;
				// Set only by an unsuccessful HTTP response; it stops dtTo from being saved as the
				// next start.
				var failed = false;
				do
				{
					// A new request is built for each page because the page number in the body
					// changes.
					var request = new RestRequest(Method.POST);
					request.AddHeader("X-EBAY-API-CALL-NAME", "GetOrders");
					request.AddHeader("X-EBAY-API-COMPATIBILITY-LEVEL", compatibilityLevel);
					request.AddHeader("X-EBAY-API-SITEID", ConvertToLMSSiteCodeType(_eBayKmc.GetSiteCode));

					// Filters on modification time rather than creation time, so orders that
					// change later through payment or shipment come back in a later pass. Each
					// page holds up to 100 orders.
					var GetOrdersRequest = new GetOrdersRequest
					{
						RequesterCredentials = new RequesterCredentials { EBayAuthToken = apiContext.ApiCredential.eBayToken },
						Pagination = new PaginationType
						{
							EntriesPerPage = 100,
							PageNumber = page
						},
						ModTimeFrom = dtFrom,
						ModTimeTo = dtTo,
						DetailLevel = new List<LMSFeed.DetailLevelCodeType> { LMSFeed.DetailLevelCodeType.ReturnAll },
						WarningLevel = LMSFeed.WarningLevelCodeType.High
					};

					log.Info("pageNum: " + page.ToString() + ". TotPages: " + totPages.ToString());
					// The request object is serialized to XML text and posted as the raw body.
					var plainTextParams = Serialize(GetOrdersRequest);
					request.AddParameter("text/xml", plainTextParams, ParameterType.RequestBody);
					IRestResponse response = client.Execute(request);

					// A failed HTTP call stops paging and leaves the window to the next pass. Pages
					// already processed stay applied.
					if (!response.IsSuccessful) { failed = true; break; }
					// A body that does not parse throws here, and the outer catch ends the whole
					// run.
					var lmsResponse = Deserialize<GetOrdersResponseType>(response.Content);
					totPages = (lmsResponse.PaginationResult != null) ? lmsResponse.PaginationResult.TotalNumberOfPages : 0;

					// A page with no orders is skipped and does not update the saved fetch time.
					if (lmsResponse.OrderArray != null && lmsResponse.OrderArray.Order != null && lmsResponse.OrderArray.Order.Length > 0)
					{
						// Starts at the caller's time and then takes each order's LastModifiedTime
						// in response order, so after the loop it holds the last order's value.
						var utcLastModifiedOnEbay = utcDtFrom;
						var lm = LanguageManager.Instance;
						foreach (var order in lmsResponse.OrderArray.Order)
						{
							utcLastModifiedOnEbay = order.CheckoutStatus.LastModifiedTime;
							// Only a Complete checkout with a paid time gets an order record.
							// Pending and Incomplete go to HandleUncompleteOrder, and any other
							// status is ignored.
							if (order.CheckoutStatus.Status == LMSFeed.CompleteStatusCodeType.Complete && order.PaidTimeSpecified)
							{
								// Per-order tallies: marked transactions, transactions without a
								// marker or SKU, and marked transactions with no local listing.
								var numKzEbayCards = 0;
								var numOtherItems = 0;
								var numProblems = 0;
								// paymentCompleted is set only when a new local order is built
								// here; shippingCompleted is set only when the shipped time is
								// first recorded.
								var paymentCompleted = false;
								var shippingCompleted = false;
								var ebayCards = new List<eBayCard>();
								foreach (var transaction in order.TransactionArray)
								{
									if (!string.IsNullOrEmpty(transaction.Item.SKU))
									{
										// A SKU containing either "KRZ=" or "VALROVEX:" marks a
										// listing that belongs to this app; all other items only
										// count as other items.
										if (transaction.Item.SKU.IndexOf("KRZ=") != -1 || transaction.Item.SKU.IndexOf("VALROVEX:") != -1)
										{
											numKzEbayCards++;
											// The first lookup is by eBay item id. The UUID from
											// application data and then the hex id in the SKU are
											// tried only when it fails.
											var ebcSingleCard = ebComm.ebDB.GetEbayDataFromEbayID(transaction.Item.ItemID);
											if (ebcSingleCard == null)
											{
												var uidApplicationDataxDec = GetApplicationDataByItemID_New(transaction.Item.ItemID);

												if (!string.IsNullOrEmpty(uidApplicationDataxDec))
												{
													// Reformats the value as an 8-4-4-4-12 dashed UUID.
													// Substring needs at least 32 characters, and a
													// shorter value throws into the outer catch.
													var uuIDString = string.Format("{0}-{1}-{2}-{3}-{4}", uidApplicationDataxDec.Substring(0, 8), uidApplicationDataxDec.Substring(8, 4), uidApplicationDataxDec.Substring(12, 4), uidApplicationDataxDec.Substring(16, 4), uidApplicationDataxDec.Substring(20, 12));
													ebcSingleCard = ebComm.ebDB.GetEbayDataFromEbayUUID(uuIDString);
												}
												if (ebcSingleCard == null)
												{
													// Takes the text after the last "KRZ=" and reads it
													// as hex, so "KRZ=1A" gives card id 26. A SKU with
													// only "VALROVEX:" has no "KRZ=", so Split returns
													// the whole SKU, which normally fails to parse and
													// skips this fallback.
													var strId = transaction.Item.SKU.Split(new string[] { "KRZ=" }, StringSplitOptions.None).LastOrDefault();
													var dbId = 0;
													if (!string.IsNullOrEmpty(strId) && int.TryParse(strId, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out dbId))
													{
														// The parsed number is a local card database id; the
														// card's guid then leads to its listing.
														var card = ebComm.mcComm.dbMan.kdbCards.GetCardFromId(dbId);
														if (card != null)
														{
															ebcSingleCard = ebComm.ebDB.GetEbayDataFromCardID(card.guid.ToString());
														}
														else
														{
															log.Info("card not founded for HexNumber: " + strId + "SKU: " + transaction.Item.SKU);
														}
													}
												}
											}
											// As a last resort, FindAddedCardFromEBItemId maps the
											// item id to a card guid. A listing found this way is
											// still processed, but an EBSldBadId error is reported
											// for it.
											if (ebcSingleCard == null)
											{
												log.Warn("transaction.Item.ItemID was Sold on eBay but not found in local Listing Database:" + transaction.Item.ItemID);
												var guidCrd = ebComm.ebDB.FindAddedCardFromEBItemId(transaction.Item.ItemID);
												if (guidCrd != Guid.Empty)
												{
													var crd = new Card(guidCrd);
													ebcSingleCard = ebComm.ebDB.GetEbayData(crd);
													if (ebcSingleCard != null)
													{
														var err = new CommOtherOperation();
														err.Operation = "ERROR";
														err.Description = string.Format(lm.GetAppText("EBSldBadId"), guidCrd.ToString(), transaction.Item.ItemID);
														err.Status = lm.GetCommonText("ERR");
														ebComm.mcComm.commEbayMan.reportNewOperation(err);

													}
												}
											}
											// A matched listing receives the converted price, the
											// transaction id and the order's last-modified time,
											// and joins the order's card list.
											if (ebcSingleCard != null)
											{

												var usdRate = _ebInt.GetSavedUSDToLocalRate(transaction.TransactionPrice.currencyID.ToString());
												// A missing rate reads as 0 and is replaced with 1
												// to avoid dividing by zero. Example: a price of 50
												// with a saved rate of 1.25 gives AmountPaid 40.
												if (usdRate == 0)
													usdRate = 1;
												// Converts the marketplace price to the local
												// currency using the saved rate for the transaction
												// currency; a currency with no saved rate keeps its
												// amount.
												ebcSingleCard.AmountPaid = (double)transaction.TransactionPrice.Value / usdRate;
												ebcSingleCard._eB_TrId = transaction.TransactionID;
												ebcSingleCard._eB_End = utcLastModifiedOnEbay;
												ebayCards.Add(ebcSingleCard);
											}
											else
											{
												// An unmatched marked transaction is counted and
												// reported; it is left out of the line items but
												// still noted on the order.
												numProblems++;
												var op = new CommOtherOperation();
												op.Operation = "ERROR";
												op.Description = string.Format(lm.GetAppText("EBSldNotFound"), transaction.Item.ItemID);
												op.Status = lm.GetCommonText("ERR");
												ebComm.mcComm.commEbayMan.reportNewOperation(op);
											}
										}
										else { numOtherItems++; }
									}
									else { numOtherItems++; }
								}
								// numProblems grows only on marked transactions, so this test
								// passes exactly when the order has at least one marked
								// transaction.
								if (numKzEbayCards > 0 || numProblems > 0)
								{
									// The invoice "EB:" plus the eBay order id is the key. An
									// order already stored is not rebuilt here and can only
									// receive a shipping update.
									var currentOrder = ebComm.mcComm.dbMan.kdbOrders.GetOrderFromInvoice("EB:" + order.OrderID);
									if (currentOrder == null)
									{
										var sbNotes = new StringBuilder();
										// A new order counts as paid because this branch requires
										// a paid time.
										paymentCompleted = true;
										currentOrder = new Order();
										currentOrder.Origin = "EBAY";
										currentOrder.wo.invoiceNumber = "EB:" + order.OrderID;
										currentOrder.wo.orderId = Guid.NewGuid();
										currentOrder.wo.orderDate = order.CreatedTime;
										currentOrder.wo.buyerAccountId = ebComm.ebDB.GetBuyerFromEbayUserId(order.BuyerUserID);
										currentOrder.wo.buyerUsername = order.BuyerUserID;
										currentOrder.wo.buyerFullName = order.ShippingAddress.Name;
										currentOrder.wo.shippingAddress.addressLine1 = order.ShippingAddress.Street1;
										currentOrder.wo.shippingAddress.addressLine2 = order.ShippingAddress.Street2;
										currentOrder.wo.shippingAddress.city = order.ShippingAddress.CityName;
										currentOrder.wo.shippingAddress.state = order.ShippingAddress.StateOrProvince;
										currentOrder.wo.shippingAddress.postalCode = order.ShippingAddress.PostalCode;
										currentOrder.wo.shippingAddress.countryCode = order.ShippingAddress.Country.ToString();

										// Subtotal and total are converted with the rate for the
										// total's currency.
										var usdRate = _ebInt.GetSavedUSDToLocalRate(order.Total.currencyID.ToString());
										if (usdRate == 0)
										{
											log.Warn("Currency not found in eBmap.ini (possible corruption): " + order.Total.currencyID.ToString());
											usdRate = 1;
										}
										currentOrder.wo.subTotal = (decimal)(order.Subtotal.Value / usdRate);
										currentOrder.wo.totalAmount = (decimal)(order.Total.Value / usdRate);
										// Shipping is taken as the difference. Example: a total of
										// 60 and a subtotal of 52 give 8.
										currentOrder.wo.shippingCost = currentOrder.wo.totalAmount - currentOrder.wo.subTotal;
										// The adjustment amount is not applied to the totals; it
										// only goes into the notes.
										if (order.AdjustmentAmount.Value != 0)
										{
											sbNotes.AppendLine(lm.GetAppText("EBOAdjAmt") + " " + order.AdjustmentAmount.Value.ToString("F2") + " " + order.AdjustmentAmount.currencyID.ToString());
										}
										currentOrder.wo.isPaid = true;
										if (order.CheckoutStatus.PaymentMethod == LMSFeed.BuyerPaymentMethodCodeType.PayPal || order.CheckoutStatus.PaymentMethod == LMSFeed.BuyerPaymentMethodCodeType.PayPalCredit)
										{
											currentOrder.wo.isPayPal = true;
										}
										else
										{
											sbNotes.AppendLine(lm.GetAppText("EBOPayType") + " " + order.CheckoutStatus.PaymentMethod.ToString());
										}
										if (numOtherItems > 0)
										{
											sbNotes.AppendLine(lm.GetAppText("EBOOtherItems"));
										}
										if (numProblems > 0)
										{
											sbNotes.AppendLine(string.Format(lm.GetAppText("EBSldBug"), numProblems));
										}
										// Line items come only from matched cards, and each of
										// those cards is marked SOLD in memory.
										var lstCards = new WebOrderItems[ebayCards.Count];
										var idx = 0;
										foreach (var currCard in ebayCards)
										{
											lstCards[idx] = new WebOrderItems();
											lstCards[idx].cardId = currCard.card.guid;
											lstCards[idx].amount = (decimal)currCard.AmountPaid;
											idx++;
											currCard.status = "SOLD";
										}
										currentOrder.wo.lineItems = lstCards;
										if (!string.IsNullOrEmpty(order.BuyerCheckoutMessage))
										{
											sbNotes.AppendLine(lm.GetAppText("EBOBuyMsg") + " " + order.BuyerCheckoutMessage);
										}
										var eb_shippingOptions = order.ShippingServiceSelected;
										if (eb_shippingOptions != null && !string.IsNullOrEmpty(eb_shippingOptions.ShippingService))
										{
											sbNotes.AppendLine(lm.GetAppText("EBOShpSrv") + " " + eb_shippingOptions.ShippingService);
										}
										// All notes become one history entry stamped with local
										// time. History stays null when there are no notes, and
										// that decides whether UpdateOrderNotes runs below.
										if (sbNotes.Length > 0)
										{
											var noteHist = new OrderHistory();
											noteHist.dt = DateTime.Now;
											noteHist.Notes = sbNotes.ToString();
											noteHist.modified = true;
											currentOrder.History = new List<OrderHistory>();
											currentOrder.History.Add(noteHist);
										}
									}

									// The shipped time is recorded once: an order already stored
									// as shipped is left alone.
									if (order.ShippedTimeSpecified && !currentOrder.wo.isShipped)
									{
										currentOrder.wo.isShipped = true;
										currentOrder.wo.shippingDate = order.ShippedTime;
										shippingCompleted = true;
									}
									// Runs only for a newly built order: it saves the order, the
									// card sold prices, the notes, the listing data and the card
									// statuses, then reports the order and queues it.
									if (paymentCompleted)
									{
										ebComm.mcComm.dbMan.kdbOrders.SaveOrderFromWeb(currentOrder.wo, "EBAY");
										if (currentOrder.wo.lineItems != null && currentOrder.wo.lineItems.Count() > 0)
										{
											// All sold-price updates share one transaction, which
											// is ended after the loop.
											using(var cnTrans = ebComm.mcComm.dbMan.GetTransaction())
											{
												foreach (var itm in currentOrder.wo.lineItems)
												{
													ebComm.mcComm.dbMan.kdbCards.UpdateCardSoldPrice(itm.cardId, (float)itm.amount, cnTrans);
												}
												ebComm.mcComm.dbMan.EndTransaction(cnTrans);
											}											
										}
										if (currentOrder.History != null)
										{
											ebComm.mcComm.dbMan.kdbOrders.UpdateOrderNotes(currentOrder);
										}
										// Persists the matched listings with their new price,
										// transaction id and end time.
										ebComm.ebDB.SaveEbayData(ebayCards, false, ebComm.EBTN, null);
										// An order already shipped on eBay when it is first seen
										// goes straight to SHP; otherwise its cards become SLD.
										var newStatus = (currentOrder.wo.isShipped) ? "SHP" : "SLD";
										ChangeCardsStatuses(ebayCards,ebComm, newStatus);
										var op = new CommOtherOperation();
										op.Operation = "PAID";
										op.Description = "<a href='paid://" + currentOrder.wo.orderId.ToString() + "'>" + lm.GetAppText("Shipping") + "</a>";
										op.Status = lm.GetAppText("ToShip");
										ebComm.mcComm.commEbayMan.reportNewOperation(op);
										numKzCards += ebayCards.Count;

										if (!currentOrder.wo.isShipped)
										{
											// Orders not yet shipped are recorded through
											// SaveInComm with code SO.
											ebComm.mcComm.commDBMan.SaveInComm(currentOrder.wo.orderId, "SO");
										}
										if (currentOrder.wo.lineItems != null && currentOrder.wo.lineItems.Length > 0)
										{
											// The notification is started on the thread pool and
											// not awaited, so its result and errors are not seen
											// here.
											Task.Run(() => { return ebComm.mcComm.seller.apiCallService.EBaySoldCardNotificationAsync(currentOrder.wo.lineItems.Length, (float)currentOrder.wo.totalAmount); });
										}

										if (currentOrder.History != null && currentOrder.History.Count > 1)
										{
											ebComm.mcComm.dbMan.kdbOrders.UpdateOrderNotes(currentOrder);
										}
									}
									// A stored order that has just shipped is saved and its cards
									// set to SHP. A new order already got its status above.
									if (shippingCompleted)
									{
										ebComm.mcComm.dbMan.kdbOrders.UpdateOrder(currentOrder);
										if (!paymentCompleted)
										{
											var newStatus = "SHP";
											ChangeCardsStatuses(ebayCards, ebComm, newStatus);
										}
									}
								}
							}
							else if (order.CheckoutStatus.Status == LMSFeed.CompleteStatusCodeType.Pending || order.CheckoutStatus.Status == LMSFeed.CompleteStatusCodeType.Incomplete)
							{
								// The overload taking the LMS feed order type is the one called
								// here.
								HandleUncompleteOrder(order, ebComm);
							}
						}
						// Saved after each page with orders, so a run that stops part way resumes
						// from the last processed order's modification time.
						ebComm.ebDB.SaveLastGetOrdersUtc(utcLastModifiedOnEbay);
					}

					// The suspend flag is checked after each page and stops further paging.
					if (ValrovexEnd.suspend)
					{
						log.Error("ValrovexEnd.suspend::009");
						break;
					}
					page++;
				} while (page <= totPages);

				if (numKzCards > 0)
				{
					ebComm.mcComm.commDBMan.AddActivity(new ActivityModel { LogKey = ActivityLogKeys.EBPAIDCARDS, LogValue = numKzCards.ToString(), Details = "" });
				}
				// dtTo becomes the next start only when the run was not suspended, no HTTP call
				// failed and _ResMan reports success. Otherwise the per-page saved time stands.
				if (!ValrovexEnd.suspend && _ResMan.Success && !failed)
				{
					ebComm.ebDB.SaveLastGetOrdersUtc(dtTo);
				}
				else
				{
					log.Error("ValrovexEnd.suspend::009");
				}
				log.Info("end Ebay GetOrders! ");
				return;
			}
			catch (Exception exc)
			{
				log.Info("GetOrders:: " + exc.Message);
				return;
			}
		}

		/// <summary>
		/// Searches only the supplied list and never returns a listing outside it; database lookups
		/// are used just to find a guid to match within the list. It tries the SKU suffix, the hex
		/// id parsed from the SKU, the item id, the raw application data, the dashed UUID and
		/// finally the item id in the database, and returns null when none of them match.
		/// </summary>
		private eBayCard FoundEbayCartByItemID(eBayComm ebComm, List<eBayCard> ebcs, string itemId, string sku)
		{
			eBayCard ebcSingleCard = null;
			if (!string.IsNullOrEmpty(sku))
			{
				// ToString("X") gives uppercase hex, so id 26 matches only "KRZ=1A". The SKU ends
				// with the key, so "KRZ=1" does not match it. EndsWith is case-sensitive, so a
				// lowercase SKU falls through to the parse below.
				ebcSingleCard = ebcs.Where(p => p.card != null && sku.EndsWith("KRZ=" + p.card.dbId.ToString("X"))).FirstOrDefault();
				if (ebcSingleCard == null)
				{
					var strId = sku.Split(new string[] { "KRZ=" }, StringSplitOptions.None).LastOrDefault();
					var dbId = 0;
					if (!string.IsNullOrEmpty(strId) && int.TryParse(strId, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out dbId))
					{
						var card = ebComm.mcComm.dbMan.kdbCards.GetCardFromId(dbId);
						if (card != null)
						{
							ebcSingleCard = ebcs.Where(p => p.CardGuid == card.guid.ToString()).FirstOrDefault();
							if (ebcSingleCard == null)
							{
								var ebcLocal = ebComm.ebDB.GetEbayDataFromCardID(card.guid.ToString());
								if (ebcLocal != null)
								{
									ebcSingleCard = ebcs.Where(p => p.CardGuid == ebcLocal.CardGuid).FirstOrDefault();
								}
							}
						}
					}
				}
			}
			if (ebcSingleCard == null && !string.IsNullOrEmpty(itemId))
			{
				ebcSingleCard = ebcs.Where(p => itemId == p._eB_Id).FirstOrDefault();
				if (ebcSingleCard == null)
				{
					string uidApplicationDataxDec = GetApplicationDataByItemID(itemId);
					// Compares the raw application data with the listing UUID in "N" format, which
					// is 32 hex digits with no dashes.
					ebcSingleCard = ebcs.Where(p => uidApplicationDataxDec == p._eB_uuid.ToString("N")).FirstOrDefault();
					if (ebcSingleCard == null)
					{
						if (!string.IsNullOrEmpty(uidApplicationDataxDec))
						{
							// Same 8-4-4-4-12 reformat as in GetOrders_New; it needs at least 32
							// characters.
							var uuIDString = string.Format("{0}-{1}-{2}-{3}-{4}", uidApplicationDataxDec.Substring(0, 8), uidApplicationDataxDec.Substring(8, 4), uidApplicationDataxDec.Substring(12, 4), uidApplicationDataxDec.Substring(16, 4), uidApplicationDataxDec.Substring(20, 12));
							var ebcLocal = ebComm.ebDB.GetEbayDataFromEbayUUID(uuIDString);
							if (ebcLocal != null)
							{
								ebcSingleCard = ebcs.Where(p => p.CardGuid == ebcLocal.CardGuid).FirstOrDefault();
							}
						}
						if (ebcSingleCard == null)
						{
							var ebcLocal = ebComm.ebDB.GetEbayDataFromEbayID(itemId);
							if (ebcLocal != null)
							{
								ebcSingleCard = ebcs.Where(p => p.CardGuid == ebcLocal.CardGuid).FirstOrDefault();
							}
						}
					}
				}
			}
			return ebcSingleCard;
		}

		/// <summary>
		/// Handles an unpaid order given as the SOAP order type; it repeats the steps of the LMS
		/// feed overload below. All card updates share one transaction. Only cards not already SHP
		/// or SLD are set to SLD and reported as SOLD and awaiting payment, so fetching the same
		/// order again does not report it twice.
		/// </summary>
		private void HandleUncompleteOrder(EbaySoap.OrderType order, eBayComm ebComm)
		{
			var lm = LanguageManager.Instance;
			var transactionArr = order.TransactionArray;
			EBTitleManager ebMan = null;
			using (SqlCeTransaction cnTrans = ebComm.mcComm.dbMan.GetTransaction())
			{
				foreach (EbaySoap.TransactionType transaction in transactionArr)
				{
					if (!string.IsNullOrEmpty(transaction.Item.SKU))
					{
						if (transaction.Item.SKU.IndexOf("KRZ=") != -1 || transaction.Item.SKU.IndexOf("VALROVEX:") != -1)
						{
							var ebcSingleCard = ebComm.ebDB.GetEbayDataFromEbayID(transaction.Item.ItemID);
							if (ebcSingleCard != null)
							{
								ebcSingleCard.card = ebComm.mcComm.dbMan.kdbCards.GetCardFromGuid(ebcSingleCard.CardGuid,false);
								if (ebcSingleCard.card == null)
								{
									log.Warn("transaction.Item.ItemID was Sold on eBay (NOT COMPLETE) but not found in card Database:" + ebcSingleCard.CardGuid);
								}
								else
								{
									if (ebcSingleCard.card.SaleStatus != "SHP" && ebcSingleCard.card.SaleStatus != "SLD")
									{
										ebComm.mcComm.dbMan.kdbCards.UpdateCardStatus(ebcSingleCard.card.guid, "SLD", ebcSingleCard.card.storeBox, ebcSingleCard.card.SaleStatus, cnTrans);
										var usdRate = _ebInt.GetSavedUSDToLocalRate(transaction.TransactionPrice.currencyID.ToString());
										if (usdRate == 0)
											usdRate = 1;
										ebcSingleCard.AmountPaid = (double)transaction.TransactionPrice.Value / usdRate;

										// The title manager is created once per call, and only
										// when a card has to be reported.
										if (ebMan == null) ebMan = new EBTitleManager(iniEbay);
										var op = new CommOtherOperation();
										op.Operation = "SOLD";
										// The description links to the card by guid and shows its
										// eBay title and the amount with two decimals.
										op.Description = "<a href='card://" + ebcSingleCard.card.guid.ToString() + "'>" + ebMan.eBayTitle(ebcSingleCard.card) + "</a><br>" + ebcSingleCard.AmountPaid.ToString("F2");
										op.Status = lm.GetAppText("WaitPay");
										ebComm.mcComm.commEbayMan.reportNewOperation(op);
									}
								}
							}
							else
							{
								log.Warn("transaction.Item.ItemID was Sold on eBay (NOT COMPLETE) but not found in local Listing Database:" + transaction.Item.ItemID);
							}
						}
					}
				}
				// Reached only after every transaction is handled; an exception before it leaves
				// the transaction to the using block's disposal.
				ebComm.mcComm.dbMan.EndTransaction(cnTrans);
			}
		}
		/// <summary>
		/// Version for the LMS feed order type, the one GetOrders_New calls. Same rules as the SOAP
		/// overload: only cards not already SHP or SLD are changed and reported.
		/// </summary>
		private void HandleUncompleteOrder(Valrovex.CommLib.eBay.Models.LMSFeedXMLs.OrderType order, eBayComm ebComm)
		{
			var lm = LanguageManager.Instance;
			LMSFeed.TransactionType[] transactionArr = order.TransactionArray;
			EBTitleManager ebMan = null;
			using (SqlCeTransaction cnTrans = ebComm.mcComm.dbMan.GetTransaction())
			{
				foreach (var transaction in transactionArr)
				{
					if (!string.IsNullOrEmpty(transaction.Item.SKU))
					{
						if (transaction.Item.SKU.IndexOf("KRZ=") != -1 || transaction.Item.SKU.IndexOf("VALROVEX:") != -1)
						{
							var ebcSingleCard = ebComm.ebDB.GetEbayDataFromEbayID(transaction.Item.ItemID);
							if (ebcSingleCard != null)
							{
								ebcSingleCard.card = ebComm.mcComm.dbMan.kdbCards.GetCardFromGuid(ebcSingleCard.CardGuid, false);
								if (ebcSingleCard.card == null)
								{
									log.Warn("transaction.Item.ItemID was Sold on eBay (NOT COMPLETE) but not found in card Database:" + ebcSingleCard.CardGuid);
								}
								else
								{
									if (ebcSingleCard.card.SaleStatus != "SHP" && ebcSingleCard.card.SaleStatus != "SLD")
									{
										ebComm.mcComm.dbMan.kdbCards.UpdateCardStatus(ebcSingleCard.card.guid, "SLD", ebcSingleCard.card.storeBox, ebcSingleCard.card.SaleStatus, cnTrans);
										var usdRate = _ebInt.GetSavedUSDToLocalRate(transaction.TransactionPrice.currencyID.ToString());
										if (usdRate == 0)
											usdRate = 1;
										ebcSingleCard.AmountPaid = (double)transaction.TransactionPrice.Value / usdRate;

										if (ebMan == null) ebMan = new EBTitleManager(iniEbay);
										var op = new CommOtherOperation();
										op.Operation = "SOLD";
										op.Description = "<a href='card://" + ebcSingleCard.card.guid.ToString() + "'>" + ebMan.eBayTitle(ebcSingleCard.card) + "</a><br>" + ebcSingleCard.AmountPaid.ToString("F2");
										op.Status = lm.GetAppText("WaitPay");
										ebComm.mcComm.commEbayMan.reportNewOperation(op);
									}
								}
							}
							else
							{
								log.Warn("transaction.Item.ItemID was Sold on eBay (NOT COMPLETE) but not found in local Listing Database:" + transaction.Item.ItemID);
							}
						}
					}
				}
				ebComm.mcComm.dbMan.EndTransaction(cnTrans);
			}
		}

		/// <summary>
		/// Reloads each card by guid and changes its status only when it differs from newStatus,
		/// using one transaction on each of the two databases. An outgoing EK record is saved
		/// unless the card was SLD before the change. Example: a card going from SLD to SHP is
		/// updated with no EK record, while a card in any other state going to SLD gets one.
		/// </summary>
		private void ChangeCardsStatuses(List<eBayCard> ebayCards, eBayComm ebComm, string newStatus)
		{

			using (var cnTrans = ebComm.mcComm.commDBMan.GetTransaction())
			{
				using (var ccTrans = ebComm.mcComm.dbMan.GetTransaction())
				{
					foreach (var itm in ebayCards)
					{
						var card = ebComm.mcComm.dbMan.kdbCards.GetCardFromGuid(itm.card.guidTxt, false);
						if (card != null)
						{
							if (card.SaleStatus != newStatus)
							{
								ebComm.mcComm.dbMan.kdbCards.UpdateCardStatus(card.guid, newStatus, card.storeBox, card.SaleStatus, ccTrans);
								if (card.SaleStatus != "SLD")
								{
									ebComm.mcComm.commDBMan.SaveOutComm(card.guid, "EK", cnTrans);
								}
							}
						}
					}
					// Both transactions end only after every card is handled, the card database
					// one first.
					ebComm.mcComm.dbMan.EndTransaction(ccTrans);
					ebComm.mcComm.commDBMan.EndTransaction(cnTrans);
				}
			}
		}
	}
}
