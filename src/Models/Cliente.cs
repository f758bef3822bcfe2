/*
 * Holds one customer or supplier record with contact details and optional links to price type,
 * group and city.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class Cliente
    {
        [Key]
        public int IdCliente { get; set; }
        /// <summary>
        /// These are plain nullable ids with no navigation properties, so matching them to
        /// ClienteGrupo or ClienteCiudad rows needs an explicit join.
        /// </summary>
        public int? IdTipoRuc { get; set; }
        public int? IdTipoPrecio { get; set; }
        public int? IdGrupoCliente { get; set; }
        public int? IdCiudad { get; set; }

        public string Nombre { get; set; }
        public string Codigo { get; set; }
        public DateTime? FechaEditado { get; set; }
        public string Ruc { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Celular { get; set; }
        public string Contacto { get; set; }
        public string Comercial { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Non-nullable bools default to false when a new row is built, and EF Core fails to
        /// materialize a row if the column holds null.
        /// </summary>
        public bool Proveedor { get; set; }
        public bool Ambos { get; set; }

    }
}
