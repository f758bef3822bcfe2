/*
 * Maps a table with a single double column, which is also its key.
 */
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Precio1
    {
        /// <summary>
        /// As a floating-point key, a lookup by value matches only when the stored double is
        /// exactly equal.
        /// </summary>
        [Key]
        public double Precio { get; set; }
    }
}
