/*
 * Holds one access entry with a type, position, name, code and a nullable access flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Seguridad
    {
        [Key]
        public int IdSeguridad { get; set; }
        public int? Tipo { get; set; }
        public int? Pos { get; set; }
        public string Nombre { get; set; }
        public string Codigo { get; set; }
        /// <summary>
        /// Acceso is nullable, so any check that expects true or false must handle null.
        /// </summary>
        public bool? Acceso { get; set; }
    }
}
