/*
 * Provides CRUD endpoints for ClienteCiudad rows keyed by IdCiudad, all working through the
 * injected Mobile31Context. GET lists every row or finds one by key, POST inserts, PUT overwrites
 * an existing row from the request body, and DELETE removes a row and returns it. The private
 * existence check runs only after a concurrency failure during PUT, to tell a vanished row (404)
 * apart from any other conflict, which is rethrown.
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
    public class ClienteCiudadesController : ControllerBase
    {
        private readonly Mobile31Context _context;

        public ClienteCiudadesController(Mobile31Context context)
        {
            _context = context;
        }

        // GET: api/ClienteCiudades
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ClienteCiudad>>> GetClienteCiudad()
        {
            return await _context.ClienteCiudad.ToListAsync();
        }

        // GET: api/ClienteCiudades/5
        [HttpGet("{id}")]
        public async Task<ActionResult<ClienteCiudad>> GetClienteCiudad(int id)
        {
            var clienteCiudad = await _context.ClienteCiudad.FindAsync(id);

            if (clienteCiudad == null)
            {
                return NotFound();
            }

            return clienteCiudad;
        }

        // PUT: api/ClienteCiudades/5
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPut("{id}")]
        public async Task<IActionResult> PutClienteCiudad(int id, ClienteCiudad clienteCiudad)
        {
            // The route id and the body's IdCiudad must agree, otherwise the request is rejected
            // before anything is tracked.
            if (id != clienteCiudad.IdCiudad)
            {
                return BadRequest();
            }

            // Marking the whole entity Modified makes SaveChanges write every mapped column.
            // Properties missing from the request body are therefore stored as their default
            // values.
            _context.Entry(clienteCiudad).State = EntityState.Modified;

            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // EF raises this when the update did not affect the expected rows. If the key no
                // longer exists the caller gets 404, and any other cause propagates.
                if (!ClienteCiudadExists(id))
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

        // POST: api/ClienteCiudades
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPost]
        public async Task<ActionResult<ClienteCiudad>> PostClienteCiudad(ClienteCiudad clienteCiudad)
        {
            _context.ClienteCiudad.Add(clienteCiudad);
            await _context.SaveChangesAsync();

            // IdCiudad is read after saving, so a key assigned by the store is included in the
            // Location header pointing at the GET-by-id action.
            return CreatedAtAction("GetClienteCiudad", new { id = clienteCiudad.IdCiudad }, clienteCiudad);
        }

        // DELETE: api/ClienteCiudades/5
        [HttpDelete("{id}")]
        public async Task<ActionResult<ClienteCiudad>> DeleteClienteCiudad(int id)
        {
            var clienteCiudad = await _context.ClienteCiudad.FindAsync(id);
            if (clienteCiudad == null)
            {
                return NotFound();
            }

            _context.ClienteCiudad.Remove(clienteCiudad);
            await _context.SaveChangesAsync();

            return clienteCiudad;
        }

        private bool ClienteCiudadExists(int id)
        {
            return _context.ClienteCiudad.Any(e => e.IdCiudad == id);
        }
    }
}
