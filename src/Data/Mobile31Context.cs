/*
 * Maps the model classes to database tables through Entity Framework Core, with one DbSet per
 * entity that callers query and save through. The models carry only key attributes and plain
 * properties, so columns follow EF Core's naming conventions.
 */
using Microsoft.EntityFrameworkCore;
using Mobile31.Models;

namespace Mobile31.Data
{
    public class Mobile31Context : DbContext
    {
        /// <summary>
        /// The database provider and connection come from the options passed in, normally through
        /// dependency injection, because this class does not override OnConfiguring.
        /// </summary>
        public Mobile31Context(DbContextOptions<Mobile31Context> options)
            :base(options)
        {
        }

        /// <summary>
        /// The models declare no Table attribute, so EF Core's convention names each table after
        /// its DbSet property, and renaming a property changes the table it reads.
        /// </summary>
        public DbSet<Articulo> Articulo { get; set; }
        public DbSet<ArticuloBodega> ArticuloBodega { get; set; }
        public DbSet<Precio1> Precio1 { get; set; }
        public DbSet<Seteo> Seteo { get; set; }
        public DbSet<Cliente> Cliente { get; set; }
        public DbSet<Compra> Compra { get; set; }
        public DbSet<DetCompra> DetCompra { get; set; }

        public DbSet<ArticuloUnidad> ArticuloUnidad { get; set; }
        public DbSet<Personal> Personal { get; set; }
        public DbSet<CompraFormaPago> CompraFormaPago { get; set; }
        public DbSet<Pago> Pago { get; set; }
        public DbSet<ClienteGrupo> ClienteGrupo { get; set; }
        public DbSet<Seguridad> Seguridad { get; set; }

        public DbSet<Auditoria> Auditoria { get; set; }
        public DbSet<G_SeguimientoCliente> G_SeguimientoCliente { get; set; }

        public DbSet<ClienteCiudad> ClienteCiudad { get; set; }


    }
}
