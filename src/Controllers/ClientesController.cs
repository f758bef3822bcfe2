using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Mobile31.Data;
using Mobile31.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Mobile31.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ClientesController : ControllerBase
    {
        //Captura los datos de Mobile31Context.
        private readonly Mobile31Context _context;

        //Constructor que guarda los datos en el parámetro context.
        public ClientesController(Mobile31Context context)
        {
            _context = context;
        }

        // GET: api/Clientes
        //Retorna un Task con una lista de todos los clientes.
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Cliente>>> GetCliente()
        {
            var lista = await _context.Cliente.OrderBy(it => it.FechaEditado).ToListAsync();

            return lista;

        }


        // GET: api/Clientes/Ultimo
        //Retorna un Task con el último cliente editado del tipo ingresado.
        [HttpGet("Ultimo/{proveedor}")]
        public async Task<ActionResult<Cliente>> GetClienteUltimo(bool proveedor)
        {
            // Unlike the listing endpoints, clients marked Ambos are not included here. When
            // nothing matches, null is returned as an empty response rather than NotFound.
            var ultimoCliente = await _context.Cliente.Where(cl => cl.Proveedor == proveedor).OrderByDescending(it => it.FechaEditado).FirstOrDefaultAsync();

            return ultimoCliente;

        }


        // GET: api/Clientes/Posterior
        //Retorna un Task con una lista de los clientes del tipo ingresado o de ambos tipos.
        [HttpGet("Posterior/{proveedor}/{rv}")]
        public async Task<ActionResult<IEnumerable<Cliente>>> GetClientePosterior(bool proveedor, String rv)
        {
            // Rows with Ambos set are returned whatever proveedor is.
            var lista = await _context.Cliente.Where(cl => cl.Proveedor == proveedor || cl.Ambos == true).OrderBy(it => it.FechaEditado).ToListAsync();

            return lista;
        }


        // GET: api/Clientes/Tipo
        //Retorna un Task con los clientes del tipo ingresado o de ambos tipos.
        [HttpGet("Tipo/{proveedor}")]
        public async Task<ActionResult<IEnumerable<Cliente>>> GetClienteTipo(bool proveedor)
        {
            var lista = await _context.Cliente.Where(cl => cl.Proveedor == proveedor || cl.Ambos == true).OrderByDescending(it => it.FechaEditado).ToListAsync();

            return lista;

        }


        // GET: api/Clientes/Paginar
        //Retorna un Task con una página de clientes filtrada por nombre o RUC.
        [HttpGet("Paginar/{filtro}/{pageIndex}/{pageSize}")]
        public async Task<ActionResult<IEnumerable<Cliente>>> GetClientePaginar(String filtro, int pageIndex, int pageSize)
        {
            String[] filtros;
            // The route needs a non-empty segment, so "_" stands for "no filter". An empty string
            // passes every Contains test, so every row matches.
            if (filtro == "_") { filtro = ""; }
            // Only the first three space-separated words are used. For example, "juan perez 2023
            // x" uses "juan", "perez" and "2023", and ignores "x". Double spaces produce empty
            // words, which match everything.
            filtros = filtro.Split(" ");
            String filtro2 = "";
            String filtro3 = "";
            if (filtros.Length > 1)
            {
                filtro2 = filtros[1];
            }
            if (filtros.Length > 2)
            {
                filtro3 = filtros[2];
            }
            // The first word may match Nombre or Ruc. The second and third must both appear in
            // Nombre.
            var pagina = await _context.Cliente
            .Where(it => (it.Nombre.Contains(filtros[0]) || it.Ruc.Contains(filtros[0])) && it.Nombre.Contains(filtro2) && it.Nombre.Contains(filtro3))
            .OrderBy(it => it.Nombre)
            .Skip((pageIndex - 1) * pageSize)
            .Take(pageSize)
            .ToListAsync();
            return pagina;
        }


        // GET: api/Clientes/Fecha
        //Retorna un Task con los clientes editados después de la fecha ingresada, del tipo ingresado o de ambos tipos.
        [HttpGet("Tipo/{proveedor}/Fecha/{fecha}")]
        public async Task<ActionResult<IEnumerable<Cliente>>> GetClienteFecha(bool proveedor, DateTime fecha)
        {
            // The comparison is strictly later, so passing the newest FechaEditado already
            // received does not return that client again.
            var lista = await _context.Cliente.Where(it => it.FechaEditado > fecha && (it.Proveedor == proveedor || it.Ambos == true)).OrderBy(it => it.FechaEditado).ToListAsync();

            return lista;

        }


        // GET: api/Clientes/5
        //Retorna un cliente por id o error.
        [HttpGet("{id}")]
        public async Task<ActionResult<Cliente>> GetCliente(int id)
        {
            var cliente = await _context.Cliente.FindAsync(id);

            if (cliente == null)
            {
                return NotFound();
            }

            return cliente;
        }



        // PUT: api/Clientes/5
        //modifica un cliente por el id.

        [HttpPut("{id}")]
        public async Task<ActionResult<Cliente>> PutCliente(int id, Cliente cliente)
        {
            if (id != cliente.IdCliente)
            {
                return BadRequest();
            }
            //guarda la fecha del editado.
            cliente.FechaEditado = DateTime.Now;

            // Every column is marked modified, so fields the request leaves out are overwritten
            // with their defaults.
            _context.Entry(cliente).State = EntityState.Modified;

            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure on a row that no longer exists becomes NotFound. Any other
                // concurrency failure is rethrown.
                if (!ClienteExists(id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return cliente;
        }



        // POST: api/Clientes
        //Inserta un cliente nuevo, guardando la fecha.

        [HttpPost]
        public async Task<ActionResult<Cliente>> PostCliente(Cliente cliente)
        {
            //guarda la fecha del editado.
            cliente.FechaEditado = DateTime.Now;

            _context.Cliente.Add(cliente);
            await _context.SaveChangesAsync();

            // IdCliente is read after SaveChangesAsync, so any key generated by the database ends
            // up in the Location header.
            return CreatedAtAction("GetCliente", new { id = cliente.IdCliente }, cliente);
        }


        // DELETE: api/Clientes/5
        //Busca el cliente por id y lo elimina.

        [HttpDelete("{id}")]
        public async Task<ActionResult<Cliente>> DeleteCliente(int id)
        {
            //busca el cliente.
            var cliente = await _context.Cliente.FindAsync(id);
            //si no existe, retorna not found.
            if (cliente == null)
            {
                return NotFound();
            }
            _context.Cliente.Remove(cliente);
            await _context.SaveChangesAsync();

            return cliente;
        }


        //si no existe en la lista, retorna false.
        private bool ClienteExists(int id)
        {
            // This runs synchronously and is only reached from PutCliente's concurrency handler.
            return _context.Cliente.Any(e => e.IdCliente == id);
        }
    }
}
