/*
 * Serves REST endpoints for Articulo rows plus three read-only lookups that call stored procedures
 * through Mobile31Context. The lookups return a price for an article, customer, quantity and
 * payment form, a per-warehouse stock text, and a total stock value read from an output parameter.
 * The CRUD actions use FindAsync by key, replace the whole entity on PUT after checking the route
 * id against IdArticulo, and call SaveChangesAsync immediately. Article lists come back ordered by
 * FechaEditado ascending, and the Fecha endpoint returns only rows edited strictly after the given
 * instant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Mobile31.Data;
using Mobile31.Models;

namespace Mobile31.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ArticulosController : ControllerBase
    {
        private readonly Mobile31Context _context;

        public ArticulosController(Mobile31Context context)
        {
            _context = context;
        }

        // GET: api/Articulos
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Articulo>>> GetArticulo()
        {
            // Ascending FechaEditado order matches GetArticuloFecha, so the full list and the
            // filtered list both come back oldest edit first.
            return await _context.Articulo.OrderBy(it => it.FechaEditado).ToListAsync();
        }

        [HttpGet("Precio/{idArticulo}/{idCliente}/{cantidad}/{idFormaPago}")]
        public async Task<ActionResult<double>> GetArticuloPrecio(int idArticulo,
            int idCliente, double cantidad, int idFormaPago)
        {
            // FromSqlRaw turns the {0} to {3} placeholders into DbParameters instead of pasting
            // the values into the text, so the four route values reach ArticuloPrecio as
            // parameters.
            string consulta = "Exec ArticuloPrecio {0}, {1}, {2}, {3}";
            var precios = await _context.Precio1.FromSqlRaw(consulta,
                    idArticulo, idCliente, cantidad, idFormaPago)
                .ToListAsync(); 
            // Only the Precio of the first row the procedure returns is used.
            return precios[0].Precio;
        }

        [HttpGet("SaldoBodega/{idArticulo}/{bodega}")]
        public async Task<ActionResult<string>> GetArticuloSaldoBodega(int idArticulo,
            string bodega)
        {
            // Only idArticulo is passed to the procedure; the bodega route value is used
            // afterwards just to order the output lines.
            string consulta = "Exec ArticuloSaldoBodega {0}";
            var articuloBodegas = await _context.ArticuloBodega.FromSqlRaw(consulta, idArticulo)
                .ToListAsync();
            string txt = "", bodegaElegida = "", bodegaPrincipal = "";
            // Builds one "name saldo" line per warehouse, comparing names case-insensitively via
            // ToLower. The requested warehouse and the one named matriz are held apart, and all
            // others append in procedure order. If several rows match the same slot, only the last
            // is kept.
            foreach (var abs in articuloBodegas)
            {
                if (abs.Bodega.ToLower() == bodega.ToLower())
                {
                    bodegaElegida = abs.Bodega + " " + abs.Saldo + "\n";
                }
                else if (abs.Bodega.ToLower() == "matriz")
                {
                    bodegaPrincipal = abs.Bodega + " " + abs.Saldo + "\n";
                }
                else
                {
                    txt += abs.Bodega + " " + abs.Saldo + "\n";
                }
            }
            // Final order is matriz, then the requested warehouse, then the rest. E.g. rows Norte
            // 5, Matriz 10, Sur 2 with bodega "sur" give "Matriz 10\nSur 2\nNorte 5\n". If bodega
            // is "matriz", the first branch takes that row and bodegaPrincipal stays empty, so it
            // still comes first.
            txt = bodegaPrincipal + bodegaElegida + txt;
            return txt;
        }

        [HttpGet("Saldo/{idArticulo}")]
        public async Task<ActionResult<double>> GetArticuloSaldo(int idArticulo)
        {
            double saldo = 0d;
            // @Saldo is declared as an Output SQL float, so after execution its Value holds the
            // procedure's result as a .NET double.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter {
                    ParameterName = "@IdArticulo",
                    SqlDbType = System.Data.SqlDbType.Int,
                    Value = idArticulo
                },
                new SqlParameter {
                    ParameterName = "@Saldo",
                    SqlDbType = System.Data.SqlDbType.Float,
                    Direction = System.Data.ParameterDirection.Output
                }
            };
            try
            {
                // ExecuteSqlRawAsync runs the procedure without reading rows; the out keyword in
                // the command text binds @Saldo as the output parameter.
                await _context.Database.ExecuteSqlRawAsync(
                    "Exec ArticuloCalcularSaldo @IdArticulo, @Saldo out",
                        parms);
                saldo = (double)parms[1].Value;
            }
            catch (Exception e)
            {
                // The message is written to the console and the same exception is rethrown, so the
                // request still fails with the original error.
                Console.WriteLine(e.Message);
                throw;
            }
            return saldo;
        }
        // GET: api/Articulos/Fecha/{fecha}
        [HttpGet("Fecha/{fecha}")]
        public async Task<ActionResult<IEnumerable<Articulo>>> GetArticuloFecha(DateTime fecha)
        {
            // The strict > leaves out a row whose FechaEditado equals fecha exactly; fecha is
            // bound from the route segment as a DateTime.
            var lista = await _context.Articulo.
                Where(it => it.FechaEditado > fecha)
                .OrderBy(it => it.FechaEditado)
                .ToListAsync();
            return lista;
        }

        // GET: api/Articulos/5
        [HttpGet("{id}")]
        public async Task<ActionResult<Articulo>> GetArticulo(int id)
        {
            var articulo = await _context.Articulo.FindAsync(id);

            if (articulo == null)
            {
                return NotFound();
            }

            return articulo;
        }

        // PUT: api/Articulos/5
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPut("{id}")]
        public async Task<IActionResult> PutArticulo(int id, Articulo articulo)
        {
            // A mismatch between the route id and the body's IdArticulo returns 400 with no
            // database call.
            if (id != articulo.IdArticulo)
            {
                return BadRequest();
            }

            // Modified state makes the save overwrite every non-key column with the body's values,
            // defaults included.
            _context.Entry(articulo).State = EntityState.Modified;

            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure for an id that no longer exists becomes 404; otherwise it
                // is rethrown.
                if (!ArticuloExists(id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return NoContent();
        }

        // POST: api/Articulos
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPost]
        public async Task<ActionResult<Articulo>> PostArticulo(Articulo articulo)
        {
            _context.Articulo.Add(articulo);
            await _context.SaveChangesAsync();

            // The Location header targets GetArticulo with IdArticulo as it stands after the save.
            return CreatedAtAction("GetArticulo", new { id = articulo.IdArticulo }, articulo);
        }

        // DELETE: api/Articulos/5
        [HttpDelete("{id}")]
        public async Task<ActionResult<Articulo>> DeleteArticulo(int id)
        {
            var articulo = await _context.Articulo.FindAsync(id);
            if (articulo == null)
            {
                return NotFound();
            }

            // The deleted entity is returned in the response body once the removal is saved.
            _context.Articulo.Remove(articulo);
            await _context.SaveChangesAsync();

            return articulo;
        }

        /// <summary>
        /// Synchronous existence check on IdArticulo, called only from PutArticulo's concurrency
        /// handler.
        /// </summary>
        private bool ArticuloExists(int id)
        {
            return _context.Articulo.Any(e => e.IdArticulo == id);
        }
    }
}
