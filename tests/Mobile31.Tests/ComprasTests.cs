/*
 * Checks the purchase endpoints over HTTP through a per-class Servidor, with most tests using
 * their own IdTipoFactura value so that exact-list assertions see only that test's rows. Nueva
 * posts a purchase of a given type and optional number. The tests then query by type, by edit
 * stamp, by number and by debtor, and compare the returned ids, in order where the endpoint
 * defines one.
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
    public class ComprasTests : IClassFixture<Servidor>
    {
        readonly Servidor servidor;

        public ComprasTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        Task<Compra> Nueva(int idTipoFactura, string numero = null)
        {
            return servidor.Agregar("/api/Compras", new Compra { IdTipoFactura = idTipoFactura, Numero = numero });
        }

        async Task<List<int>> Ids(string url)
        {
            return (await servidor.Client.GetFromJsonAsync<List<Compra>>(url)).Select(c => c.IdCompra).ToList();
        }

        [Fact]
        public async Task AgregaCambiaYBorraSellandoFechaEditado()
        {
            var antiguo = new DateTime(2000, 1, 1);
            // As with customers, the PUT answers 200, and the reset FechaEditado must come back
            // later than 2000-01-01.
            var leida = await servidor.AgregarCambiarBorrar("/api/Compras", new Compra { Numero = "001-001-1", Total = 50, FechaEditado = antiguo },
                c => c.IdCompra, c => { c.Total = 75; c.FechaEditado = antiguo; }, HttpStatusCode.OK);

            Assert.Equal(("001-001-1", 75.0), (leida.Numero, leida.Total));
            Assert.True(leida.FechaEditado > antiguo);
        }

        [Fact]
        public async Task ListaYTipoFacturaOrdenadasPorFechaEditado()
        {
            var primera = await Nueva(11);
            var otra = await Nueva(12);
            var segunda = await Nueva(11);

            var lista = await Ids("/api/Compras");

            // The plain list spans all types in creation order, while TipoFactura/11 returns only
            // the two type-11 rows.
            Assert.True(lista.IndexOf(primera.IdCompra) < lista.IndexOf(otra.IdCompra) && lista.IndexOf(otra.IdCompra) < lista.IndexOf(segunda.IdCompra));
            Assert.Equal(new[] { primera.IdCompra, segunda.IdCompra }, await Ids("/api/Compras/TipoFactura/11"));
        }

        [Fact]
        public async Task FechaDevuelveLasDelTipoEditadasDespues()
        {
            var antes = await Nueva(13);
            var despues = await Nueva(13);
            await Nueva(14);

            Assert.Equal(new[] { despues.IdCompra }, await Ids($"/api/Compras/Fecha/13/{antes.FechaEditado:o}"));
        }

        [Fact]
        public async Task FechaPrimeraYFechaUltimaSiguenElOrdenDeEdicion()
        {
            var primera = await Nueva(15);
            var segunda = await Nueva(15);
            var tercera = await Nueva(15);
            var cuarta = await Nueva(15);
            var quinta = await Nueva(15);

            // There are five type-15 rows. FechaPrimera, given Segunda's stamp and Primera's id,
            // returns Segunda, Tercera and Cuarta oldest first; FechaUltima, given Quinta's stamp
            // and id, returns Cuarta, Tercera and Segunda newest first, leaving out Quinta.
            Assert.Equal(new[] { segunda.IdCompra, tercera.IdCompra, cuarta.IdCompra }, await Ids($"/api/Compras/FechaPrimera/15/{segunda.FechaEditado:o}/{primera.IdCompra}"));
            Assert.Equal(new[] { cuarta.IdCompra, tercera.IdCompra, segunda.IdCompra }, await Ids($"/api/Compras/FechaUltima/15/{quinta.FechaEditado:o}/{quinta.IdCompra}"));
        }

        [Fact]
        public async Task PaginarPorNumero()
        {
            var b = await Nueva(16, "001-001-0002");
            var a = await Nueva(16, "001-001-0001");
            var c = await Nueva(16, "002-001-0003");

            // B was added before A, yet the prefix 001-001 lists A first, so paging orders by
            // Numero; C is left out by the prefix.
            Assert.Equal(new[] { a.IdCompra, b.IdCompra }, await Ids("/api/Compras/Paginar/16/001-001/1/10"));
            // Here _ matches all three type-16 rows: page 2, with two rows per page, holds only C,
            // the third by number.
            Assert.Equal(new[] { c.IdCompra }, await Ids("/api/Compras/Paginar/16/_/2/2"));
        }

        [Fact]
        public async Task DeudorListaLasFacturasACreditoConSaldoTrasUnPago()
        {
            var deudor = await servidor.Agregar("/api/Clientes", new Cliente { Nombre = "Deudor", Ruc = "0993333333001" });
            var otro = await servidor.Agregar("/api/Clientes", new Cliente { Nombre = "Otro", Ruc = "0994444444001" });
            var credito = await servidor.Agregar("/api/Compras", new Compra { IdCliente = deudor.IdCliente, IdTipoFactura = 1, ContadoCredito = 2, Total = 100 });
            var pagada = await servidor.Agregar("/api/Compras", new Compra { IdCliente = deudor.IdCliente, IdTipoFactura = 1, ContadoCredito = 2, Total = 30 });
            await servidor.Agregar("/api/Compras", new Compra { IdCliente = deudor.IdCliente, IdTipoFactura = 1, ContadoCredito = 1, Total = 20 });
            await servidor.Agregar("/api/Compras", new Compra { IdCliente = otro.IdCliente, IdTipoFactura = 1, ContadoCredito = 2, Total = 10 });
            // Payments are written straight to the Pago table. Credito keeps 100 - 40 = 60 owed,
            // while pagada's 30 is fully covered.
            servidor.Sql("INSERT INTO Pago (IdCompra, Pago) VALUES (@p0, @p1)", credito.IdCompra, 40.0);
            servidor.Sql("INSERT INTO Pago (IdCompra, Pago) VALUES (@p0, @p1)", pagada.IdCompra, 30.0);

            // Only credito may come back, with Saldo 60. Pagada has no balance left, the
            // ContadoCredito 1 row is left out, and so is the other customer's row, whose RUC does
            // not start with 0993333.
            var lista = await servidor.Client.GetFromJsonAsync<List<Compra>>("/api/Compras/Deudor/false/0993333");

            Assert.Equal(new[] { (credito.IdCompra, (double?)60) }, lista.Select(c => (c.IdCompra, c.Saldo)));
        }
    }
}
