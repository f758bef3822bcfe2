/*
 * Records a customer follow-up entry: who, when, its type, a reminder state and a note, with the
 * creating user and optional links to a purchase, a payment, an address and coordinates.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Mobile31.Models
{
    public class G_SeguimientoCliente
    {
        [Key]
        public int IdSeguimientoCliente { get; set; }
        /// <summary>
        /// Each of these ids is a plain nullable value with no navigation, joined by hand to
        /// Cliente or Personal.
        /// </summary>
        public int? IdCliente { get; set; }
        public int? IdSeguimientoTipo { get; set; }
        public int? IdSeguimientoRecordatorio { get; set; }
        public int? IdPersonal { get; set; }

        public string Codigo { get; set; }
        public DateTime? Fecha { get; set; }
        public string Nota { get; set; }

        public string Contacto { get; set; }
        public bool? Recordatorio { get; set; }
        /// <summary>
        /// Recordatorio and Realizado are nullable bools, so a filter on false leaves out rows that
        /// hold null.
        /// </summary>
        public bool? Realizado { get; set; }
        public string Usuario { get; set; }
        public string UsuarioCreacion { get; set; }
        public DateTime? FechaCreacion { get; set; }

        public DateTime? FechaEditado { get; set; }
        /// <summary>
        /// IdCompra and IdPago hold Compra and Pago keys by value, with Numero and NumeroPago as
        /// their matching text numbers.
        /// </summary>
        public int? IdCompra { get; set; }
        public int? IdTipo { get; set; }
        public DateTime? Hasta { get; set; }
        public int? IdPago { get; set; }

        public string Numero { get; set; }
        public string NumeroPago { get; set; }
        
        public DateTime? TiempoEstimado { get; set; }
        public string Direccion { get; set; }
        /// <summary>
        /// This int is non-nullable, so a follow-up with no address stores 0, not null.
        /// </summary>
        public int IdClienteDireccion { get; set; }
        /// <summary>
        /// Latitud and Longitud are nullable doubles, so an entry may have no position.
        /// </summary>
        public double? Latitud { get; set; }
        public double? Longitud { get; set; }



    }
}
