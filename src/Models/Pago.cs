/*
 * Holds one payment row tied by value to a Compra, with a payment form, bank, collector, amount
 * and reference numbers.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Pago
    {
        [Key]
        public int IdPago { get; set; }
        public int? IdPagoLote { get; set; }
        public int? IdCompra { get; set; }
        public int? IdFormaPago { get; set; }
        public int? IdBanco { get; set; }
        public int? IdCobrador { get; set; }
        public DateTime? Fecha { get; set; }
        public DateTime? FechaEditado { get; set; }
        /// <summary>
        /// The amount property differs from the class name only in case, which C# allows, and it is
        /// non-nullable, so an unset amount saves as 0.
        /// </summary>
        public double pago { get; set; }
        public string Concepto { get; set; }

        public string NumeroIngreso { get; set; }
        public string Cheque { get; set; }
        public string Nombre { get; set; }
        public string Numero { get; set; }
        /// <summary>
        /// Pendiente is a nullable flag, and null is a separate state from false.
        /// </summary>
        public bool? Pendiente { get; set; }
        public string Notas { get; set; }



    }
}
