-- Esquema de la base de datos de Mobile31 (SQL Server). Lotes separados por GO.

CREATE TABLE Articulo (
    IdArticulo int IDENTITY(1,1) PRIMARY KEY,
    IdUnidad int NULL,
    Codigo nvarchar(50) NULL,
    Articulo nvarchar(200) NULL,
    Notas nvarchar(500) NULL,
    Ubicacion nvarchar(100) NULL,
    Caracteristica nvarchar(500) NULL,
    FechaEditado datetime2 NULL,
    Precio1 float NULL,
    Precio2 float NULL,
    Precio3 float NULL,
    Precio4 float NULL,
    Precio5 float NULL,
    Iva float NULL,
    Saldo float NULL
);
GO

CREATE TABLE Seteo (
    IdSeteo int IDENTITY(1,1) PRIMARY KEY,
    Empresa nvarchar(200) NULL,
    Direccion nvarchar(200) NULL,
    Telefono nvarchar(50) NULL,
    Ruc nvarchar(20) NULL,
    Comercial nvarchar(200) NULL,
    PrecioIncluyeIva bit NOT NULL,
    DecimalesCantidad int NOT NULL,
    DecimalesPrecio int NOT NULL
);
GO

CREATE TABLE Cliente (
    IdCliente int IDENTITY(1,1) PRIMARY KEY,
    IdTipoRuc int NULL,
    IdTipoPrecio int NULL,
    IdGrupoCliente int NULL,
    IdCiudad int NULL,
    Nombre nvarchar(200) NULL,
    Codigo nvarchar(50) NULL,
    FechaEditado datetime2 NULL,
    Ruc nvarchar(20) NULL,
    Direccion nvarchar(200) NULL,
    Telefono nvarchar(50) NULL,
    Celular nvarchar(50) NULL,
    Contacto nvarchar(100) NULL,
    Comercial nvarchar(200) NULL,
    Email nvarchar(100) NULL,
    Proveedor bit NOT NULL,
    Ambos bit NOT NULL
);
GO

CREATE TABLE Compra (
    IdCompra int IDENTITY(1,1) PRIMARY KEY,
    IdCliente int NULL,
    IdFormaPago int NULL,
    IdTipoFactura int NULL,
    IdComprobante int NULL,
    IdCredTributario int NULL,
    IdVendedor int NULL,
    Fecha datetime2 NULL,
    FechaEditado datetime2 NULL,
    FechaVencimiento datetime2 NULL,
    Numero nvarchar(50) NULL,
    Notas nvarchar(500) NULL,
    Descuento float NULL,
    Descuento0 float NULL,
    ContadoCredito int NOT NULL,
    SubtotalExcento float NULL,
    SubtotalIva float NULL,
    Total float NULL,
    Borrar bit NULL,
    Comprobante nvarchar(50) NULL,
    AutFactura nvarchar(50) NULL,
    SerieFactura nvarchar(20) NULL,
    DescPorcIva0 float NULL,
    DescPorcIva float NULL,
    Retenido float NULL,
    Vuelto float NULL,
    Saldo float NULL,
    ClaveAcceso nvarchar(60) NULL,
    FE_Generado bit NULL,
    FE_Firmado bit NULL,
    FE_Enviado bit NULL,
    Contado float NULL,
    Iva float NULL,
    Bodega int NOT NULL,
    Flete float NOT NULL,
    Nombre nvarchar(200) NULL
);
GO

CREATE TABLE DetCompra (
    IdDetCompra int IDENTITY(1,1) PRIMARY KEY,
    IdCompra int NULL,
    IdUnidad int NULL,
    IdArticulo int NULL,
    Cantidad float NULL,
    Precio float NULL,
    Impuesto float NULL,
    DescuentoArt float NULL,
    DescuentoPorc float NULL,
    Notas nvarchar(500) NULL,
    CostoPromedio float NULL,
    Saldo float NULL,
    Bodega int NULL,
    FechaEditado datetime2 NULL
);
GO

CREATE TABLE ArticuloUnidad (
    IdUnidad int IDENTITY(1,1) PRIMARY KEY,
    Unidades nvarchar(50) NULL,
    Cantidad float NULL
);
GO

CREATE TABLE Personal (
    IdPersonal int IDENTITY(1,1) PRIMARY KEY,
    Nombre nvarchar(200) NULL,
    Cedula nvarchar(20) NULL,
    Codigo nvarchar(50) NULL,
    ClaveVendedor nvarchar(50) NULL,
    Vendedor bit NULL,
    FechaSalida datetime2 NULL,
    FechaEditado datetime2 NULL
);
GO

CREATE TABLE CompraFormaPago (
    IdFormaPago int IDENTITY(1,1) PRIMARY KEY,
    IdTipo int NOT NULL,
    FormaPago nvarchar(100) NULL
);
GO

CREATE TABLE Pago (
    IdPago int IDENTITY(1,1) PRIMARY KEY,
    IdPagoLote int NULL,
    IdCompra int NULL,
    IdFormaPago int NULL,
    IdBanco int NULL,
    IdCobrador int NULL,
    Fecha datetime2 NULL,
    FechaEditado datetime2 NULL,
    Pago float NOT NULL,
    Concepto nvarchar(200) NULL,
    NumeroIngreso nvarchar(50) NULL,
    Cheque nvarchar(50) NULL,
    Nombre nvarchar(200) NULL,
    Numero nvarchar(50) NULL,
    Pendiente bit NULL,
    Notas nvarchar(500) NULL
);
GO

CREATE TABLE ClienteGrupo (
    IdGrupoCliente int IDENTITY(1,1) PRIMARY KEY,
    Grupo nvarchar(100) NULL,
    IdCuenta int NULL
);
GO

CREATE TABLE Seguridad (
    IdSeguridad int IDENTITY(1,1) PRIMARY KEY,
    Tipo int NULL,
    Pos int NULL,
    Nombre nvarchar(100) NULL,
    Codigo nvarchar(50) NULL,
    Acceso bit NULL
);
GO

-- idTipoAudita: la tabla auditada; idAuditaEstado 4: fila borrada.
CREATE TABLE Auditoria (
    IdAuditoria int IDENTITY(1,1) PRIMARY KEY,
    IdUnica int NULL,
    Fecha datetime2 NULL,
    idTipoAudita int NULL,
    idAuditaEstado int NULL
);
GO

CREATE TABLE G_SeguimientoCliente (
    IdSeguimientoCliente int IDENTITY(1,1) PRIMARY KEY,
    IdCliente int NULL,
    IdSeguimientoTipo int NULL,
    IdSeguimientoRecordatorio int NULL,
    IdPersonal int NULL,
    Codigo nvarchar(50) NULL,
    Fecha datetime2 NULL,
    Nota nvarchar(1000) NULL,
    Contacto nvarchar(100) NULL,
    Recordatorio bit NULL,
    Realizado bit NULL,
    Usuario nvarchar(50) NULL,
    UsuarioCreacion nvarchar(50) NULL,
    FechaCreacion datetime2 NULL,
    FechaEditado datetime2 NULL,
    IdCompra int NULL,
    IdTipo int NULL,
    Hasta datetime2 NULL,
    IdPago int NULL,
    Numero nvarchar(50) NULL,
    NumeroPago nvarchar(50) NULL,
    TiempoEstimado datetime2 NULL,
    Direccion nvarchar(200) NULL,
    IdClienteDireccion int NOT NULL,
    Latitud float NULL,
    Longitud float NULL
);
GO

CREATE TABLE ClienteCiudad (
    IdCiudad int IDENTITY(1,1) PRIMARY KEY,
    Ciudad nvarchar(100) NULL
);
GO

-- Bodegas de DetCompra.Bodega; "Matriz" es la principal.
CREATE TABLE Bodega (
    IdBodega int IDENTITY(1,1) PRIMARY KEY,
    Bodega nvarchar(50) NULL
);
GO

-- Precio del artículo según el tipo de precio del cliente (Precio1 si no tiene).
CREATE PROCEDURE ArticuloPrecio
    @IdArticulo int,
    @IdCliente int,
    @Cantidad float,
    @IdFormaPago int
AS
SELECT CASE (SELECT IdTipoPrecio FROM Cliente WHERE IdCliente = @IdCliente)
        WHEN 2 THEN Precio2
        WHEN 3 THEN Precio3
        WHEN 4 THEN Precio4
        WHEN 5 THEN Precio5
        ELSE Precio1
    END AS Precio
FROM Articulo
WHERE IdArticulo = @IdArticulo;
GO

-- Saldo del artículo en cada bodega: compras (IdTipoFactura 4) menos ventas (IdTipoFactura 1).
CREATE PROCEDURE ArticuloSaldoBodega
    @IdArticulo int
AS
SELECT b.Bodega,
    CAST(COALESCE(SUM(CASE c.IdTipoFactura WHEN 4 THEN d.Cantidad WHEN 1 THEN -d.Cantidad ELSE 0 END), 0) AS nvarchar(30)) AS Saldo
FROM Bodega b
LEFT JOIN DetCompra d ON d.Bodega = b.IdBodega AND d.IdArticulo = @IdArticulo
LEFT JOIN Compra c ON c.IdCompra = d.IdCompra
GROUP BY b.IdBodega, b.Bodega
ORDER BY b.IdBodega;
GO

-- Saldo total del artículo: compras (IdTipoFactura 4) menos ventas (IdTipoFactura 1).
CREATE PROCEDURE ArticuloCalcularSaldo
    @IdArticulo int,
    @Saldo float OUTPUT
AS
SET @Saldo = (SELECT COALESCE(SUM(CASE c.IdTipoFactura WHEN 4 THEN d.Cantidad WHEN 1 THEN -d.Cantidad ELSE 0 END), 0)
    FROM DetCompra d
    JOIN Compra c ON c.IdCompra = d.IdCompra
    WHERE d.IdArticulo = @IdArticulo);
GO

-- Saldo de cada factura (Total menos sus pagos) de los clientes o proveedores cuyo Ruc o Nombre
-- contiene @Ruc.
CREATE PROCEDURE CompraRucSaldoActualiza
    @Proveedor bit,
    @Ruc nvarchar(50)
AS
UPDATE Compra
SET Saldo = COALESCE(Total, 0) - COALESCE((SELECT SUM(Pago) FROM Pago WHERE Pago.IdCompra = Compra.IdCompra), 0)
WHERE IdCliente IN (SELECT IdCliente FROM Cliente
    WHERE (Proveedor = @Proveedor OR Ambos = 1)
    AND (Ruc LIKE CONCAT('%', @Ruc, '%') OR Nombre LIKE CONCAT('%', @Ruc, '%')));
GO
