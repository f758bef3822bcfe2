/*
 * Holds one balance per Bodega value, stored as text.
 */
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class ArticuloBodega
    {
        /// <summary>
        /// The key is a string, unlike the int Bodega columns in Compra and DetCompra.
        /// </summary>
        [Key]
        public string Bodega { get; set; }
        public string Saldo { get; set; }
    }
}
