/*
 * Holds a staff member with identity numbers, a sales-code text, a salesperson flag and an
 * optional leaving date.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Personal
    {
        [Key]
        public int IdPersonal { get; set; }
        public string Nombre { get; set; }
        public string Cedula { get; set; }
        public string Codigo { get; set; }
        public string ClaveVendedor { get; set; }
        public bool? Vendedor { get; set; }
        /// <summary>
        /// FechaSalida is nullable, so a row with no value has no leaving date stored.
        /// </summary>
        public DateTime? FechaSalida { get; set; }
        public DateTime? FechaEditado { get; set; }

    }
}
