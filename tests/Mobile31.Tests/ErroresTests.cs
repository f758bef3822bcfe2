/*
 * Sends missing ids and mismatched PUT bodies to each of eight API controllers and checks the
 * status codes, using a raw JSON body that holds only the id field.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Mobile31.Tests
{
    public class ErroresTests : IClassFixture<Servidor>
    {
        readonly Servidor servidor;

        public ErroresTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        Task<HttpResponseMessage> Put(string url, string clave, int id, int idCuerpo)
        {
            // The doubled braces print as literal braces, so clave idCompra with idCuerpo 2 gives
            // the body {"idCompra": 2}, sent to url/id.
            return servidor.Client.PutAsync(url + "/" + id, new StringContent($"{{\"{clave}\": {idCuerpo}}}", System.Text.Encoding.UTF8, "application/json"));
        }

        /// <summary>
        /// A missing id answers 404, a PUT whose id differs from its body's 400, a PUT of a row
        /// that is gone 404.
        /// </summary>
        [Theory]
        [InlineData("/api/Articulos", "idArticulo")]
        [InlineData("/api/ArticuloUnidades", "idUnidad")]
        [InlineData("/api/ClienteCiudades", "idCiudad")]
        [InlineData("/api/ClienteGrupos", "idGrupoCliente")]
        [InlineData("/api/Clientes", "idCliente")]
        [InlineData("/api/CompraFormaPagos", "idFormaPago")]
        [InlineData("/api/Compras", "idCompra")]
        [InlineData("/api/G_SeguimientoClientes", "idSeguimientoCliente")]
        public async Task IdFaltanteODistinto(string url, string clave)
        {
            Assert.Equal(HttpStatusCode.NotFound, (await servidor.Client.GetAsync(url + "/999")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await servidor.Client.DeleteAsync(url + "/999")).StatusCode);
            // Path id 1 against body id 2 must answer 400, while a matching 999 pair that finds no
            // row answers 404.
            Assert.Equal(HttpStatusCode.BadRequest, (await Put(url, clave, 1, 2)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Put(url, clave, 999, 999)).StatusCode);
        }
    }
}
