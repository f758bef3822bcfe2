/*
 * Holds a customer group name with an optional account id.
 */
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class ClienteGrupo
    {
        [Key]
        public int IdGrupoCliente { get; set; }
        public string Grupo { get; set; }
        public int? IdCuenta { get; set; }
    }
}
