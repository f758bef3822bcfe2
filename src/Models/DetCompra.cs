/*
 * Holds one line of a Compra: item, unit, quantity, price, tax, discounts, average cost and
 * balance.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class DetCompra
    {
        [Key]
        public int IdDetCompra { get; set; }
        /// <summary>
        /// Lines are tied to their header only by this nullable value, so a line with null IdCompra
        /// belongs to no Compra.
        /// </summary>
        public int? IdCompra { get; set; }
        public int? IdUnidad { get; set; }
        public int? IdArticulo { get; set; }
        public double? Cantidad { get; set; }
        public double? Precio { get; set; }
        public double? Impuesto { get; set; }
        public double? DescuentoArt { get; set; }
        public double? DescuentoPorc { get; set; }
        public string Notas { get; set; }
        public double? CostoPromedio { get; set; }
        public double? Saldo { get; set; }
        /// <summary>
        /// Bodega here is a nullable int, while Compra.Bodega is a non-nullable int.
        /// </summary>
        public int? Bodega { get; set; }
        public DateTime? FechaEditado { get; set; }



    }
}
