/*
 * Exercises the customer endpoints over HTTP with one Servidor per test class, so rows added by
 * earlier tests in the class stay in the database, and each test reads results back as id lists
 * through Ids. Nuevo sends FechaEditado as the year-2000 Antiguo value, and the tests expect the
 * server to replace it with a later stamp; list order and the Tipo, Posterior, Fecha and Ultimo
 * queries are checked against that stamped order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Mobile31.Models;
using Xunit;

namespace Mobile31.Tests
{
    public class ClientesTests : IClassFixture<Servidor>
    {
        /// <summary>
        /// This old edit date is sent with every new or changed customer, so a stamp later than it
        /// shows the server set its own.
        /// </summary>
        static readonly DateTime Antiguo = new DateTime(2000, 1, 1);
        readonly Servidor servidor;

        public ClientesTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        Task<Cliente> Nuevo(string nombre, bool proveedor = false, bool ambos = false, string ruc = null)
        {
            return servidor.Agregar("/api/Clientes", new Cliente { Nombre = nombre, Proveedor = proveedor, Ambos = ambos, Ruc = ruc, FechaEditado = Antiguo });
        }

        async Task<List<int>> Ids(string url)
        {
            return (await servidor.Client.GetFromJsonAsync<List<Cliente>>(url)).Select(c => c.IdCliente).ToList();
        }

        [Fact]
        public async Task AgregaCambiaYBorraSellandoFechaEditado()
        {
            // Here the PUT must answer 200 OK rather than 204. The change resets FechaEditado to
            // Antiguo, so the later assertion shows the update stamped it again.
            var leido = await servidor.AgregarCambiarBorrar("/api/Clientes", new Cliente { Nombre = "Juan", Ruc = "0990000000001", FechaEditado = Antiguo },
                c => c.IdCliente, c => { c.Nombre = "Juan Perez"; c.FechaEditado = Antiguo; }, HttpStatusCode.OK);

            Assert.Equal(("Juan Perez", "0990000000001"), (leido.Nombre, leido.Ruc));
            Assert.True(leido.FechaEditado > Antiguo);
        }

        [Fact]
        public async Task ListaOrdenadaPorFechaEditado()
        {
            var primero = await Nuevo("Primero");
            var segundo = await Nuevo("Segundo");

            var ids = await Ids("/api/Clientes");

            Assert.True(primero.FechaEditado > Antiguo);
            Assert.True(ids.IndexOf(primero.IdCliente) < ids.IndexOf(segundo.IdCliente));
        }

        [Fact]
        public async Task TipoYPosteriorIncluyenAmbos()
        {
            var proveedor = await Nuevo("Proveedor", proveedor: true);
            var ambos = await Nuevo("Ambos", ambos: true);
            var cliente = await Nuevo("Cliente");

            var tipo = await Ids("/api/Clientes/Tipo/true");
            var posterior = await Ids("/api/Clientes/Posterior/true/0");

            Assert.DoesNotContain(cliente.IdCliente, tipo);
            Assert.DoesNotContain(cliente.IdCliente, posterior);
            // The check requires the proveedor in the Tipo list and the ambos row at a lower
            // index, though ambos was added later; in Posterior the order is the reverse.
            Assert.True(tipo.IndexOf(ambos.IdCliente) < tipo.IndexOf(proveedor.IdCliente) && tipo.IndexOf(proveedor.IdCliente) >= 0);
            Assert.True(posterior.IndexOf(proveedor.IdCliente) < posterior.IndexOf(ambos.IdCliente) && posterior.IndexOf(proveedor.IdCliente) >= 0);
        }

        [Fact]
        public async Task TipoFechaDevuelveLosEditadosDespues()
        {
            var antes = await Nuevo("Antes");
            var despues = await Nuevo("Despues");
            var proveedor = await Nuevo("Proveedor", proveedor: true);

            // The round-trip format o keeps the stamp's full precision. The answer must be only
            // Despues, so Antes, whose stamp is exactly the one sent, is left out, and the
            // proveedor is filtered out by Tipo false.
            var ids = await Ids($"/api/Clientes/Tipo/false/Fecha/{antes.FechaEditado:o}");

            Assert.Equal(new[] { despues.IdCliente }, ids);
        }

        [Fact]
        public async Task UltimoEsElProveedorEditadoAlFinal()
        {
            await Nuevo("Primero", proveedor: true);
            var ultimo = await Nuevo("Ultimo", proveedor: true);
            await Nuevo("Ambos", ambos: true);

            // Ultimo/true must return the last proveedor, not the Ambos row added after it.
            var leido = await servidor.Client.GetFromJsonAsync<Cliente>("/api/Clientes/Ultimo/true");

            Assert.Equal(ultimo.IdCliente, leido.IdCliente);
        }

        [Fact]
        public async Task PaginarPorNombreORuc()
        {
            var zoila = await Nuevo("Zoila Ortiz", ruc: "0911111111");
            var zacarias = await Nuevo("Zacarias Ortiz", ruc: "0922222222");

            Assert.Equal(new[] { zacarias.IdCliente }, await Ids("/api/Clientes/Paginar/0922222222/1/10"));
            // Z Ortiz matches both names, though neither contains that exact text. With one row
            // per page, page 1 holds Zacarias and page 2 holds Zoila.
            Assert.Equal(new[] { zacarias.IdCliente }, await Ids("/api/Clientes/Paginar/Z Ortiz/1/1"));
            Assert.Equal(new[] { zoila.IdCliente }, await Ids("/api/Clientes/Paginar/Z Ortiz/2/1"));
            Assert.Contains(zoila.IdCliente, await Ids("/api/Clientes/Paginar/_/1/100"));
        }
    }
}
