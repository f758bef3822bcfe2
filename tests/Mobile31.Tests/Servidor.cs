using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.SqlClient;
using SqlServer;
using Xunit;

namespace Mobile31.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port with a new database file, and the real
    /// program against it.
    /// </summary>
    public class Servidor : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        readonly TdsServer sqlServer;
        readonly WebApplicationFactory<Program> factory;
        readonly string connectionString;

        public HttpClient Client { get; }

        public Servidor()
        {
            sqlServer = new TdsServer(0, file, Path.Combine(AppContext.BaseDirectory, "Mobile31.sql"));
            connectionString = "Server=127.0.0.1," + sqlServer.Port + ";Database=Mobile31;User Id=test;Password=test;Encrypt=False";
            factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
                builder.UseSetting("ConnectionStrings:Mobile31Context", connectionString));
            Client = factory.CreateClient();
        }

        /// <summary>
        /// Runs parameterized SQL straight on the database; the values are @p0, @p1...
        /// </summary>
        public void Sql(string sql, params object[] values)
        {
            using var connection = new SqlConnection(connectionString);
            connection.Open();
            using var command = new SqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                var parameter = command.Parameters.AddWithValue("@p" + i, values[i]);
                if (values[i] is DateTime)
                {
                    parameter.SqlDbType = SqlDbType.DateTime2;
                }
            }
            command.ExecuteNonQuery();
        }

        public async Task<T> Agregar<T>(string url, T nuevo)
        {
            var respuesta = await Client.PostAsJsonAsync(url, nuevo);
            Assert.Equal(HttpStatusCode.Created, respuesta.StatusCode);
            return await respuesta.Content.ReadFromJsonAsync<T>();
        }

        /// <summary>
        /// Adds a row, finds it in the list, changes it, reads it back, deletes it and then no
        /// longer finds it. Gives the row as read back after the change.
        /// </summary>
        public async Task<T> AgregarCambiarBorrar<T>(string url, T nuevo, Func<T, int> id, Action<T> cambiar, HttpStatusCode alCambiar)
        {
            var fila = await Agregar(url, nuevo);
            var uno = url + "/" + id(fila);
            Assert.Contains(await Client.GetFromJsonAsync<List<T>>(url), t => id(t) == id(fila));
            cambiar(fila);
            Assert.Equal(alCambiar, (await Client.PutAsJsonAsync(uno, fila)).StatusCode);
            var leida = await Client.GetFromJsonAsync<T>(uno);
            Assert.Equal(HttpStatusCode.OK, (await Client.DeleteAsync(uno)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Client.GetAsync(uno)).StatusCode);
            return leida;
        }

        public void Dispose()
        {
            factory.Dispose();
            sqlServer.Stop();
            File.Delete(file);
        }
    }
}
