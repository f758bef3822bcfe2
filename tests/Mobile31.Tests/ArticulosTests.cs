/*
 * Integration tests for the /api/Articulos endpoints, driven through the shared Servidor fixture's
 * HTTP client. They cover create, update and delete, the list order by FechaEditado, the date
 * filter, the price chosen by the client's price type, and stock balances overall and per
 * warehouse. Articles and clients are created through the API. Purchase and sale lines go straight
 * into DetCompra through servidor.Sql. xUnit shares one fixture across the class's tests, so each
 * test makes its own rows and checks only those ids or their relative order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Mobile31.Models;
using Xunit;

namespace Mobile31.Tests
{
    public class ArticulosTests : IClassFixture<Servidor>
    {
        readonly Servidor servidor;

        public ArticulosTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        Task<Articulo> Nuevo(string nombre, DateTime fechaEditado)
        {
            // Precio1 and Precio2 differ (10 and 8), so the price test can tell which of the two
            // prices a client gets.
            return servidor.Agregar("/api/Articulos", new Articulo { articulo = nombre, FechaEditado = fechaEditado, Precio1 = 10, Precio2 = 8 });
        }

        [Fact]
        public async Task AgregaCambiaYBorra()
        {
            var leido = await servidor.AgregarCambiarBorrar("/api/Articulos", new Articulo { articulo = "Cola", Codigo = "C1", Precio1 = 1.5 },
                a => a.IdArticulo, a => a.Precio1 = 1.75, HttpStatusCode.NoContent);

            Assert.Equal(("Cola", "C1", 1.75), (leido.articulo, leido.Codigo, leido.Precio1));
        }

        [Fact]
        public async Task ListaOrdenadaPorFechaEditado()
        {
            var marzo = await Nuevo("Marzo", new DateTime(2024, 3, 1));
            var enero = await Nuevo("Enero", new DateTime(2024, 1, 1));

            var ids = (await servidor.Client.GetFromJsonAsync<List<Articulo>>("/api/Articulos")).Select(a => a.IdArticulo).ToList();

            // Enero was created after Marzo, so finding it first shows the list is ordered by
            // FechaEditado and not by insertion. Only relative positions are compared because
            // other tests add rows too.
            Assert.True(ids.IndexOf(enero.IdArticulo) < ids.IndexOf(marzo.IdArticulo));
        }

        [Fact]
        public async Task FechaDevuelveLosEditadosDespues()
        {
            var antes = await Nuevo("Antes", new DateTime(2023, 6, 1));
            // One second apart, so the filter must be strictly after 2023-06-01 00:00:00: the
            // midnight row is left out and the 00:00:01 row is kept.
            var despues = await Nuevo("Despues", new DateTime(2023, 6, 1, 0, 0, 1));

            var lista = await servidor.Client.GetFromJsonAsync<List<Articulo>>("/api/Articulos/Fecha/2023-06-01");

            Assert.Contains(lista, a => a.IdArticulo == despues.IdArticulo);
            Assert.DoesNotContain(lista, a => a.IdArticulo == antes.IdArticulo);
        }

        [Fact]
        public async Task PrecioSegunElTipoDePrecioDelCliente()
        {
            var articulo = await Nuevo("Agua", new DateTime(2024, 1, 1));
            // The client with IdTipoPrecio 2 is expected to get Precio2 (8), and the client
            // without one Precio1 (10).
            var mayorista = await servidor.Agregar("/api/Clientes", new Cliente { Nombre = "Mayorista", IdTipoPrecio = 2 });
            var comun = await servidor.Agregar("/api/Clientes", new Cliente { Nombre = "Comun" });

            Assert.Equal(8, await servidor.Client.GetFromJsonAsync<double>($"/api/Articulos/Precio/{articulo.IdArticulo}/{mayorista.IdCliente}/1/1"));
            Assert.Equal(10, await servidor.Client.GetFromJsonAsync<double>($"/api/Articulos/Precio/{articulo.IdArticulo}/{comun.IdCliente}/1/1"));
        }

        /// <summary>
        /// Buys 10 in Matriz and 4 in Norte, then sells 3 from Matriz.
        /// </summary>
        async Task<int> ArticuloConMovimientos()
        {
            var articulo = await Nuevo("Arroz", new DateTime(2024, 1, 1));
            // Judging by the expected balances, invoice type 4 counts as a purchase and type 1 as
            // a sale.
            var compra = await servidor.Agregar("/api/Compras", new Compra { IdTipoFactura = 4 });
            var venta = await servidor.Agregar("/api/Compras", new Compra { IdTipoFactura = 1 });
            // The warehouse is looked up by name inside the insert, so each line gets the IdBodega
            // of the Bodega row named by @p3.
            var linea = "INSERT INTO DetCompra (IdCompra, IdArticulo, Cantidad, Bodega) VALUES (@p0, @p1, @p2, (SELECT IdBodega FROM Bodega WHERE Bodega = @p3))";
            servidor.Sql(linea, compra.IdCompra, articulo.IdArticulo, 10.0, "Matriz");
            servidor.Sql(linea, compra.IdCompra, articulo.IdArticulo, 4.0, "Norte");
            servidor.Sql(linea, venta.IdCompra, articulo.IdArticulo, 3.0, "Matriz");
            return articulo.IdArticulo;
        }

        [Fact]
        public async Task SaldoEsLoCompradoMenosLoVendido()
        {
            var id = await ArticuloConMovimientos();

            // 10 bought in Matriz plus 4 in Norte, minus 3 sold, gives 11 over all warehouses.
            Assert.Equal(11, await servidor.Client.GetFromJsonAsync<double>("/api/Articulos/Saldo/" + id));
        }

        [Fact]
        public async Task SaldoBodegaPoneMatrizPrimeroLuegoLaElegida()
        {
            foreach (var bodega in new[] { "Norte", "Matriz", "Sur" })
            {
                // Sur is added but gets no movements, so its expected balance is 0.
                servidor.Sql("INSERT INTO Bodega (Bodega) VALUES (@p0)", bodega);
            }
            var id = await ArticuloConMovimientos();

            // The warehouse is asked for as "sur" in lower case, while the expected line reads
            // "Sur", so the match must ignore case.
            var texto = await servidor.Client.GetStringAsync($"/api/Articulos/SaldoBodega/{id}/sur");

            // The reply is plain text with one "name balance" line per warehouse, separated by
            // newlines.
            var lineas = texto.TrimEnd('\n').Split('\n').Select(l => l.Split(' ')).ToList();
            Assert.Equal(new[] { "Matriz", "Sur", "Norte" }, lineas.Select(l => l[0]));
            // Matriz comes first with 10 − 3 = 7, then the requested Sur with 0, then Norte with
            // 4.
            Assert.Equal(new[] { 7.0, 0, 4 }, lineas.Select(l => double.Parse(l[1], CultureInfo.InvariantCulture)));
        }
    }
}
