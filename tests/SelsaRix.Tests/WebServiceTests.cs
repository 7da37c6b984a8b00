/*
 * Exercises SelsaRixWebService against the API server from ApiServerFixture. SignedIn builds the
 * service from the stored Melnotro settings and signs in; the other tests use it to import a BOM
 * and read it back, and to draw part numbers from a catalog. The remaining tests check that a
 * wrong password and an unknown token both raise APIUnauthorizedException.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.GarmeTia;
using Xunit;

namespace SelsaRix.Tests
{
    public class WebServiceTests : IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture _fixture;

        public WebServiceTests(ApiServerFixture fixture)
        {
            _fixture = fixture;
        }

        // The service as the plug-in builds it: from the stored settings, signed in with them.
        // Under Mono the token cache's last step, a Windows file ACL (WindowsIdentity.User), is not
        // implemented; by then the token is held, so only that step is let pass there.
        internal static SelsaRixWebService SignedIn()
        {
            // Uses the same stored settings the plug-in reads, so the login and password here are
            // those saved for the Melnotro model.
            var configuration = new ConfigurationStore<ConfigurationModelMelnotro>().GetConfiguration();
            var api = new SelsaRixWebService(configuration);
            try
            {
                Assert.True(api.Autorize(configuration.UserLogin, configuration.UserPassword));
            }
            catch (System.NotImplementedException ex) when (System.Type.GetType("Mono.Runtime") != null && ex.StackTrace.Contains("WindowsIdentity"))
            {
            }
            // Checked after the try block, so both paths must leave a token on the service.
            Assert.False(string.IsNullOrEmpty(api.Token));
            return api;
        }

        [Fact]
        public void ImportedBomOfTwoLinesReadsBack()
        {
            var api = SignedIn();
            var bom = new JObject
            {
                ["name"] = "Board.PrjPcb-Parts",
                ["sourceProduct"] = "Melnotro",
                ["sourceId"] = "board-1",
                ["bomPartNumber"] = "Board.PrjPcb-Parts",
                ["items"] = new JArray(
                    new JObject { ["partNumber"] = "RES-10K", ["quantity"] = 4 },
                    new JObject { ["partNumber"] = "CAP-100N", ["quantity"] = 2 })
            };

            var imported = api.ImportBOM(bom.ToString());
            var stored = JObject.Parse(api.GetBOMDocumentJSON(imported.Single().Id));

            Assert.Equal(new[] { "RES-10K", "CAP-100N" }, stored["items"].Select(i => (string)i["partNumber"]));
            // A newly imported BOM has updated version 0.
            Assert.Equal(0L, api.GetBOMDocument(imported.Single().Id).DocumentUpdatedVersion);
            // The BOM is found by its bomPartNumber, which here equals its name.
            Assert.Equal(imported.Single().Id, api.GetBOMDocumentsByPartNumber("Board.PrjPcb-Parts").Single().Id);
        }

        [Fact]
        public void NextPartNumberAdvancesEachCall()
        {
            var api = SignedIn();
            var catalog = api.ImportPartCatalog(new JObject { ["name"] = "Resistors", ["sourceProduct"] = "Melnotro", ["sourceId"] = "lib-1" }.ToString()).Single();

            var first = api.GetNextPartNumber(catalog.Id).PartNumber;
            var second = api.GetNextPartNumber(catalog.Id).PartNumber;

            // Numbers are drawn in order: the first call gives Resistors-00001, the next
            // Resistors-00002.
            Assert.Equal("Resistors-00001", first);
            Assert.Equal("Resistors-00002", second);
        }

        [Fact]
        public void WrongPasswordIsRefusedAsUnauthorized()
        {
            var api = new SelsaRixWebService(ApiServerFixture.Login, "wrong", _fixture.Server.Url);

            // The server's refusal message is carried in the exception, and no token is kept.
            var error = Assert.Throws<APIUnauthorizedException>(() => api.Autorize(ApiServerFixture.Login, "wrong"));

            Assert.Contains("wrong", error.Message);
            Assert.Null(api.Token);
        }

        [Fact]
        public void CallWithUnknownTokenIsUnauthorizedWithServerMessage()
        {
            // The service is built with the fixture's real login and password, so the call fails
            // only because of the token it sends.
            var api = new UnknownTokenService(_fixture.Server.Url);

            var error = Assert.Throws<APIUnauthorizedException>(() => api.GetTemplateList());

            Assert.Contains("Authorization error", error.Message);
            Assert.Contains("expired", error.Message);
        }

        /// <summary>
        /// Sets Token directly in the constructor, so calls go out with a token the server never
        /// issued.
        /// </summary>
        private class UnknownTokenService : SelsaRixWebService
        {
            public UnknownTokenService(string url) : base(ApiServerFixture.Login, ApiServerFixture.Password, url)
            {
                Token = "unknown";
            }
        }
    }
}
