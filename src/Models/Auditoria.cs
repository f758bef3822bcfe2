/*
 * Records an audit row with an optional reference id and date.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Auditoria
    {

        [Key]
        public int IdAuditoria { get; set; }
        public int? IdUnica { get; set; }
        public DateTime? Fecha { get; set; }
    }
}
