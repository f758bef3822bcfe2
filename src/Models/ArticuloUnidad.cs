/*
 * Lists units, each with an int key, a label and an optional quantity.
 */
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class ArticuloUnidad
    {
        [Key]
        public int IdUnidad { get; set; }
        public string Unidades { get; set; }
        public double? Cantidad { get; set; }
    }
}
