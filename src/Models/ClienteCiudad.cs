/*
 * Maps a city id to its name, matched by value from Cliente.IdCiudad.
 */
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class ClienteCiudad
    {
        [Key]
        public int IdCiudad { get; set; }
        public string Ciudad { get; set; }
    }
}
