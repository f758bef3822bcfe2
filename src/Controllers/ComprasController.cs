/*
 * ASP.NET Core Web API controller that reads and writes Compra rows through the injected
 * Mobile31Context, offering plain listing, filtering by IdTipoFactura, paging by Numero,
 * date-based navigation and CRUD. PUT and POST stamp FechaEditado with the server's current time,
 * and the Fecha, FechaPrimera and FechaUltima routes filter and order by that stamp. A saved row
 * therefore moves to the end of that ordering. The Deudor route runs a stored procedure before
 * reading Saldo, so its query sees whatever the procedure has written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Mobile31.Data;
using Mobile31.Models;

namespace Mobile31.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ComprasController : ControllerBase
    {
        private readonly Mobile31Context _context;

        public ComprasController(Mobile31Context context)
        {
            _context = context;
        }

        // GET: api/Compras
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Compra>>> GetCompra()
        {
            // Ordering by FechaEditado and then IdCompra gives a fixed total order, the same one
            // the cursor routes below walk through.
            return await _context.Compra.OrderBy(c => c.FechaEditado).ThenBy(c => c.IdCompra).ToListAsync();
        }

        // GET: api/Compras
        [HttpGet("TipoFactura/{idTipoFactura}")]
        public async Task<ActionResult<IEnumerable<Compra>>> GetCompraIdTipoFactura(int idTipoFactura)
        {
            return await _context.Compra.Where(c => c.IdTipoFactura == idTipoFactura).OrderBy(c => c.FechaEditado).ToListAsync();
        }

        // GET: api/Compras
        [HttpGet("Deudor/{proveedor}/{ruc}")]
        public async Task<ActionResult<IEnumerable<Compra>>> GetCompraDeudor(bool proveedor, string ruc)
        {
            // ExecuteSqlRawAsync passes the {0} and {1} arguments as database parameters rather
            // than pasting them into the text.
            var compraSaldosSql = "Exec CompraRucSaldoActualiza {0}, {1}";

            // Matches clients of the requested kind, or those flagged Ambos, whose Ruc contains
            // the text or whose Nombre contains it case-insensitively.
            var ids = await _context.Cliente.Where(cl => (cl.Proveedor == proveedor || cl.Ambos) && (cl.Ruc.Contains(ruc) || cl.Nombre.ToLower().Contains(ruc.ToLower()))).Select(it => it.IdCliente).ToListAsync();

            // A proveedor query reads tipo 4 rows; any other query reads tipo 1.
            var idTipoFactura = 1;
            if (proveedor)
            {
                idTipoFactura = 4;
            }

            // The procedure must finish before the query below, which reads Saldo.
            await _context.Database.ExecuteSqlRawAsync(compraSaldosSql, proveedor, ruc);

            // The ids list becomes an IN filter; only ContadoCredito 2 rows with a positive Saldo
            // are kept, oldest Fecha first.
            return await _context.Compra.Where(it => it.IdTipoFactura == idTipoFactura && it.ContadoCredito == 2 && it.Saldo > 0 && ids.Contains((int)it.IdCliente)).OrderBy(it => it.Fecha).ToListAsync();
        }

        // GET: api/Compras
        [HttpGet("Paginar/{idTipoFactura}/{filtro}/{pageIndex}/{pageSize}")]
        public async Task<ActionResult<IEnumerable<Compra>>> GetCompraPaginar(int idTipoFactura, string filtro, int pageIndex, int pageSize)
        {
            // A route segment cannot be empty, so "_" stands for no filter.
            if (filtro == "_")
            {
                filtro = "";
            }

            // Up to three space-separated words must each appear in Numero, and any further words
            // are ignored. For example, "001 23" gives filtros ["001","23"] and filtro3 "". Since
            // Contains("") is always true, a missing word filters nothing.
            var filtros = filtro.Split(" ");
            var filtro2 = "";
            var filtro3 = "";

            if (filtros.Length > 1)
            {
                filtro2 = filtros[1];
            }
            if (filtros.Length > 2)
            {
                filtro3 = filtros[2];
            }

            // pageIndex is 1-based, so pageIndex 2 with pageSize 10 skips 10 rows and takes the
            // next 10.
            return await _context.Compra.Where(it => it.IdTipoFactura == idTipoFactura && it.Numero.Contains(filtros[0]) && it.Numero.Contains(filtro2) && it.Numero.Contains(filtro3)).OrderBy(comp => comp.Numero).Skip((pageIndex - 1) * pageSize).Take(pageSize).ToListAsync();
        }

        // GET: api/Compras
        [HttpGet("Fecha/{idTipoFactura}/{fecha}")]
        public async Task<ActionResult<IEnumerable<Compra>>> GetCompraFecha(int idTipoFactura, DateTime fecha)
        {
            // The comparison is strict, so only rows edited after the given moment are returned.
            return await _context.Compra.Where(c => c.IdTipoFactura == idTipoFactura && c.FechaEditado > fecha ).OrderBy(c => c.FechaEditado).ThenBy(c => c.IdCompra).ToListAsync();
        }

        // GET: api/Compras
        [HttpGet("FechaPrimera/{idTipoFactura}/{fecha}/{idCompra}")]
        public async Task<ActionResult<IEnumerable<Compra>>> GetCompraFechaPrimera(int idTipoFactura, DateTime fecha, int idCompra)
        {
            // Keyset cursor: returns the next three rows after the pair (fecha, idCompra) in the
            // ascending order, with IdCompra breaking ties on equal FechaEditado.
            return await _context.Compra.Where(it => it.IdTipoFactura == idTipoFactura && (it.FechaEditado == fecha && it.IdCompra > idCompra || it.FechaEditado > fecha)).OrderBy(it => it.FechaEditado).ThenBy(it => it.IdCompra).Take(3).ToListAsync();
        }

        [HttpGet("FechaUltima/{idTipoFactura}/{fecha}/{idCompra}")]
        public async Task<ActionResult<IEnumerable<Compra>>> GetCompraFechaUltima(int idTipoFactura, DateTime fecha, int idCompra)
        {
            // Mirror of FechaPrimera: returns the three rows before the pair, nearest first, in
            // descending order.
            return await _context.Compra.Where(it => it.IdTipoFactura == idTipoFactura && (it.FechaEditado == fecha && it.IdCompra < idCompra || it.FechaEditado < fecha)).OrderByDescending(it => it.FechaEditado).ThenByDescending(it => it.IdCompra).Take(3).ToListAsync();
        }
        // GET: api/Compras/5
        [HttpGet("{id}")]
        public async Task<ActionResult<Compra>> GetCompra(int id)
        {
            var compra = await _context.Compra.FindAsync(id);

            if (compra == null)
            {
                return NotFound();
            }

            return compra;
        }

        // PUT: api/Compras/5
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPut("{id}")]
        public async Task<ActionResult<Compra>> PutCompra(int id, Compra compra)
        {
            // The route id must match the id in the body, or the request is rejected.
            if (id != compra.IdCompra)
            {
                return BadRequest();
            }

            // Overwrites any FechaEditado the client sent.
            compra.FechaEditado = DateTime.Now;

            // Marking the whole entity Modified writes every property from the request body, not
            // only the ones that changed.
            _context.Entry(compra).State = EntityState.Modified;

            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency exception here means no row was updated. It becomes 404 if the row
                // is gone and is rethrown otherwise.
                if (!CompraExists(id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return compra;
        }

        // POST: api/Compras
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPost]
        public async Task<ActionResult<Compra>> PostCompra(Compra compra)
        {
            compra.FechaEditado = DateTime.Now;

            _context.Compra.Add(compra);
            await _context.SaveChangesAsync();

            // SaveChangesAsync has filled IdCompra, which is used to build the 201 Location
            // pointing at GetCompra.
            return CreatedAtAction("GetCompra", new { id = compra.IdCompra }, compra);
        }

        // DELETE: api/Compras/5
        [HttpDelete("{id}")]
        public async Task<ActionResult<Compra>> DeleteCompra(int id)
        {
            var compra = await _context.Compra.FindAsync(id);
            if (compra == null)
            {
                return NotFound();
            }

            _context.Compra.Remove(compra);
            await _context.SaveChangesAsync();

            return compra;
        }

        /// <summary>
        /// Synchronous existence query, called only from PutCompra's concurrency handler.
        /// </summary>
        private bool CompraExists(int id)
        {
            return _context.Compra.Any(e => e.IdCompra == id);
        }
    }
}
