/*
 * Tests the /api/Auditorias/Borrados endpoints against four audit rows. The constructor empties
 * Auditoria and then inserts those rows. xUnit builds a new instance for each test, so every test
 * starts from the same four rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Mobile31.Models;
using Xunit;

namespace Mobile31.Tests
{
    public class AuditoriasTests : IClassFixture<Servidor>
    {
        readonly Servidor servidor;

        public AuditoriasTests(Servidor servidor)
        {
            this.servidor = servidor;
            servidor.Sql("DELETE FROM Auditoria");
            var fila = "INSERT INTO Auditoria (IdUnica, Fecha, idTipoAudita, idAuditaEstado) VALUES (@p0, @p1, @p2, @p3)";
            // Rows 1 and 2 are the only ones with type 5 and state 4. Row 3 differs only in state
            // and row 4 only in type, so both must be left out.
            servidor.Sql(fila, 1, new DateTime(2024, 3, 1), 5, 4);
            servidor.Sql(fila, 2, new DateTime(2024, 1, 1), 5, 4);
            servidor.Sql(fila, 3, new DateTime(2024, 2, 1), 5, 1);
            servidor.Sql(fila, 4, new DateTime(2024, 2, 1), 6, 4);
        }

        async Task<IEnumerable<int?>> Borrados(string url)
        {
            return (await servidor.Client.GetFromJsonAsync<List<Auditoria>>(url)).Select(a => a.IdUnica);
        }

        [Fact]
        public async Task BorradosDeUnaTablaDelMasAntiguo()
        {
            // Oldest first: row 2 (January) comes before row 1 (March).
            Assert.Equal(new int?[] { 2, 1 }, await Borrados("/api/Auditorias/Borrados/5"));
        }

        [Fact]
        public async Task BorradosDespuesDeUnaFecha()
        {
            // Row 2 falls on 2024-01-01 itself and is excluded, so only dates strictly after it
            // count.
            Assert.Equal(new int?[] { 1 }, await Borrados("/api/Auditorias/Borrados/5/2024-01-01"));
        }
    }
}
