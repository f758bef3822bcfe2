/*
 * Holds company settings: name, address, phone, tax id and options for prices and decimal places.
 */
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Seteo
    {
        [Key]
        public int IdSeteo { get; set; }
        public string Empresa { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Ruc { get; set; }
        public string Comercial { get; set; }
        /// <summary>
        /// This bool is non-nullable, so it reads false when unset.
        /// </summary>
        public bool PrecioIncluyeIva { get; set; }
        /// <summary>
        /// These counts are non-nullable ints and default to 0 when a new row is built.
        /// </summary>
        public int DecimalesCantidad { get; set; }
        public int DecimalesPrecio { get; set; }
    }
}
