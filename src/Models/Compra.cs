/*
 * Holds one purchase or invoice header: party, payment form, dates, discounts, subtotals, totals,
 * balance and electronic-document flags. DetCompra lines and Pago rows refer to it by IdCompra,
 * and that link exists only as a stored value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Compra
    {
        [Key]
        public int IdCompra { get; set; }
        /// <summary>
        /// IdCliente and IdFormaPago hold the keys of Cliente and CompraFormaPago rows, with no
        /// navigation, so they are not checked by the model.
        /// </summary>
        public int? IdCliente { get; set; }
        public int? IdFormaPago { get; set; }
        public int? IdTipoFactura { get; set; }
        public int? IdComprobante { get; set; }
        public int? IdCredTributario { get; set; }
        public int? IdVendedor { get; set; }
        public DateTime? Fecha { get; set; }
        public DateTime? FechaEditado { get; set; }
        public DateTime? FechaVencimiento { get; set; }
        public string Numero { get; set; }
        public string Notas { get; set; }
        public double? Descuento { get; set; }
        public double? Descuento0 { get; set; }
        /// <summary>
        /// Unlike most fields here this is a non-nullable int, so it reads as 0 when unset and the
        /// column cannot hold null.
        /// </summary>
        public int ContadoCredito { get; set; }
        public double? SubtotalExcento { get; set; }
        public double? SubtotalIva { get; set; }
        public double? Total { get; set; }
        public bool? Borrar { get; set; }
        public string Comprobante { get; set; }
        public string AutFactura { get; set; }
        public string SerieFactura { get; set; }
        public double? DescPorcIva0 { get; set; }
        public double? DescPorcIva { get; set; }
        public double? Retenido { get; set; }
        public double? Vuelto { get; set; }
        /// <summary>
        /// Saldo is nullable, so code that sums or compares it has to treat null apart from 0.
        /// </summary>
        public double? Saldo { get; set; }
        public string ClaveAcceso { get; set; }
        /// <summary>
        /// These nullable flags have three states, and null is distinct from false for any code
        /// that filters on them.
        /// </summary>
        public bool? FE_Generado { get; set; }
        public bool? FE_Firmado { get; set; }
        public bool? FE_Enviado { get; set; }
        public double? Contado { get; set; }
        public double? Iva { get; set; }
        /// <summary>
        /// Bodega and Flete are non-nullable, so a new Compra saves 0 for both unless they are set.
        /// </summary>
        public int Bodega { get; set; }
        public double Flete { get; set; }
        public string Nombre { get; set; }




    }
}
