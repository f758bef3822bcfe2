/*
 * Checks that the home, privacy and error MVC pages answer 200 and contain a fixed piece of their
 * HTML.
 */
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Mobile31.Tests
{
    public class HomeTests : IClassFixture<Servidor>
    {
        readonly Servidor servidor;

        public HomeTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        /// <summary>
        /// For the error page, only the leading 00- of the request id is matched, not a whole id.
        /// </summary>
        [Theory]
        [InlineData("/", "<h1>Mobile31</h1>")]
        [InlineData("/Home/Privacy", "<h1>Privacy Policy</h1>")]
        [InlineData("/Home/Error", "<strong>Request ID:</strong> <code>00-")]
        public async Task HomePagesAnswerWithTheirText(string url, string text)
        {
            var response = await servidor.Client.GetAsync(url);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains(text, await response.Content.ReadAsStringAsync());
        }
    }
}
