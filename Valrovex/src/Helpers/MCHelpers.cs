/*
 * Decides whether a seller's account is locked from the seller's web products, checks card
 * categories against a fixed list, detects a second running copy of the program, and sends a
 * notification when the seller first gets a pro product. SellerAccountIsLocked chains the product
 * checks in a fixed order. IsProProduct is tried first. Then IsFreeProduct and
 * IsValideFreeProduct, whose card limit comes from GetFreeCardTotalByProduct. Last comes
 * IsNotEBAY50ProductCase. The free-tier limit is the largest number following the "UNLOCK" prefix
 * in a product id, compared against the card count in the local database.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using log4net;
using log4net.Util;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Valrovex.Helpers
{
    public static class MCHelpers
    {
        /// <summary>
        /// Entries are uppercase and callers uppercase the category before comparing, so the match
        /// ignores the case of the card's category.
        /// </summary>
        public static IList<string> SupportedCadrs = new List<string>()
                {
                    "BASEBALL",
                    "FOOTBALL",
                    "BASKETBALL",
                    "HOCKEY",
                    "SOCCER",
                    "WRESTLING",
                    "RACING",
                    "POKEMON",
                    "MAGIC",
                    "LORCANA",
                    "ONEPIECE",
                    "YUGIOH"

                };

        /// <summary>
        /// Order matters: a pro product unlocks at once. An UNLOCK product decides the result by
        /// itself, so the EBAY check is reached only without one. Example: a seller with
        /// "UNLOCK100" and 150 cards is locked even if an active EBAY product also exists.
        /// </summary>
        public static bool SellerAccountIsLocked(MCMain mcMain)
        {
            if (MCHelpers.IsProProduct(mcMain.seller))
                return false;


            if (MCHelpers.IsFreeProduct(mcMain.seller))
            {
                if (MCHelpers.IsValideFreeProduct(mcMain))
                    return false;
                else
                    return true;

            }



            if (MCHelpers.IsNotEBAY50ProductCase(mcMain.seller.webProducts))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only cards going into ASK (SaleStatus is ASK while ActualSaleStatus is not) are checked.
        /// One unsupported category makes the result false, and an empty list gives true.
        /// </summary>
        public static bool IsValidCategories(List<Card> cards)
        {
            Boolean yes = true;

            foreach (Card card in cards)
            {
                if (card.ActualSaleStatus != "ASK" && card.SaleStatus == "ASK")
                {
                    if (!SupportedCadrs.Any(q => q == card.category.ToUpper()))
                    {
                        yes = false;
                    }
                }
            }

            return yes;
        }

        /// <summary>
        /// Same check applied to every card, whatever its sale status; an empty list gives true.
        /// </summary>
        public static bool IsValidCategoriesWithoutSaleStatusValidation(List<Card> cards)
        {
            Boolean yes = true;

            foreach (Card card in cards)
            {
                if (!SupportedCadrs.Any(q => q == card.category.ToUpper()))
                {
                    yes = false;
                }
            }

            return yes;
        }

        public static Boolean IsValidCategory(string value)
        {
            return SupportedCadrs.Any(p => value.ToUpper() == p);
        }

        public static Boolean IsProProduct(Seller seller)
        {
            return seller != null &&
                   seller.webProducts != null &&
                   seller.webProducts.HaveProProduct(); 
        }

        /// <summary>
        /// The prefix match is case-sensitive here, so an id such as "unlock50" does not count,
        /// unlike the EBAY check, which uppercases ids.
        /// </summary>
        public static Boolean IsFreeProduct(Seller seller)
        {
            string  freeProductId = "UNLOCK";

            return  seller != null &&
                    seller.webProducts != null &&
                    seller.webProducts.products.Any(p => p.Value.productId.StartsWith(freeProductId));
        }

        /// <summary>
        /// False when there is no card database or the limit is 0. An id that is just "UNLOCK" or
        /// has a non-numeric suffix gives limit 0, so the account locks. A card count equal to the
        /// limit is still valid.
        /// </summary>
        public static Boolean IsValideFreeProduct(MCMain mcMain)
        {
            Boolean isValide = false;

            if (mcMain != null
                && mcMain.seller != null
                && mcMain.seller.webProducts != null)
            {
               int CardsLimit = MCHelpers.GetFreeCardTotalByProduct(mcMain.seller.webProducts);
            

                if (CardsLimit > 0 && mcMain.dbMan != null)    
                {
                    isValide = mcMain.dbMan.kdbCards.CardCount() <= CardsLimit;
                }
            }

            return isValide;
        }

        /// <summary>
        /// Example: "UNLOCK50", "UNLOCK200" and "UNLOCKX" leave "50", "200" and "X". "X" fails to
        /// parse, so the result is 200. Negative suffixes never beat the starting 0.
        /// </summary>
        public static int GetFreeCardTotalByProduct(WebProducts webProducts)
        {
            string prefixValue = "UNLOCK";
            int value = 0;

            if (webProducts != null && webProducts.products.Any())
            {
                List<string> freeCardNumber =
                    webProducts.products.Where(p => p.Value.productId.StartsWith(prefixValue))
                    .Select(p => p.Value.productId.Replace(prefixValue, ""))
                    .ToList();

                foreach (string car in freeCardNumber)
                {
                    int number;
                    if (Int32.TryParse(car, out number))
                    {
                        if (value < number)
                        {
                            value = number;

                        }
                    }
                }

            }

            return value;
        }

        /// <summary>
        /// True when any product is unexpired and its uppercased id starts with EBAY but is not
        /// exactly EBAY50. Example: an active "ebay100" gives true, while a lone "EBAY50" or an
        /// expired "EBAY100" gives false.
        /// </summary>
        public static Boolean IsNotEBAY50ProductCase(WebProducts webProducts)
        {
            string eBAY50Name = "EBAY50";
            string eBAYName = "EBAY";

            return webProducts != null && webProducts.products != null &&
                   webProducts.products.Any(p =>
                       p.Value.expiration >= DateTimeOffset.UtcNow &&
                       p.Value.productId.ToUpper().StartsWith(eBAYName) &&
                        p.Value.productId.ToUpper() != eBAY50Name);
        }

        /// <summary>
        /// The current process matches its own name, so a count above 1 means another copy. The
        /// second test counts Mono hosts whose command line names the same program file.
        /// </summary>
        public static Boolean IsValrovexInstanceRuning()
        {
            string exe = Path.GetFileName(Assembly.GetEntryAssembly().Location);
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exe)).Count() > 1
                || Process.GetProcesses().Count(p => IsMonoHostOf(p, exe)) > 1;
        }

        /// <summary>
        /// Under Mono the program runs inside the mono host: its process bears the host's name and
        /// the program is an argument on the host's command line (read from /proc).
        /// </summary>
        private static bool IsMonoHostOf(Process p, string exe)
        {
            try
            {
                // /proc cmdline holds NUL-separated arguments. On systems without /proc, or for a
                // process that has exited or can't be read, the exception path returns false.
                string[] args = File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0');
                return Path.GetFileName(args[0]).StartsWith("mono") && args.Skip(1).Any(a => Path.GetFileName(a) == exe);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The web lookup runs only while the stored products hold no pro product. The first
        /// product whose uppercased id is one of the three pro ids is reported, with price 0 when
        /// its PaypalId is "ManuallyEdited" in any case.
        /// </summary>
        public static void SendFirstProProductAccessNotification(MCMain mcMain)
        {
           List<string> proProductsIds = new List<string>(){ "KZPROE", "KZPROP", "KZPROL"};

            // Envoi une notification s'il a au moins une fois accès à un produit pro
            if (mcMain.seller != null && mcMain.seller.webProducts != null && !mcMain.seller.webProducts.HaveProProduct())
            {
                // Run off the UI thread: waiting on the UI thread for awaits that resume on it
                // never ends where the splash left its synchronization context installed.
                var products = Task.Run(() => mcMain.wrt.GetProductsFromWeb(mcMain.seller)).Result;

                if (products != null && products.Any(p => proProductsIds.Contains(p.productId.ToUpper())))
                {
                    // Any has just confirmed a match exists, so First finds one here.
                    var product = products.Where(p => proProductsIds.Contains(p.productId.ToUpper())).First();



                    mcMain.seller.apiCallService.ProProductNotificationAsync(product.recurring,
                                                                                string.Equals(product.PaypalId, "ManuallyEdited", StringComparison.OrdinalIgnoreCase) ? 0 : product.Price,
                                                                                product.purchaseDate);
                }
            }
            // Runs after the check in both branches, whether or not a notification was sent.
            mcMain.wrt.Disconnected();
        }
    }
}
