/*
 * Lists the payment forms by id, with a type number and a display name.
 */
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class CompraFormaPago
    {
        [Key]
        public int IdFormaPago { get; set; }
        public int IdTipo { get; set; }
        public string FormaPago { get; set; }
    }
}
