/*
 * Exposes read-only endpoints that return Auditoria rows for one idTipoAudita value whose
 * idAuditaEstado is 4, sorted by Fecha. The second endpoint also keeps only rows after a given
 * date. Both run raw SQL through the injected context.
 */
using Microsoft.AspNetCore.Http;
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
    public class AuditoriasController : ControllerBase
    {
        private readonly Mobile31Context _context;

        public AuditoriasController(Mobile31Context context)
        {
            _context = context;
        }


        [HttpGet("Borrados/{idTabla}")]
        public async Task<ActionResult<IEnumerable<Auditoria>>> GetAuditoriaBorrados(int idTabla)  // lista auditorias de una tabla
        {

            // FromSqlRaw turns the {0} placeholder into a database parameter instead of splicing
            // idTabla into the text. An unmatched idTabla yields an empty list, not 404.
            List<Auditoria> borrados = await _context.Auditoria.FromSqlRaw("Select * From Auditoria Where idTipoAudita = {0} And idAuditaEstado = 4 Order by Fecha", idTabla).ToListAsync();

            return borrados;

        }


        [HttpGet("Borrados/{idTabla}/{fecha}")]
        public async Task<ActionResult<IEnumerable<Auditoria>>> GetAuditoriaBorradosFecha(int idTabla, DateTime fecha)  // lista auditorias de una tabla
        {

            // The strict > excludes rows whose Fecha equals the supplied date exactly.
            var sql = "Select * From Auditoria Where idTipoAudita = {0} And idAuditaEstado = 4 And fecha > {1} Order by Fecha";

            List<Auditoria> borrados = await _context.Auditoria.FromSqlRaw(sql, idTabla, fecha).ToListAsync();

            return borrados;

        }

    }
}
