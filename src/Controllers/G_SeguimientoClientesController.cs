/*
 * Exposes a JSON API over the G_SeguimientoCliente set of an injected Entity Framework Core
 * context: list all records, list those edited after a date, fetch, replace, create and delete by
 * key. Each action runs its query or change on that context, and every write is saved before the
 * response is built. PUT falls back on G_SeguimientoClienteExists to tell a missing row from a
 * real concurrency conflict, and POST points the client back at the single-record GET through
 * CreatedAtAction.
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
    public class G_SeguimientoClientesController : ControllerBase
    {
        private readonly Mobile31Context _context;

        public G_SeguimientoClientesController(Mobile31Context context)
        {
            _context = context;
        }

        // GET: api/G_SeguimientoClientes
        [HttpGet]
        public async Task<ActionResult<IEnumerable<G_SeguimientoCliente>>> GetG_SeguimientoCliente()
        {
            return await _context.G_SeguimientoCliente.OrderBy(it => it.FechaEditado).ToListAsync();
        }

        // GET: api/G_SeguimientoClientes/Fecha/2020-01-01
        [HttpGet("Fecha/{fecha}")]
        public async Task<ActionResult<IEnumerable<G_SeguimientoCliente>>> GetG_SeguimientoClienteFecha(DateTime fecha)
        {
            // The comparison is strict, so a record edited exactly at fecha is left out. For
            // example, fecha 2020-01-01 matches 2020-01-01T00:00:01 but not midnight itself.
            // Ascending order leaves the newest FechaEditado last.
            return await _context.G_SeguimientoCliente.Where(it=>it.FechaEditado > fecha).OrderBy(it => it.FechaEditado).ToListAsync();
        }

        // GET: api/G_SeguimientoClientes/5
        [HttpGet("{id}")]
        public async Task<ActionResult<G_SeguimientoCliente>> GetG_SeguimientoCliente(int id)
        {
            // FindAsync returns an entity the context already tracks before it queries the
            // database.
            var g_SeguimientoCliente = await _context.G_SeguimientoCliente.FindAsync(id);

            if (g_SeguimientoCliente == null)
            {
                return NotFound();
            }

            return g_SeguimientoCliente;
        }

        // PUT: api/G_SeguimientoClientes/5
        // To protect from overposting attacks, see https://go.microsoft.com/fwlink/?linkid=2123754
        [HttpPut("{id}")]
        public async Task<IActionResult> PutG_SeguimientoCliente(int id, G_SeguimientoCliente g_SeguimientoCliente)
        {
            // The route id must match the key in the body; on a mismatch nothing is attached or
            // saved.
            if (id != g_SeguimientoCliente.IdSeguimientoCliente)
            {
                return BadRequest();
            }

            // Marking the entity Modified without loading it makes SaveChanges write every mapped
            // column from the posted body.
            _context.Entry(g_SeguimientoCliente).State = EntityState.Modified;

            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // If the row no longer exists, the conflict is answered with 404; otherwise the
                // exception is rethrown to the caller.
                if (!G_SeguimientoClienteExists(id))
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

        // POST: api/G_SeguimientoClientes
        // To protect from overposting attacks, see https://go.microsoft.com/fwlink/?linkid=2123754
        [HttpPost]
        public async Task<ActionResult<G_SeguimientoCliente>> PostG_SeguimientoCliente(G_SeguimientoCliente g_SeguimientoCliente)
        {
            _context.G_SeguimientoCliente.Add(g_SeguimientoCliente);
            await _context.SaveChangesAsync();

            // The Location header is built from IdSeguimientoCliente as it stands after saving, so
            // it points at GET api/G_SeguimientoClientes/{id}.
            return CreatedAtAction("GetG_SeguimientoCliente", new { id = g_SeguimientoCliente.IdSeguimientoCliente }, g_SeguimientoCliente);
        }

        // DELETE: api/G_SeguimientoClientes/5
        [HttpDelete("{id}")]
        public async Task<ActionResult<G_SeguimientoCliente>> DeleteG_SeguimientoCliente(int id)
        {
            var g_SeguimientoCliente = await _context.G_SeguimientoCliente.FindAsync(id);
            if (g_SeguimientoCliente == null)
            {
                return NotFound();
            }

            _context.G_SeguimientoCliente.Remove(g_SeguimientoCliente);
            await _context.SaveChangesAsync();

            // The deleted entity is echoed back in the response body.
            return g_SeguimientoCliente;
        }

        private bool G_SeguimientoClienteExists(int id)
        {
            // This runs a synchronous database query, unlike the awaited calls elsewhere in the
            // controller.
            return _context.G_SeguimientoCliente.Any(e => e.IdSeguimientoCliente == id);
        }
    }
}
