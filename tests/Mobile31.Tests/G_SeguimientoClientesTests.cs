/*
 * Tests the customer follow-up endpoint with a full round trip through
 * Servidor.AgregarCambiarBorrar and with the order and date filter of its lists. Unlike with
 * customers, the list ordering here follows the FechaEditado that Nuevo sends.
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
    public class G_SeguimientoClientesTests : IClassFixture<Servidor>
    {
        const string Url = "/api/G_SeguimientoClientes";
        readonly Servidor servidor;

        public G_SeguimientoClientesTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        Task<G_SeguimientoCliente> Nuevo(DateTime fechaEditado)
        {
            return servidor.Agregar(Url, new G_SeguimientoCliente { Nota = "Visita", FechaEditado = fechaEditado });
        }

        [Fact]
        public async Task AgregaCambiaYBorra()
        {
            var leido = await servidor.AgregarCambiarBorrar(Url, new G_SeguimientoCliente { Nota = "Llamar", Realizado = false, Latitud = -0.18 },
                s => s.IdSeguimientoCliente, s => s.Realizado = true, HttpStatusCode.NoContent);

            // Realizado is flipped by the change, while the note and the negative latitude are
            // kept after a 204 PUT.
            Assert.Equal(("Llamar", true, -0.18), (leido.Nota, leido.Realizado, leido.Latitud));
        }

        [Fact]
        public async Task ListaOrdenadaPorFechaEditadoYFecha()
        {
            var febrero = await Nuevo(new DateTime(2024, 2, 1));
            var enero = await Nuevo(new DateTime(2024, 1, 1));

            var lista = (await servidor.Client.GetFromJsonAsync<List<G_SeguimientoCliente>>(Url)).Select(s => s.IdSeguimientoCliente).ToList();
            // Fecha/2024-01-01 keeps only rows after that date: Febrero is in it, but Enero, dated
            // exactly 2024-01-01, is not.
            var despues = (await servidor.Client.GetFromJsonAsync<List<G_SeguimientoCliente>>(Url + "/Fecha/2024-01-01")).Select(s => s.IdSeguimientoCliente);

            // Febrero was added first, but Enero has the earlier date, so Enero must come first.
            Assert.True(lista.IndexOf(enero.IdSeguimientoCliente) < lista.IndexOf(febrero.IdSeguimientoCliente));
            Assert.Contains(febrero.IdSeguimientoCliente, despues);
            Assert.DoesNotContain(enero.IdSeguimientoCliente, despues);
        }
    }
}
