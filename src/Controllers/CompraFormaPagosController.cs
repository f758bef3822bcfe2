/*
 * Exposes create, read, update and delete over HTTP for CompraFormaPago records, keyed by
 * IdFormaPago, through an injected Mobile31Context. Reads return the entity or 404. PUT attaches
 * the posted entity as modified and saves it. POST adds an entity and answers 201 with a location
 * pointing at the single-item GET. DELETE loads, removes and saves. The private existence check
 * runs only after a concurrency failure on update.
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
    public class CompraFormaPagosController : ControllerBase
    {
        /// <summary>
        /// Each action's changes are written within that action by its own SaveChangesAsync call.
        /// </summary>
        private readonly Mobile31Context _context;

        public CompraFormaPagosController(Mobile31Context context)
        {
            _context = context;
        }

        // GET: api/CompraFormaPagos
        [HttpGet]
        public async Task<ActionResult<IEnumerable<CompraFormaPago>>> GetCompraFormaPago()
        {
            return await _context.CompraFormaPago.ToListAsync();
        }

        // GET: api/CompraFormaPagos/5
        [HttpGet("{id}")]
        public async Task<ActionResult<CompraFormaPago>> GetCompraFormaPago(int id)
        {
            // FindAsync searches by primary key and may return an entity the context already
            // tracks without querying.
            var compraFormaPago = await _context.CompraFormaPago.FindAsync(id);

            if (compraFormaPago == null)
            {
                return NotFound();
            }

            return compraFormaPago;
        }

        // PUT: api/CompraFormaPagos/5
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPut("{id}")]
        public async Task<IActionResult> PutCompraFormaPago(int id, CompraFormaPago compraFormaPago)
        {
            // For example, PUT api/CompraFormaPagos/5 with IdFormaPago 6 in the body returns 400
            // before any database work.
            if (id != compraFormaPago.IdFormaPago)
            {
                return BadRequest();
            }

            // The stored row is never loaded first, so the save writes every mapped column from
            // the posted values.
            _context.Entry(compraFormaPago).State = EntityState.Modified;

            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A conflict while the row still exists is rethrown rather than reported as 404.
                if (!CompraFormaPagoExists(id))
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

        // POST: api/CompraFormaPagos
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPost]
        public async Task<ActionResult<CompraFormaPago>> PostCompraFormaPago(CompraFormaPago compraFormaPago)
        {
            _context.CompraFormaPago.Add(compraFormaPago);
            await _context.SaveChangesAsync();

            // The key is read after the save, so the Location id holds the value the database
            // assigned.
            return CreatedAtAction("GetCompraFormaPago", new { id = compraFormaPago.IdFormaPago }, compraFormaPago);
        }

        // DELETE: api/CompraFormaPagos/5
        [HttpDelete("{id}")]
        public async Task<ActionResult<CompraFormaPago>> DeleteCompraFormaPago(int id)
        {
            var compraFormaPago = await _context.CompraFormaPago.FindAsync(id);
            if (compraFormaPago == null)
            {
                return NotFound();
            }

            _context.CompraFormaPago.Remove(compraFormaPago);
            await _context.SaveChangesAsync();

            return compraFormaPago;
        }

        private bool CompraFormaPagoExists(int id)
        {
            // Runs synchronously as a database query.
            return _context.CompraFormaPago.Any(e => e.IdFormaPago == id);
        }
    }
}
