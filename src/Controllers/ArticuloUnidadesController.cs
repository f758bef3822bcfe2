/*
 * Exposes REST endpoints to list, read, create, replace and delete ArticuloUnidad rows through the
 * injected Mobile31Context. Each action works on the ArticuloUnidad set and saves at once.
 * Single-row lookups use FindAsync on the key, while the private existence check filters on
 * IdUnidad, so both are treated as the same id. PUT and POST take the whole entity from the
 * request body, and PUT calls the existence check only after a concurrency failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Mobile31.Data;
using Mobile31.Models;

namespace Mobile31.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ArticuloUnidadesController : ControllerBase
    {
        /// <summary>
        /// Context supplied by dependency injection; every action reads and writes through it and
        /// calls SaveChangesAsync itself.
        /// </summary>
        private readonly Mobile31Context _context;

        public ArticuloUnidadesController(Mobile31Context context)
        {
            _context = context;
        }

        // GET: api/ArticuloUnidades
        [HttpGet]
        public async Task<ActionResult<IEnumerable<ArticuloUnidad>>> GetArticuloUnidad()
        {
            return await _context.ArticuloUnidad.ToListAsync();
        }

        // GET: api/ArticuloUnidades/5
        [HttpGet("{id}")]
        public async Task<ActionResult<ArticuloUnidad>> GetArticuloUnidad(int id)
        {
            // FindAsync returns an already tracked entity if there is one, otherwise queries by
            // primary key; null becomes a 404.
            var articuloUnidad = await _context.ArticuloUnidad.FindAsync(id);

            if (articuloUnidad == null)
            {
                return NotFound();
            }

            return articuloUnidad;
        }

        // PUT: api/ArticuloUnidades/5
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPut("{id}")]
        public async Task<IActionResult> PutArticuloUnidad(int id, ArticuloUnidad articuloUnidad)
        {
            // The route id must equal the body's IdUnidad, e.g. PUT api/ArticuloUnidades/5 with
            // IdUnidad 6 returns 400 before any database work.
            if (id != articuloUnidad.IdUnidad)
            {
                return BadRequest();
            }

            // Marking the detached body entity Modified makes SaveChangesAsync update every
            // non-key column from it, so fields the client left out are written with their default
            // values.
            _context.Entry(articuloUnidad).State = EntityState.Modified;

            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency exception with no row left for this id is reported as 404; any
                // other conflict propagates unchanged.
                if (!ArticuloUnidadExists(id))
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

        // POST: api/ArticuloUnidades
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPost]
        public async Task<ActionResult<ArticuloUnidad>> PostArticuloUnidad(ArticuloUnidad articuloUnidad)
        {
            _context.ArticuloUnidad.Add(articuloUnidad);
            await _context.SaveChangesAsync();

            // The Location header points at the single-item GET using IdUnidad as it stands after
            // saving, and the saved entity is echoed in the body.
            return CreatedAtAction("GetArticuloUnidad", new { id = articuloUnidad.IdUnidad }, articuloUnidad);
        }

        // DELETE: api/ArticuloUnidades/5
        [HttpDelete("{id}")]
        public async Task<ActionResult<ArticuloUnidad>> DeleteArticuloUnidad(int id)
        {
            var articuloUnidad = await _context.ArticuloUnidad.FindAsync(id);
            if (articuloUnidad == null)
            {
                return NotFound();
            }

            // The removed entity is returned in the response body after the delete is saved.
            _context.ArticuloUnidad.Remove(articuloUnidad);
            await _context.SaveChangesAsync();

            return articuloUnidad;
        }

        /// <summary>
        /// Synchronous Any query, used only by PutArticuloUnidad after a concurrency failure.
        /// </summary>
        private bool ArticuloUnidadExists(int id)
        {
            return _context.ArticuloUnidad.Any(e => e.IdUnidad == id);
        }
    }
}
