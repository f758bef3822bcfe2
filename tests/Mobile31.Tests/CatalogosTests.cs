/*
 * Runs the same add, list, change, read-back and delete round trip against four catalog endpoints,
 * each with its own model, id selector and edit, all through the shared Servidor fixture. Each
 * test then checks that the edited field came back changed and that an untouched field kept its
 * value.
 */
using System.Net;
using System.Threading.Tasks;
using Mobile31.Models;
using Xunit;

namespace Mobile31.Tests
{
    /// <summary>
    /// Units, cities, customer groups and payment forms: list, get, add, change, delete.
    /// </summary>
    public class CatalogosTests : IClassFixture<Servidor>
    {
        readonly Servidor servidor;

        public CatalogosTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        [Fact]
        public async Task ArticuloUnidades()
        {
            // AgregarCambiarBorrar posts the unit and checks it is listed. It renames it, expects
            // the PUT to answer 204 NoContent and reads it back, then deletes it and confirms a
            // 404; the row it returns is the one read before the delete.
            var leida = await servidor.AgregarCambiarBorrar("/api/ArticuloUnidades", new ArticuloUnidad { Unidades = "Caja", Cantidad = 12 },
                u => u.IdUnidad, u => u.Unidades = "Docena", HttpStatusCode.NoContent);

            Assert.Equal("Docena", leida.Unidades);
            Assert.Equal(12, leida.Cantidad);
        }

        [Fact]
        public async Task ClienteCiudades()
        {
            var leida = await servidor.AgregarCambiarBorrar("/api/ClienteCiudades", new ClienteCiudad { Ciudad = "Quito" },
                c => c.IdCiudad, c => c.Ciudad = "Cuenca", HttpStatusCode.NoContent);

            Assert.Equal("Cuenca", leida.Ciudad);
        }

        [Fact]
        public async Task ClienteGrupos()
        {
            var leida = await servidor.AgregarCambiarBorrar("/api/ClienteGrupos", new ClienteGrupo { Grupo = "Mayoristas", IdCuenta = 3 },
                g => g.IdGrupoCliente, g => g.Grupo = "Minoristas", HttpStatusCode.NoContent);

            Assert.Equal("Minoristas", leida.Grupo);
            Assert.Equal(3, leida.IdCuenta);
        }

        [Fact]
        public async Task CompraFormaPagos()
        {
            var leida = await servidor.AgregarCambiarBorrar("/api/CompraFormaPagos", new CompraFormaPago { FormaPago = "Efectivo", IdTipo = 1 },
                f => f.IdFormaPago, f => f.FormaPago = "Cheque", HttpStatusCode.NoContent);

            Assert.Equal("Cheque", leida.FormaPago);
            Assert.Equal(1, leida.IdTipo);
        }
    }
}
