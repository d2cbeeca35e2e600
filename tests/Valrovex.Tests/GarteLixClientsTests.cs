/*
 * Tests the API clients against the local HTTP server shared by this class. A record keyed by
 * Guid, one keyed by int and one keyed by string are each inserted, then read back both by key and
 * from the full list. A read of an unknown key must throw HttpRequestException.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GarteLix.httpClientService;
using GarteLix.Models;
using Xunit;

namespace Valrovex.Tests
{
    public class GarteLixClientsTests : IClassFixture<LocalServerFixture>
    {
        /// <summary>
        /// One HttpClient is shared by every client built in these tests. Each client also gets the
        /// base address that ends in api/.
        /// </summary>
        private readonly HttpClient _http = new HttpClient();
        private readonly string _api;

        /// <summary>
        /// The fixture's BaseUrl must end with a slash, because api/ is appended to it directly.
        /// </summary>
        public GarteLixClientsTests(LocalServerFixture server) { _api = server.BaseUrl + "api/"; }

        [Fact]
        public async Task GuidKeyedResource_InsertThenReadBack()
        {
            var client = new BuyersApiClient(_http, _api);
            var buyer = new BuyersMD { Id = Guid.NewGuid(), UserID = "collector42" };
            await client.InsertBuyerAsync(buyer);

            Assert.Equal("collector42", (await client.GetBuyerByIdAsync(buyer.Id)).UserID);
            Assert.Contains(await client.GetAllBuyersAsync(), b => b.Id == buyer.Id);
        }

        [Fact]
        public async Task IntKeyedResource_InsertThenReadBack()
        {
            var client = new NotesApiClient(_http, _api);
            await client.InsertNoteAsync(new NoteMD { Id = 7, Owner = Guid.NewGuid(), Note = "box 3, row 2" });

            Assert.Equal("box 3, row 2", (await client.GetNoteByIdAsync(7)).Note);
            // Single rather than Contains: the key 7 is fixed, so a second row with it in the
            // shared server would fail this test.
            Assert.Single(await client.GetAllNotesAsync(), n => n.Id == 7);
        }

        [Fact]
        public async Task StringKeyedResource_InsertThenReadBack()
        {
            var client = new MotsApiClient(_http, _api);
            await client.InsertMotAsync(new MotMD { Mot = "holo", ID_Phrase = 12 });

            Assert.Equal(12, (await client.GetMotByIdAsync("holo")).ID_Phrase);
            Assert.Contains(await client.GetAllMotsAsync(), m => m.Mot == "holo");
        }

        [Fact]
        public async Task NonSuccessAnswer_Throws()
        {
            var client = new OrdersApiClient(_http, _api);
            // A fresh Guid is unknown to the server, so its answer is not a success and the client
            // has to throw.
            await Assert.ThrowsAsync<HttpRequestException>(() => client.GetOrderByIdAsync(Guid.NewGuid()));
        }
    }
}
