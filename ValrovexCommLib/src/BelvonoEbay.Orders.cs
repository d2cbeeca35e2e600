/*
 * Imports paid eBay orders into the local database, one page of results at a time, over a time
 * window that starts at the last saved sync point. Each order's items are matched to local listing
 * records through a chain of lookups. A first-time order is saved with its line items, notes and
 * card sold prices, and its cards are marked sold or shipped. An existing order only takes
 * shipping updates. After each page the sync point is moved forward, and after a full run without
 * suspension or call failure it is set to the window end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valrovex.PelritixLib;
using Valrovex.DB;
using Valrovex.DB.Helpers;
using eBay.Service.Call;
using System.Globalization;
using System.Data.SqlServerCe;

using eBay.Service.Core.Soap;
using System.Threading.Tasks;
using eBay.Service.Core.Sdk;
using Microsoft.Win32;
using System.Text;
using log4net;

using GarteLix.Models;
using GarteLix;

namespace Valrovex.CommLib
{
	public partial class BelvonoEbay
	{
		/// <summary>
		/// Pulls paid orders modified since utcDtFrom, one page at a time, and turns those holding
		/// Valrovex-listed cards into local orders. Exceptions from the whole run are only logged
		/// and never reach the caller.
		/// </summary>
		public void GetOrders(DateTime utcDtFrom, eBayComm ebComm)
		{
			try
			{
				String callName = "GetOrders";
				GetOrdersCall apiCall = new GetOrdersCall(apiContext);
				int paidCards = 0;
				int pageNum = 0;

				apiCall.DetailLevelList = new DetailLevelCodeTypeCollection();
				apiCall.DetailLevelList.Add(DetailLevelCodeType.ReturnAll);
				// The start is moved back two minutes so that orders changed just before the last
				// saved point are fetched again; repeats are caught later by the invoice lookup.
				apiCall.ModTimeFrom = utcDtFrom.AddMinutes(-2);
				if ((DateTime.UtcNow.Subtract(apiCall.ModTimeFrom).TotalDays) > 60) //Ebay allows date to be back only 60 back
				{
					apiCall.ModTimeFrom = DateTime.UtcNow.Subtract(new TimeSpan(60, 0, 0, 0));
				}
				// The end stops five minutes before now, and the window is capped at five days
				// after the start. For example, a start ten days ago gives an end five days ago,
				// and the next run picks up from there.
				apiCall.ModTimeTo = DateTime.UtcNow.AddMinutes(-5);
				if ((apiCall.ModTimeTo.Subtract(apiCall.ModTimeFrom).TotalDays) > 5) //maximum range is 30 days, lets be 5 for now
				{
					apiCall.ModTimeTo = apiCall.ModTimeFrom.Add(new TimeSpan(5, 0, 0, 0));
				}
				log.Info("Ebay GetOrders from " + apiCall.ModTimeFrom.ToString() + " to " + apiCall.ModTimeTo.ToString());

				apiCall.Pagination = new PaginationType();
				apiCall.Pagination.EntriesPerPage = 25; //orders per page
				// pageNum holds the total page count and stays 0 until the first call succeeds, so
				// the loop condition only lets more pages run once a response has set it. For
				// example, 60 orders at 25 per page give 3 pages.
				int pageNumber = 1;
				do
				{
					apiCall.Pagination.PageNumber = pageNumber;

					log.Info("pageNum: " + pageNumber + ". TotPages: " + pageNum);
					try
					{ 
						var doc = apiCall.ApiRequest;
						apiCall.Execute();
						_ResMan.HandleSuccess(callName);
					}
					catch (Exception e)
					{
						log.Info("apiCall Exception: " + e.Message);
						_ResMan.HandleEbayException(callName, e, apiCall);
					}
					// Both the success and exception paths set _ResMan, so a failed call stops
					// paging here; it also leaves _ResMan.Success false, which skips the final
					// sync-point save.
					if (!_ResMan.Success)
					{
						break;
					}
					pageNum = apiCall.PaginationResult.TotalNumberOfPages;


					if (apiCall.ApiResponse.OrderArray.Count != 0)
					{
						// lstDate ends up as the last-modified time of the last order on the page,
						// and it is saved once the page is done. This keeps the progress of an
						// interrupted run.
						DateTime lstDate = utcDtFrom;
						var lng = LanguageManager.Instance;

						foreach (OrderType orderType in apiCall.ApiResponse.OrderArray)
						{
							lstDate = orderType.CheckoutStatus.LastModifiedTime;
							// Only complete checkouts with a paid time are imported; incomplete
							// and pending ones go to HandleUncompleteOrder, and every other status
							// is skipped.
							if (orderType.CheckoutStatus.Status == CompleteStatusCodeType.Complete && orderType.PaidTimeSpecified)
							{
								int cards = 0;
								int others = 0;
								int otherskrz = 0;
								bool newOrder = false;
								bool updatedOrder = false;
								List<DB.eBayCard> ebCards = new List<DB.eBayCard>();
								foreach (TransactionType trans in orderType.TransactionArray)
								{
									if (trans.Item.SKU != null)
									{
										// Only SKUs tagged "KRZ=" or "VALROVEX:" count as cards
										// from this application; every other item, including one
										// with no SKU, only adds to others.
										if (trans.Item.SKU.IndexOf("KRZ=") != -1 || trans.Item.SKU.IndexOf("VALROVEX:") != -1)
										{
											//It is an order of at least one card that was uploaded from Valrovex									
											cards++;
											// A card is looked up first by item ID; the steps
											// below are fallbacks, tried only while the lookup is
											// still null.
											DB.eBayCard eBayCard = ebComm.ebDB.GetEbayDataFromEbayID(trans.Item.ItemID);

											//Probably this eBayCard was not uploaded with the new Comm code using Revise
											if (eBayCard == null)
											{
												string aid = GetApplicationDataByItemID(trans.Item.ItemID);
												if (!string.IsNullOrEmpty(aid))
												{
													// The application data is reshaped into 8-4-4-4-12
													// GUID form, so it must be at least 32 characters; a
													// shorter value throws, and the outer catch then
													// ends the whole run.
													string ebUUID = string.Format("{0}-{1}-{2}-{3}-{4}", aid.Substring(0, 8),aid.Substring(8, 4),aid.Substring(12, 4),aid.Substring(16, 4),aid.Substring(20, 12));
													eBayCard = ebComm.ebDB.GetEbayDataFromEbayUUID(ebUUID);
												}
												if (eBayCard == null)
												{
													// The text after the last "KRZ=" is parsed as a hex
													// card Id. For example, "KRZ=1A" gives 26. A SKU
													// without "KRZ=" comes back whole from Split and is
													// parsed as it stands.
													string guidEnc = trans.Item.SKU.Split(new string[] { "KRZ=" }, StringSplitOptions.None).LastOrDefault();
													int Id;
													if (!string.IsNullOrEmpty(guidEnc) && int.TryParse(guidEnc, NumberStyles.HexNumber, CultureInfo.InvariantCulture,out Id))
													{
														Card c = ebComm.mcComm.dbMan.kdbCards.GetCardFromId(Id);	
														if (c != null)
														{
															eBayCard = ebComm.ebDB.GetEbayDataFromCardID(c.guid.ToString());
														}
														else { log.Info("card not founded for HexNumber: " + guidEnc + "SKU: " + trans.Item.SKU); 
														}
													}
												}
											}
											if (eBayCard == null)
											{
												log.Warn("transaction.Item.ItemID was Sold on eBay but not found in local Listing Database:" + trans.Item.ItemID);


												// This is the last fallback: a card this application
												// added for the item. When it is found, the sale is
												// still imported, but an ERROR operation is reported
												// with both IDs.
												Guid cardId = ebComm.ebDB.FindAddedCardFromEBItemId(trans.Item.ItemID);
												if (cardId != Guid.Empty) //then we have a card that we added 
												{
													Card cardDB = new Card(cardId);

													eBayCard = ebComm.ebDB.GetEbayData(cardDB);
													if (eBayCard != null)
													{														
														CommOtherOperation ebOp = new CommOtherOperation();
														ebOp.Operation = "ERROR";
														ebOp.Description = string.Format(lng.GetAppText("EBSldBadId"), cardId.ToString(), trans.Item.ItemID);
														ebOp.Status = lng.GetCommonText("ERR");
														ebComm.mcComm.commEbayMan.reportNewOperation(ebOp);
													}
												}
											}
											if (eBayCard != null)
											{
												// Prices are divided by the saved rate for the
												// currency to get the local amount. A rate of 0
												// falls back to 1, as for the order total below.
												double conv = _ebInt.GetSavedUSDToLocalRate(trans.TransactionPrice.currencyID.ToString());
												if (conv == 0)
													conv = 1;
												// For example, a price of 20 at a saved rate of 1.25
												// gives an AmountPaid of 16.
												eBayCard.AmountPaid = trans.TransactionPrice.Value / conv;
												eBayCard._eB_TrId = trans.TransactionID;
												eBayCard._eB_End = lstDate;
												ebCards.Add(eBayCard);
											}
											else
											{
												// A card-tagged item that cannot be matched is
												// counted apart. This count alone is enough to
												// import the order, which then gets no line item for
												// that item and a note with the count.
												otherskrz++;
												CommOtherOperation ebOp = new CommOtherOperation();
												ebOp.Operation = "ERROR";
												ebOp.Description = string.Format(lng.GetAppText("EBSldNotFound"), trans.Item.ItemID);
												ebOp.Status = lng.GetCommonText("ERR");
												ebComm.mcComm.commEbayMan.reportNewOperation(ebOp);
											}
										}
										else
											others++;

									}
									else
										others++;
								}

								if (cards > 0 || otherskrz > 0) //if there is cards sold and they come from valrovex
								{
									// The invoice key "EB:" plus the eBay order ID keeps an order
									// from being created twice across overlapping windows; an
									// order that already exists only gets the shipping update
									// below.
									Valrovex.DB.Order order = ebComm.mcComm.dbMan.kdbOrders.GetOrderFromInvoice("EB:" + orderType.OrderID);
									if (order == null)
									{
										StringBuilder notes = new StringBuilder();
										newOrder = true;
										order = new DB.Order();
										order.Origin = "EBAY";
										order.wo.invoiceNumber = "EB:" + orderType.OrderID;
										order.wo.orderId = Guid.NewGuid();
										order.wo.orderDate = orderType.CreatedTime;
										order.wo.buyerAccountId = ebComm.ebDB.GetBuyerFromEbayUserId(orderType.BuyerUserID);
										order.wo.buyerUsername = orderType.BuyerUserID;
										order.wo.buyerFullName = orderType.ShippingAddress.Name;
										order.wo.shippingAddress.addressLine1 = orderType.ShippingAddress.Street1;
										order.wo.shippingAddress.addressLine2 = orderType.ShippingAddress.Street2;
										order.wo.shippingAddress.city = orderType.ShippingAddress.CityName;
										order.wo.shippingAddress.state = orderType.ShippingAddress.StateOrProvince;
										order.wo.shippingAddress.postalCode = orderType.ShippingAddress.PostalCode;
										order.wo.shippingAddress.countryCode = orderType.ShippingAddress.Country.ToString();
										double conv = _ebInt.GetSavedUSDToLocalRate(orderType.Total.currencyID.ToString());
										if (conv == 0)
										{
											log.Warn("Currency not found in eBmap.ini (possible corruption): " + orderType.Total.currencyID.ToString());
											conv = 1;
										}
										// Both amounts use the order total's currency rate, so
										// shipping is whatever the total holds beyond the
										// subtotal. For example, a total of 30 and a subtotal of
										// 25 at rate 1 give 5.
										order.wo.subTotal = (decimal)(orderType.Subtotal.Value / conv);
										order.wo.totalAmount = (decimal)(orderType.Total.Value / conv);
										order.wo.shippingCost = order.wo.totalAmount - order.wo.subTotal;
										if (orderType.AdjustmentAmount.Value != 0.0)
										{
											notes.AppendLine(lng.GetAppText("EBOAdjAmt") + " " + orderType.AdjustmentAmount.Value.ToString("F2") + " " + orderType.AdjustmentAmount.currencyID.ToString());
										}
										if (orderType.ShippingServiceSelected.ShippingServiceCost != null)
										{
											double convcost = _ebInt.GetSavedUSDToLocalRate(orderType.ShippingServiceSelected.ShippingServiceCost.currencyID.ToString());
											if (convcost == 0)
												convcost = 1;
											decimal shipCost = (decimal)(orderType.ShippingServiceSelected.ShippingServiceCost.Value / convcost);
										}
										order.wo.isPaid = true;
										if (orderType.CheckoutStatus.PaymentMethod == BuyerPaymentMethodCodeType.PayPal || orderType.CheckoutStatus.PaymentMethod == BuyerPaymentMethodCodeType.PayPalCredit)
											order.wo.isPayPal = true;
										else
											notes.AppendLine(lng.GetAppText("EBOPayType") + " " + orderType.CheckoutStatus.PaymentMethod.ToString());

										if (others > 0)
										{
											notes.AppendLine(lng.GetAppText("EBOOtherItems"));
										}
										if (otherskrz > 0)
										{
											notes.AppendLine(string.Format(lng.GetAppText("EBSldBug"), otherskrz));
										}

										// Only matched cards become line items, so the array can
										// be shorter than the number of card-tagged items, or
										// empty.
										order.wo.lineItems = new WebOrderItems[ebCards.Count];
										int index = 0;
										foreach (DB.eBayCard ebCard in ebCards)
										{
											order.wo.lineItems[index] = new Valrovex.PelritixLib.WebOrderItems();
											order.wo.lineItems[index].cardId = ebCard.card.guid;
											order.wo.lineItems[index].amount = (decimal)ebCard.AmountPaid;
											index++;
											// This status is set only on the in-memory records; it
											// reaches storage when SaveEbayData runs for new
											// orders.
											ebCard.status = "SOLD";
										}
										if (!String.IsNullOrEmpty(orderType.BuyerCheckoutMessage))
											notes.AppendLine(lng.GetAppText("EBOBuyMsg") + " " + orderType.BuyerCheckoutMessage);

										foreach (ExternalTransactionType externalTransactionType in orderType.ExternalTransaction)
										{
											log.Info("External TransactionID: " + externalTransactionType.ExternalTransactionID);
											log.Info("External Transaction Time: " + externalTransactionType.ExternalTransactionTime.ToString());
											log.Info("Payment/Refund Amount: " + externalTransactionType.PaymentOrRefundAmount.Value.ToString() + " " + externalTransactionType.PaymentOrRefundAmount.currencyID.ToString());
										}
										ShippingServiceOptionsType ShippingServiceSelected = orderType.ShippingServiceSelected;
										if (ShippingServiceSelected != null && !String.IsNullOrEmpty(ShippingServiceSelected.ShippingService))
											notes.AppendLine(lng.GetAppText("EBOShpSrv") + " " + ShippingServiceSelected.ShippingService);

										// The history entry is added only when there is at least
										// one note, and UpdateOrderNotes runs only when History
										// was set.
										if (notes.Length > 0)
										{
											OrderHistory history = new OrderHistory();
											history.dt = DateTime.Now;
											history.Notes = notes.ToString();
											history.modified = true;
											order.History = new List<OrderHistory>();
											order.History.Add(history);
										}
									}

									// This runs for new and existing orders alike. The isShipped
									// check makes sure a later run does not update an order that
									// is already marked shipped.
									if (orderType.ShippedTimeSpecified && !order.wo.isShipped)
									{
										order.wo.isShipped = true;
										order.wo.shippingDate = orderType.ShippedTime;
										updatedOrder = true;
									}
									if (newOrder)
									{
										// The order is saved first; then the sold prices of all
										// line-item cards are written inside one transaction.
										ebComm.mcComm.dbMan.kdbOrders.SaveOrderFromWeb(order.wo, "EBAY");

										if (order.wo.lineItems != null && order.wo.lineItems.Count() > 0)
										{
											using (SqlCeTransaction trn = ebComm.mcComm.dbMan.GetTransaction())
											{
												foreach (var row in order.wo.lineItems)
												{
													ebComm.mcComm.dbMan.kdbCards.UpdateCardSoldPrice(row.cardId, (float)row.amount, trn);
												}
												ebComm.mcComm.dbMan.EndTransaction(trn);
											}

										}
										if(order.History != null)
											ebComm.mcComm.dbMan.kdbOrders.UpdateOrderNotes(order);
										ebComm.ebDB.SaveEbayData(ebCards, false, ebComm.EBTN, null);
										// A new order that eBay already reports as shipped goes
										// straight to SHP; otherwise its cards become SLD and the
										// order is queued with "SO".
										string newStatus = order.wo.isShipped ? "SHP" : "SLD";
										ChangeCardsStatuses(ebCards, ebComm, newStatus);
										CommOtherOperation ebOp = new CommOtherOperation();
										ebOp.Operation = "PAID";
										ebOp.Description = "<a href='paid://" + order.wo.orderId.ToString() + "'>" + lng.GetAppText("Shipping") + "</a>";
										ebOp.Status = lng.GetAppText("ToShip");
										ebComm.mcComm.commEbayMan.reportNewOperation(ebOp);
										paidCards += ebCards.Count;
										if (!order.wo.isShipped)
											ebComm.mcComm.commDBMan.SaveInComm(order.wo.orderId, "SO");

										if (order.wo.lineItems != null && order.wo.lineItems.Length > 0)
										{
											// The notification is started without awaiting it, so
											// its result and any failure do not hold up the
											// import.
											Task.Run(() => { return ebComm.mcComm.seller.apiCallService.EBaySoldCardNotificationAsync(order.wo.lineItems.Length, (float)order.wo.totalAmount); });
										}
										if (order.History != null)
											if (order.History.Count > 1)
												ebComm.mcComm.dbMan.kdbOrders.UpdateOrderNotes(order);

									}
									// A newly shipped order is saved again. Cards of an existing
									// order move to SHP here, while a new order's cards already
									// got their status above.
									if (updatedOrder)
									{
										ebComm.mcComm.dbMan.kdbOrders.UpdateOrder(order);
										if (!newOrder)
											ChangeCardsStatuses(ebCards, ebComm, "SHP");
									}
								}
							}
							else if (orderType.CheckoutStatus.Status == CompleteStatusCodeType.Incomplete || orderType.CheckoutStatus.Status == CompleteStatusCodeType.Pending)
							{
								HandleUncompleteOrder(orderType, ebComm);
							}
						}
						ebComm.ebDB.SaveLastGetOrdersUtc(lstDate);
					}

					// Suspension is checked once per page, after that page's sync point is saved.
					if (ValrovexEnd.suspend)
					{
						log.Error("ValrovexEnd.suspend::008");
						break;
					}
					pageNumber++;

				} while (pageNumber <= pageNum);
				if (paidCards > 0)
				{
					ebComm.mcComm.commDBMan.AddActivity(new ActivityModel() { LogKey = ActivityLogKeys.EBPAIDCARDS, LogValue = paidCards.ToString(), Details = Sql.ActivityDetailsImportOrders });
				}
				// The window end is saved as the next start only when the run ends without
				// suspension and the last call succeeded; otherwise the last per-page date stays.
				if (!ValrovexEnd.suspend && _ResMan.Success)
				{
					ebComm.ebDB.SaveLastGetOrdersUtc(apiCall.ModTimeTo);
				}
				else
				{
					log.Error("ValrovexEnd.suspend::009");
				}
				log.Info("end Ebay GetOrders! ");

			}
			catch (Exception e)
			{
				// Anything thrown during the run, lookup failures included, ends it here and is
				// only logged, so the caller never sees it.
				log.Info("GetOrders:: " + e.Message);
			}
		}

	}
}
