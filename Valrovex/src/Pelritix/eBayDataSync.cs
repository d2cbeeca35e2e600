/*
 * Reconciles local card records with the seller's eBay listings as a cancellable long task. Start
 * awaits DoSyncData on a worker thread. DoSyncData pulls every listing whose end time lies within
 * 35 days either side of now, through GetAllSellerItems and the paged GetSellerItemsByDatetimes.
 * It keeps only active listings whose SKU holds KRZ=, and only the latest one per SKU. Each active
 * local eBay card is then matched by SKU, and its sale status, listing status, eBay item ID and
 * uuid are brought in line. Cancel sets _stopJob, which ends the download loop and the card loop
 * and also mutes DisplayMessage.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Valrovex.CommLib.eBay;
using Valrovex.CommLib.eBay.Models;
using Valrovex.CommLib.eBay.Models.LMSFeedXMLs;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Valrovex.Lib;
using log4net;

namespace Valrovex.Pelritix
{
	public class eBayDataSync : LongTask
	{
		/// <summary>
		/// Gives access to dbMan, for card statuses and transactions, and to EBayDB, for the local
		/// eBay listing records.
		/// </summary>
		private readonly MCMain _mcMain;
		private string clipboardtext;
		private bool _cancelWork;
		private static readonly ILog log = LogManager.GetLogger("eBayDataSync");
		public int EndNum;

		public eBayDataSync(MCMain mcMain)
		{
			_mcMain = mcMain;
		}

		public override async void Start(LongWork longwork)
		{
			try
			{
				base.Start(longwork);
				SetWaitText("eBay data synchronization. Depending on number of cards! this can take many minutes...");

				// DoSyncData runs off the calling thread. When Start is called from the UI thread,
				// execution resumes there after the await, which the Clipboard call needs because
				// it requires an STA thread.
				await Task.Factory.StartNew(DoSyncData);
				if (clipboardtext != null)
				{
					Clipboard.SetText(clipboardtext, TextDataFormat.Text);
				}
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				// Rethrows the wrapped inner exception so the caller sees the underlying failure
				// rather than the reflection wrapper.
				throw e.InnerException;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Only raises flags. The worker checks them between pages and between cards, so a page
		/// request or a card update that is already under way finishes first.
		/// </summary>
		public override void Cancel()
		{
			_cancelWork = _stopJob = true;
		}



		private void DoSyncData()
		{
			DisplayMessage("Progress Start!");
			//Get all the cards from ebay ending within the date range

			List<SellerItemResponse> allItems = GetAllSellerItems();

			log.Info("Total cards imported from eBay::" + allItems.Count().ToString());

			//filter items to get just the active ones uploaded by this program: SKU contains KRZ=
			List<SellerItemResponse> listingSkuKeys = allItems.Where(p => !string.IsNullOrEmpty(p.SKU) && (p.SKU.ToUpper().Contains("KRZ=") && p.SellingStatus.ListingStatus == ListingStatusCodeType.Active)).ToList();

			// A cancel during the download skips all reconciliation, since
			// GetSellerItemsByDatetimes then returns only the pages loaded so far.
			if (!_stopJob)
			{
				//get the final list just with the last card 
				List<SellerItemResponse> listEbayCards = listingSkuKeys.GroupBy(item => item.SKU).ToList().Select(group => group.OrderByDescending(item => item.ListingDetails.EndTime).FirstOrDefault()).Where(item => item != null).ToList();

				//Get the active cards available at Pelritix which were uploaded to eBay
				List<Card> cards = _mcMain.dbMan.kdbCards.GetActiveEbayCards();

				// Checks allItems, not the filtered list. If eBay returned any listing at all,
				// every local card is visited, and one with no active listing is reset. If the
				// download came back empty, for instance after an error caught in
				// GetAllSellerItems, nothing is reset.
				if (allItems.Any())
				{
					log.Info("Get all local cards and validate it one by one with eBay cards::");
					DisplayMessage("Get all local cards and validate it one by one with eBay cards::");

					foreach (Card card in cards)
					{
						DisplayMessage("Processing and saving data for: " + card.storeBox.ToStringNiceP() + " KRZ=" + card.dbId.ToString("X"));
						log.Info("Processing and saving data for: " + card.storeBox.ToStringNiceP() + " KRZ=" + card.dbId.ToString("X"));

						DB.eBayCard ebayCard = _mcMain.EBayDB.GetEbayData(card);

						// Cards without a local eBay record are passed over, apart from the cancel
						// check.
						if (ebayCard != null)
						{
							// SKU key is "KRZ=" plus the dbId in upper-case hex, e.g. dbId 255
							// gives "KRZ=FF". The SKU ends with the key, so KRZ=F does not match
							// KRZ=FF; matching upper-cases both sides and takes the first hit.
							string cardSku = "KRZ=" + ebayCard.card.dbId.ToString("X");

							// listEbayCards holds one listing per SKU, the one with the latest end
							// time. SKU is never null here because the filter dropped empty SKUs.
							SellerItemResponse eBayItems = listEbayCards.Where(p => p.SKU.ToUpper().EndsWith(cardSku.ToUpper())).FirstOrDefault();
							// No active listing. The card goes back to RDY, and a FIXED or AUCTION
							// listing record is marked NOT; other listing statuses are left as
							// they are.
							if (eBayItems == null)
							{
								//if the card is not in the list of active eBay items then the card status with the sku should set to Rdy
								if (ebayCard.card.SaleStatus != "RDY")
								{
									// The status update and EndTransaction share one transaction
									// per card, which the using block disposes afterwards.
									using (var transaction = _mcMain.dbMan.GetTransaction())
									{
										_mcMain.dbMan.kdbCards.UpdateCardStatus(ebayCard.card.guid, "RDY", ebayCard.card.storeBox, ebayCard.card.SaleStatus, transaction);
										_mcMain.dbMan.EndTransaction(transaction);

										log.Info("the card status for the card guid: " + ebayCard.card.guid + " has been modified from:" + ebayCard.card.SaleStatus + " To: RDY");
									}
								}

								if (string.Equals(ebayCard.status, "FIXED", StringComparison.OrdinalIgnoreCase) || string.Equals(ebayCard.status, "AUCTION", StringComparison.OrdinalIgnoreCase))
								{
									_mcMain.EBayDB.UpdateExpiredStatus(ebayCard.dbId, "NOT");

									log.Info("the listing card status for the dbId: " + ebayCard.dbId.ToString() + " has been modified from:" + ebayCard.status + " To: NOT");
								}
							}
							else
							{
								// Without ListingDetails, status reconciliation is skipped, but
								// the ID and uuid checks below still run. Listing types other than
								// fixed-price and Chinese (auction) leave both statuses unchanged.
								if (eBayItems.ListingDetails != null)
								{
									///8. FixedPriceItem
									///1. Chinese ( auction ) 
									if (eBayItems.ListingType == ListingTypeCodeType.FixedPriceItem)
									{
										//Update the card to EBF if the card is in ready sales or empty because it could be updated manually
										if (ebayCard.card.SaleStatus != "EBF")
										{
											using (var transaction = _mcMain.dbMan.GetTransaction())
											{
												_mcMain.dbMan.kdbCards.UpdateCardStatus(ebayCard.card.guid, "EBF", ebayCard.card.storeBox, ebayCard.card.SaleStatus, transaction);
												_mcMain.dbMan.EndTransaction(transaction);

												log.Info("the card status for the sku: " + eBayItems.SKU + " has been modified from:" + ebayCard.card.SaleStatus + " To: EBF");
												DisplayMessage("the card status for the sku: " + eBayItems.SKU + " has been modified from:" + ebayCard.card.SaleStatus + " To: EBF");
											}

											if (!string.Equals(ebayCard.status, "FIXED", StringComparison.OrdinalIgnoreCase))
											{
												_mcMain.EBayDB.UpdateExpiredStatus(ebayCard.dbId, "FIXED");
												log.Info("the listing card status for the sku: " + eBayItems.SKU + " has been modified from:" + ebayCard.status + " To: FIXED");
												DisplayMessage("the listing card status for the sku: " + eBayItems.SKU + " has been modified from:" + ebayCard.status + " To: FIXED");
											}
											else
											{
												log.Info("the listing card status for the sku: " + eBayItems.SKU + " is Already FIXED and no modification is required");
												DisplayMessage("the listing card status for the sku: " + eBayItems.SKU + " is Already FIXED and no modification is required");
											}
										}
										else
										{
											// The sale status is already EBF, so only the listing
											// record is corrected. This uses an exact,
											// case-sensitive comparison, unlike the branch above,
											// so a stored "fixed" is rewritten to FIXED here.
											if (ebayCard.status != "FIXED")
											{
												_mcMain.EBayDB.UpdateExpiredStatus(ebayCard.dbId, "FIXED");
											}
											log.Info("the card status for the sku: " + eBayItems.SKU + " is: " + ebayCard.card.ActualSaleStatus + " and no modification is required");
											DisplayMessage("the card status for the sku: " + eBayItems.SKU + " is: " + ebayCard.card.ActualSaleStatus + " and no modification is required");
										}
									}
									else if (eBayItems.ListingType == ListingTypeCodeType.Chinese)
									{
										//Update the card to EBA if the card is in ready sales or empty because it could be updated manually
										if (ebayCard.card.SaleStatus != "EBA")
										{
											// Mirrors the fixed-price path, with EBA as the sale
											// status and AUCTION as the listing status.
											using (var transaction = _mcMain.dbMan.GetTransaction())
											{
												_mcMain.dbMan.kdbCards.UpdateCardStatus(ebayCard.card.guid, "EBA", ebayCard.card.storeBox, ebayCard.card.SaleStatus, transaction);
												_mcMain.dbMan.EndTransaction(transaction);

												log.Info("the card status for the sku: " + eBayItems.SKU + " has been modified from:" + ebayCard.card.SaleStatus + " To: EBA");
												DisplayMessage("the card status for the sku: " + eBayItems.SKU + " has been modified from:" + ebayCard.card.SaleStatus + " To: EBA");
											}

											if (!string.Equals(ebayCard.status, "AUCTION", StringComparison.OrdinalIgnoreCase))
											{
												_mcMain.EBayDB.UpdateExpiredStatus(ebayCard.dbId, "AUCTION");
												log.Info("the listing card status for the sku: " + eBayItems.SKU + " has been modified from:" + ebayCard.status + " To: AUCTION");
												DisplayMessage("the listing card status for the sku: " + eBayItems.SKU + " has been modified from:" + ebayCard.status + " To: AUCTION");
											}
											else
											{
												log.Info("the listing card status for the sku: " + eBayItems.SKU + " is Already AUCTION and no modification is required");
												DisplayMessage("the listing card status for the sku: " + eBayItems.SKU + " is Already AUCTION and no modification is required");
											}
										}
										else
										{
											if (ebayCard.status != "AUCTION")
											{
												_mcMain.EBayDB.UpdateExpiredStatus(ebayCard.dbId, "AUCTION");
											}
											log.Info("the card status for the sku: " + eBayItems.SKU + " is: " + ebayCard.card.ActualSaleStatus + " and no modification is required");
											DisplayMessage("the card status for the sku: " + eBayItems.SKU + " is: " + ebayCard.card.ActualSaleStatus + " and no modification is required");
										}
									}
								}

								///update the ebayItem ID if it is Empty or wrong
								if (string.IsNullOrEmpty(ebayCard.eBayID))
								{
									// The empty case and the mismatched case both write eBay's
									// ItemID, so eBay's value wins.
									_mcMain.EBayDB.UpdateEbayId(new Guid(ebayCard.CardGuid), eBayItems.ItemID);

									log.Info("eBayId for this Sku " + eBayItems.SKU + " is Empty and is has been modified to" + eBayItems.ItemID);
									DisplayMessage("eBayId for this Sku " + eBayItems.SKU + " is Empty and is has been modified to" + eBayItems.ItemID);
								}
								else if (ebayCard.eBayID != eBayItems.ItemID)
								{
									_mcMain.EBayDB.UpdateEbayId(new Guid(ebayCard.CardGuid), eBayItems.ItemID);
									log.Info("eBayId for this Sku " + eBayItems.SKU + " is different with the local value " + ebayCard.eBayID + " and it has been update to " + eBayItems.ItemID);
									DisplayMessage("eBayId for this Sku " + eBayItems.SKU + " is different with the local value " + ebayCard.eBayID + " and it has been update to " + eBayItems.ItemID);
								}

								///update the _eB_uuid if it is Empty or wrong
								if (!string.IsNullOrEmpty(eBayItems.ApplicationData))
								{
									// _eB_uuid is a Guid but is compared with ApplicationData in
									// the lowercase 32-digit "N" form without hyphens. The
									// comparison is case-sensitive, so ApplicationData in any
									// other form counts as a mismatch and is written.
									if (ebayCard._eB_uuid == Guid.Empty)
									{
										_mcMain.EBayDB.UpdateEbayUUID(new Guid(ebayCard.CardGuid), eBayItems.ApplicationData);

										log.Info("_eB_uuid for this Sku " + eBayItems.SKU + " is Empty and is has been modified to" + eBayItems.ApplicationData);
										DisplayMessage("_eB_uuid for this Sku " + eBayItems.SKU + " is Empty and is has been modified to" + eBayItems.ApplicationData);
									}
									else if (ebayCard._eB_uuid.ToString("N") != eBayItems.ApplicationData)
									{
										_mcMain.EBayDB.UpdateEbayUUID(new Guid(ebayCard.CardGuid), eBayItems.ApplicationData);
										log.Info("_eB_uuid for this Sku " + eBayItems.SKU + " is different with the local value " + ebayCard._eB_uuid.ToString("N") + " and it has been update to " + eBayItems.ApplicationData);
										DisplayMessage("_eB_uuid for this Sku " + eBayItems.SKU + " is different with the local value " + ebayCard._eB_uuid.ToString("N") + " and it has been update to " + eBayItems.ApplicationData);
									}
								}
							}
						}

						// Cancel is checked after each card, so the card in progress is always
						// completed.
						if (_stopJob)
						{
							break;
						}
					}
				}
				DisplayMessage("Progress Completed! **** RESTART EVVAVIA ****");
				log.Info("Progress Completed!");
			}
		}

		/// <summary>
		/// allDays is the start and fromDays the end of a window from 35 days back to 35 days
		/// ahead. Download errors are shown and swallowed, leaving an empty list, which DoSyncData
		/// treats as nothing to reconcile.
		/// </summary>
		public List<SellerItemResponse> GetAllSellerItems()
		{
			DateTime allDays = DateTime.Now.AddDays(-35);
			DateTime fromDays = DateTime.Now.AddDays(35);
			List<SellerItemResponse> cardList = new List<SellerItemResponse>();

			DisplayMessage("Start downloading data from eBay!");

			try
			{
				DisplayMessage("Loading cards Endtime from: " + allDays.Date.ToString() + " to: " + fromDays.Date.ToString());
				cardList = GetSellerItemsByDatetimes(allDays, fromDays);
			}
			catch (Exception ex)
			{
				DisplayMessage("Error: " + ex.Message);
			}

			cardList = cardList.OrderByDescending(p => p.ItemID).ToList();
			return cardList;
		}

		private List<SellerItemResponse> GetSellerItemsByDatetimes(DateTime from, DateTime to)
		{
			int currentPage = 1;
			// Pages of 200. Downloading stops on a failed or empty page, when the reported total
			// is reached, or on cancel. A failed or empty page after earlier pages throws, so an
			// incomplete list is never reconciled.
			int numberOfItemsPerPage = 200;
			int totalEntriesCard = 0;
			bool finishDownload = false;
			List<SellerItemResponse> allCardsEBay = new List<SellerItemResponse>();
			bool displayTotalCards = true;
			double elapsedTotal = 0;

			do
			{
				DateTime before = DateTime.Now;
				GetSellerListResponse result = _mcMain.KE.GetSellerItemsByPagination(currentPage, numberOfItemsPerPage, from, to);

				if (result != null && result != null)
				{
					if ((result.Ack == AckCodeType.Success) && result.Items != null && result.Items.Any())
					{
						allCardsEBay.AddRange(result.Items);
					}
					else
					{
						if (allCardsEBay.Any()) throw new Exception("eBay page " + currentPage + " could not be loaded");
						finishDownload = true;
					}

					// The total is re-read from every page, so the loop condition and the time
					// estimate use the latest figure.
					totalEntriesCard = result.PaginationResult.TotalNumberOfEntries;

					if (displayTotalCards)
					{
						DisplayMessage("Total cards from eBay: " + totalEntriesCard.ToString());
						displayTotalCards = false;
					}
					DisplayMessage(allCardsEBay.Count().ToString() + "/" + totalEntriesCard.ToString() + " cards has been loaded.");
				}
				else
				{
					if (allCardsEBay.Any()) throw new Exception("eBay page " + currentPage + " could not be loaded");
					finishDownload = true;
				}

				var elapsed = DateTime.Now - before;
				elapsedTotal += elapsed.TotalSeconds;

				// avgSpeed is seconds per page so far. With 1,000 entries, 2 pages done and 6 s
				// elapsed, avgSpeed is 3 s and pagesRemaining is 1000/200 - 2 = 3, giving 9 s.
				// Integer division ignores a partial last page.
				double avgSpeed = elapsedTotal / currentPage;
				int pagesRemaining = (totalEntriesCard / numberOfItemsPerPage) - currentPage;
				TimeSpan timeRemaining = TimeSpan.FromSeconds(avgSpeed * pagesRemaining);
				// Casting TotalHours keeps hours above 24 rather than wrapping them into days.
				int hours = (int)timeRemaining.TotalHours;
				int minutes = timeRemaining.Minutes;
				int seconds = timeRemaining.Seconds;

				string waitText = string.Format("{0} hour{1} {2} minute{3} {4} second{5}", hours, hours != 1 ? "s" : "", minutes, minutes != 1 ? "s" : "", seconds, seconds != 1 ? "s" : "");

				SetWaitText($"Processed {allCardsEBay.Count}/{totalEntriesCard}. Estimated time remaining: {waitText}");

				currentPage++;

				// Cancel ends the loop after the current page and returns what was loaded, which
				// DoSyncData then ignores because it checks _stopJob.
				if (_stopJob)
				{
					finishDownload = true;
				}
			}
			while (!finishDownload && allCardsEBay.Count() < totalEntriesCard);

			return allCardsEBay;
		}

		/// <summary>
		/// Once cancelled, every progress message is dropped, including the completion message.
		/// </summary>
		private void DisplayMessage(string message)
		{
			if (!_stopJob)
			{
				AddMessage(message);
			}
		}
	}
}
