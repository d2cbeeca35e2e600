/*
 * Tests the settings file wrapper, category text maps, web product plans, seller store
 * persistence, the dashboard notification call, HTML sanitizing and a sortable binding list. Each
 * test instance gets its own temporary folder, created in the constructor and deleted in Dispose.
 * Dispose also clears the two process-wide environment variables that some tests set for the data
 * folder and the dashboard URL. The dashboard test relies on the shared LocalServerFixture. Small
 * helpers at the end build products, orders and categories with only the fields the asserts depend
 * on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using PelritixLib.HttpClientService;
using Valrovex.PelritixLib;
using Xunit;

namespace Valrovex.Tests
{
    public class CoreTests : IDisposable, IClassFixture<LocalServerFixture>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test a folder of its
        /// own.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-core-" + Guid.NewGuid().ToString("N"));
        private readonly LocalServerFixture _server;

        public CoreTests(LocalServerFixture server)
        {
            _server = server;
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Both variables live for the whole process, so clearing them stops a value set by one
            // test from reaching the next.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            Environment.SetEnvironmentVariable(ApiCallService.SettingDashboardUrl, null);
            // Failures while deleting are ignored, so a file still held open cannot fail teardown.
            try { Directory.Delete(_dir, true); } catch { }
        }

        [Fact]
        public void IniWrapper_RoundTrip_WithDefaults()
        {
            string path = Path.Combine(_dir, "Pelritix.ini");
            var ini = new IniWrapper("Pelritix", path);
            ini.Write(ResNames.I_SETUP, "KrcScore", "60");
            ini.Write("LISTS0", "SSDetails", "1");
            ini.Write(ResNames.I_SETUP, "Lng", "fr");
            ini.RenameSection("LISTS0", "LISTS3");
            ini.Save();

            var back = new IniWrapper("Pelritix", path);
            // Section and key are given in lower case here, so the lookup is expected to ignore
            // case.
            Assert.Equal(60, back.ReadInt("setup", "krcscore", 0));
            Assert.Equal("fr", back.Read(ResNames.I_SETUP, "Lng", "EN"));
            // After RenameSection the value exists only under LISTS3, and the old section name
            // falls back to the default 0.
            Assert.Equal(1, back.ReadInt("LISTS3", "SSDetails", 0));
            Assert.Equal(0, back.ReadInt("LISTS0", "SSDetails", 0));
            // A section that was never written returns the given default.
            Assert.Equal("EN", back.Read(ResNames.I_BACKUP, "Lng", "EN"));
            back.Write(ResNames.I_SETUP, "KrcScore", "high");
            // A value that is not a number makes ReadInt return its default, 40 here.
            Assert.Equal(40, back.ReadInt(ResNames.I_SETUP, "KrcScore", 40));
        }

        [Fact]
        public void Categories_TextMap_FallsBackToParentThenDefaultsThenKey()
        {
            // Categories are written in edition mode and then reopened in normal mode from the
            // same folder.
            var categs = new Categories(_dir);
            categs.ReadEditionUseCategories();
            categs.Categs.Add(Categories.DEFAULTS, Categ(Categories.DEFAULTS, null, -1, "Year", "Season"));
            categs.Categs.Add("Hockey", Categ("Hockey", null, 3, "Team", "Club"));
            categs.Categs.Add("Rookies", Categ("Rookies", "Hockey", 3, "Rookie", "RC"));
            categs.SaveEditedCategories();

            var normal = new Categories(_dir);
            normal.ReadNormalUseCategories();
            // Lookup order, traced for site 3: Rookies maps Rookie to RC; Team is not in Rookies,
            // so its parent Hockey gives Club; Year is in neither, so DEFAULTS gives Season.
            Assert.Equal("RC", normal.GetTextMap("Rookies", 3, "Rookie"));
            Assert.Equal("Club", normal.GetTextMap("Rookies", 3, "Team"));
            Assert.Equal("Season", normal.GetTextMap("Rookies", 3, "Year"));
            // No category maps site 0, so the key itself comes back. An unknown category gives the
            // key as well.
            Assert.Equal("Team", normal.GetTextMap("Rookies", 0, "Team"));
            Assert.Equal("Grade", normal.GetTextMap("Unknown", 3, "Grade"));
            // GetNames is expected to leave out the DEFAULTS entry.
            Assert.Equal(new[] { "Hockey", "Rookies" }, normal.GetNames());
        }

        [Fact]
        public void WebProducts_ProAndEbayPlan_IgnoreExpiredProducts()
        {
            var wp = new WebProducts();
            // Returns true because the product list changed. KZPROE expired a day ago and EBAY500
            // thirty days ago, so only EBAY50 and FREEDOC stay in effect.
            Assert.True(wp.AddAndUpdate(new List<WebProduct>
            {
                Product("KZPROE", -1), Product("EBAY500", -30), Product("EBAY50", 10), Product("FREEDOC", 10)
            }));
            Assert.False(wp.HaveProProduct());
            Assert.Equal(50, wp.AllowedEbayCards());
            Assert.True(wp.MUST_RESTART_KRONOSERV);
            Assert.True(wp.HaveProduct("FREEDOC"));
            Assert.False(wp.HaveProduct("EBAY500"));

            // Adding a product already held with the same expiry is not a change, so the call
            // returns false.
            Assert.False(wp.AddAndUpdate(new List<WebProduct> { Product("FREEDOC", 10) }));
            // Renewing KZPROE for 365 days makes the pro product active again.
            Assert.True(wp.AddAndUpdate(new List<WebProduct> { Product("KZPROE", 365) }));
            Assert.True(wp.HaveProProduct());
            Assert.Equal("", new WebProducts().GetEbayPlanDesc());
        }

        private static WebProduct Product(string id, int days)
        {
            // Expiry is today's UTC date plus the given days, so a negative count gives a product
            // that has already expired.
            return new WebProduct { productId = id, expiration = DateTimeOffset.UtcNow.Date.AddDays(days) };
        }

        [Fact]
        public void Seller_SavedAndReadBack()
        {
            // Points ValrovexMain at the temporary folder, where Store.kmc is then written.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            var km = new ValrovexMain("Pelritix", "CoreTests");
            var seller = new Seller(km);
            seller.AccountEmail = "cards@example.org";
            seller.AccountPassword = "s3cret!";
            seller.StoreName = "Box 12";
            // Returns is left unset, and the read-back checks that it stays unset.
            seller.StoreValid |= StepStoreValid.Name | StepStoreValid.Shipping;
            seller.RetAccept = true;
            seller.RetDays = 30;
            seller.ShipCharges[(int)ShippingType.UsaCanada].Standard = 4.567;
            seller.AARules.Add(new AutoAnswerRule(10, 50, 60, 80));
            seller.webProducts.AddAndUpdate(new List<WebProduct> { Product("EBAY100", 20) });
            seller.SaveStoreInfos();

            var back = new Seller(km);
            Assert.Equal("s3cret!", back.AccountPassword);
            Assert.Equal("Box 12", back.StoreName);
            Assert.True(back.StoreValid.HasFlag(StepStoreValid.Shipping));
            Assert.False(back.StoreValid.HasFlag(StepStoreValid.Returns));
            // The policy sentence is built from RetAccept and the 30 days.
            Assert.Equal("Returns accepted within 30 days. Buyer pays return shipping.", back.ReturnPolicy());
            Assert.Equal(4.567, back.ShipCharges[(int)ShippingType.UsaCanada].Standard);
            // The fourth constructor argument, 80, comes back as txtPcntAccept.
            Assert.Equal("80", Assert.Single(back.AARules).txtPcntAccept);
            Assert.Equal(100, back.webProducts.AllowedEbayCards());
            // The store file on disk must not hold the password as plain text.
            Assert.DoesNotContain("s3cret!", File.ReadAllText(Path.Combine(km.AppDataFolder, "Store.kmc")));
        }

        [Fact]
        public void ApiCallService_ReportsReachTheDashboard()
        {
            Environment.SetEnvironmentVariable(ApiCallService.SettingDashboardUrl, _server.BaseUrl + "dashboard/");
            // Wait blocks until the notification has been sent to the local server.
            new ApiCallService().ScanFlatbedCardsNotificationAsync(12).Wait();

            // Reads back from the local server what the call sent to that path; the body must
            // carry the quantity 12 as JSON.
            string sent = new HttpClient().GetStringAsync(_server.BaseUrl + "dashboard/api/scan/flatbed").Result;
            Assert.Contains("\"quantity\":12", sent);
        }

        [Fact]
        public void HtmlSanitizer_RemovesActiveContent_KeepsTemplate()
        {
            string html = HtmlSanitizer.Sanitize("<div style=\"color:red\" onclick=\"steal()\"><a href=\"javascript:go()\">{IMG_FRONT}</a><script>x()</script></div>");
            // The onclick attribute, the javascript href and the script element are stripped,
            // while the style and the {IMG_FRONT} placeholder remain.
            Assert.Equal("<div style=\"color:red\"><a>{IMG_FRONT}</a></div>", html);
            // Plain text with an apostrophe must come back unchanged, not entity-encoded.
            Assert.Equal("Joe's Cards", HtmlSanitizer.Sanitize("Joe's Cards"));
        }

        [Fact]
        public void SortableBindingList_SortsTheBoundList_ByDateAndNumber()
        {
            var orders = new List<Valrovex.DB.Order>
            {
                Order(2026, 3, 5, 9.5m), Order(2025, 12, 24, 120m), Order(2026, 1, 10, 35m)
            };
            // The asserts read the original list, so ApplySort is expected to reorder the list
            // passed in.
            IBindingList bound = new SortableBindingList<Valrovex.DB.Order>(orders);
            var props = TypeDescriptor.GetProperties(typeof(Valrovex.DB.Order));

            // The earliest order holds 120, the next 35 and the latest 9.5, so sorting ascending
            // by date gives that sequence.
            bound.ApplySort(props["vOrderDate"], ListSortDirection.Ascending);
            Assert.Equal(new[] { 120m, 35m, 9.5m }, orders.Select(o => o.wo.totalAmount));
            // Sorting descending by amount happens to give the same sequence.
            bound.ApplySort(props["vAmount"], ListSortDirection.Descending);
            Assert.Equal(new[] { 120m, 35m, 9.5m }, orders.Select(o => o.wo.totalAmount));
            bound.ApplySort(props["vAmount"], ListSortDirection.Ascending);
            Assert.Equal(9.5m, ((Valrovex.DB.Order)bound[0]).wo.totalAmount);
        }

        private static Valrovex.DB.Order Order(int y, int m, int d, decimal amount)
        {
            return new Valrovex.DB.Order(new WebOrder { orderDate = new DateTimeOffset(y, m, d, 12, 0, 0, TimeSpan.Zero), totalAmount = amount });
        }

        private static Category Categ(string name, string parent, int site, string key, string text)
        {
            // Builds an active category with one eBay site map that holds a single text mapping
            // from key to text.
            return new Category
            {
                Name = name, Parent = parent, Active = true, UseParentLists = true,
                eBaySiteMaps = new Dictionary<int, categEbayMap>
                {
                    { site, new categEbayMap { EBSiteCode = site, TextMap = new Dictionary<string, string> { { key, text } } } }
                }
            };
        }
    }
}
