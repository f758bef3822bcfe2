/*
 * Provides CRUD endpoints for ClienteGrupo rows keyed by IdGrupoCliente, following the same
 * pattern as the city controller. Reads return the full table or one row found by primary key. PUT
 * replaces a row wholesale, POST adds one and answers 201 with its location, and DELETE echoes
 * back the removed row. ClienteGrupoExists is consulted only when saving a PUT throws a
 * concurrency exception.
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
    public class ClienteGruposController : ControllerBase
    {
        private readonly Mobile31Context _context;

        public ClienteGruposController(Mobile31Context context)
        {
            _context = context;
        }

        // GET: api/ClienteGrupos
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ClienteGrupo>>> GetClienteGrupo()
        {
            return await _context.ClienteGrupo.ToListAsync();
        }

        // GET: api/ClienteGrupos/5
        [HttpGet("{id}")]
        public async Task<ActionResult<ClienteGrupo>> GetClienteGrupo(int id)
        {
            var clienteGrupo = await _context.ClienteGrupo.FindAsync(id);

            if (clienteGrupo == null)
            {
                return NotFound();
            }

            return clienteGrupo;
        }

        // PUT: api/ClienteGrupos/5
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPut("{id}")]
        public async Task<IActionResult> PutClienteGrupo(int id, ClienteGrupo clienteGrupo)
        {
            // The key in the URL must match the body's IdGrupoCliente. For example, PUT
            // api/ClienteGrupos/3 with IdGrupoCliente 4 returns 400.
            if (id != clienteGrupo.IdGrupoCliente)
            {
                return BadRequest();
            }

            // Attaching with state Modified issues an UPDATE of all columns without loading the
            // row first. That is why a missing row only surfaces as an exception during save.
            _context.Entry(clienteGrupo).State = EntityState.Modified;

            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The existence query separates a deleted row (404) from other concurrency
                // conflicts, which are rethrown unchanged.
                if (!ClienteGrupoExists(id))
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

        // POST: api/ClienteGrupos
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPost]
        public async Task<ActionResult<ClienteGrupo>> PostClienteGrupo(ClienteGrupo clienteGrupo)
        {
            _context.ClienteGrupo.Add(clienteGrupo);
            await _context.SaveChangesAsync();

            // The action name string must match the GET-by-id method so the generated Location URL
            // resolves.
            return CreatedAtAction("GetClienteGrupo", new { id = clienteGrupo.IdGrupoCliente }, clienteGrupo);
        }

        // DELETE: api/ClienteGrupos/5
        [HttpDelete("{id}")]
        public async Task<ActionResult<ClienteGrupo>> DeleteClienteGrupo(int id)
        {
            var clienteGrupo = await _context.ClienteGrupo.FindAsync(id);
            if (clienteGrupo == null)
            {
                return NotFound();
            }

            _context.ClienteGrupo.Remove(clienteGrupo);
            await _context.SaveChangesAsync();

            // The removed entity is returned to the caller after the delete has been saved.
            return clienteGrupo;
        }

        private bool ClienteGrupoExists(int id)
        {
            return _context.ClienteGrupo.Any(e => e.IdGrupoCliente == id);
        }
    }
}
