using System;
using System.Collections.Generic;
using System.IO;
using Valrovex.PelritixLib;
using Xunit;

namespace Valrovex.Tests
{
    public class CoreTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-core-" + Guid.NewGuid().ToString("N"));

        public CoreTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { try { Directory.Delete(_dir, true); } catch { } }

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
            Assert.Equal(60, back.ReadInt("setup", "krcscore", 0));
            Assert.Equal("fr", back.Read(ResNames.I_SETUP, "Lng", "EN"));
            Assert.Equal(1, back.ReadInt("LISTS3", "SSDetails", 0));
            Assert.Equal(0, back.ReadInt("LISTS0", "SSDetails", 0));
            Assert.Equal("EN", back.Read(ResNames.I_BACKUP, "Lng", "EN"));
            back.Write(ResNames.I_SETUP, "KrcScore", "high");
            Assert.Equal(40, back.ReadInt(ResNames.I_SETUP, "KrcScore", 40));
        }

        [Fact]
        public void Categories_TextMap_FallsBackToParentThenDefaultsThenKey()
        {
            var categs = new Categories(_dir);
            categs.ReadEditionUseCategories();
            categs.Categs.Add(Categories.DEFAULTS, Categ(Categories.DEFAULTS, null, -1, "Year", "Season"));
            categs.Categs.Add("Hockey", Categ("Hockey", null, 3, "Team", "Club"));
            categs.Categs.Add("Rookies", Categ("Rookies", "Hockey", 3, "Rookie", "RC"));
            categs.SaveEditedCategories();

            var normal = new Categories(_dir);
            normal.ReadNormalUseCategories();
            Assert.Equal("RC", normal.GetTextMap("Rookies", 3, "Rookie"));
            Assert.Equal("Club", normal.GetTextMap("Rookies", 3, "Team"));
            Assert.Equal("Season", normal.GetTextMap("Rookies", 3, "Year"));
            Assert.Equal("Team", normal.GetTextMap("Rookies", 0, "Team"));
            Assert.Equal("Grade", normal.GetTextMap("Unknown", 3, "Grade"));
            Assert.Equal(new[] { "Hockey", "Rookies" }, normal.GetNames());
        }

        [Fact]
        public void WebProducts_ProAndEbayPlan_IgnoreExpiredProducts()
        {
            var wp = new WebProducts();
            Assert.True(wp.AddAndUpdate(new List<WebProduct>
            {
                Product("KZPROE", -1), Product("EBAY500", -30), Product("EBAY50", 10), Product("FREEDOC", 10)
            }));
            Assert.False(wp.HaveProProduct());
            Assert.Equal(50, wp.AllowedEbayCards());
            Assert.True(wp.MUST_RESTART_KRONOSERV);
            Assert.True(wp.HaveProduct("FREEDOC"));
            Assert.False(wp.HaveProduct("EBAY500"));

            Assert.False(wp.AddAndUpdate(new List<WebProduct> { Product("FREEDOC", 10) }));
            Assert.True(wp.AddAndUpdate(new List<WebProduct> { Product("KZPROE", 365) }));
            Assert.True(wp.HaveProProduct());
            Assert.Equal("", new WebProducts().GetEbayPlanDesc());
        }

        private static WebProduct Product(string id, int days)
        {
            return new WebProduct { productId = id, expiration = DateTimeOffset.UtcNow.Date.AddDays(days) };
        }

        [Fact]
        public void HtmlSanitizer_RemovesActiveContent_KeepsTemplate()
        {
            string html = HtmlSanitizer.Sanitize("<div style=\"color:red\" onclick=\"steal()\"><a href=\"javascript:go()\">{IMG_FRONT}</a><script>x()</script></div>");
            Assert.Equal("<div style=\"color:red\"><a>{IMG_FRONT}</a></div>", html);
            Assert.Equal("Joe's Cards", HtmlSanitizer.Sanitize("Joe's Cards"));
        }

        private static Category Categ(string name, string parent, int site, string key, string text)
        {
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
