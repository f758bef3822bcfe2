/*
 * Holds one catalog item row, with a code, text fields, five price tiers, a tax value and a
 * balance.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Articulo
    {
        /// <summary>
        /// An int key is treated by EF Core as database-generated, so new rows are inserted with it
        /// left at 0.
        /// </summary>
        [Key]
        public int IdArticulo { get; set; }
        /// <summary>
        /// Holds an ArticuloUnidad key as a plain value, with no navigation, so EF Core creates no
        /// relationship and any lookup must join by hand.
        /// </summary>
        public int? IdUnidad { get; set; }
        public string Codigo { get; set; }
        public string articulo { get; set; }
        public string Notas { get; set; }
        public string Ubicacion { get; set; }
        public string Caracteristica { get; set; }
        public DateTime? FechaEditado { get; set; }
        public double? Precio1 { get; set; }
        public double? Precio2 { get; set; }
        public double? Precio3 { get; set; }
        public double? Precio4 { get; set; }
        public double? Precio5 { get; set; }
        public double? Iva { get; set; }
        public double? Saldo { get; set; }



    }
}
