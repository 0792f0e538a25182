using System;
using System.Runtime.InteropServices;
using System.Text;
using AppServer;
using Xunit;

namespace KNmActemBD.Tests
{
	public class TrabajosTests : Servidor
	{
		[Fact]
		public void DisposeCierraElCanal()
		{
			KNmActem cliente = Cliente("ana");
			cliente.BuscarFechaServidor();
			cliente.Dispose();
			Assert.Throws<COMException>(() => cliente.BuscarFechaServidor());
		}

		[Fact]
		public void ProgramLoginAceptaYRechaza()
		{
			KNmActem cliente = Cliente();
			object datos;
			string error;
			Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
			object[] sesion = (object[])datos;
			Assert.Equal("ana", sesion[0]);
			Assert.NotEmpty((string)sesion[1]);
			Assert.Equal(1, cliente.ProgramLogin(new object[] { "ana", "" }, out datos, out error));
			Assert.Equal("Falta la clave", error);
			Assert.Equal(1, cliente.ProgramLogin(new object[] { "", "clave" }, out datos, out error));
			Assert.Equal("Falta el usuario", error);
		}

		[Fact]
		public void Proveedores()
		{
			KNmActem cliente = Cliente("ana");
			int errores, registros;
			object owner = null, parametros = new object[] { "x" };
			Assert.Equal(DBNull.Value, cliente.AS_ApplyUpdates("Emp", Encoding.UTF8.GetBytes("1;Ana\n2;Luis\n3;Lucia"), 0, out errores, ref owner));
			Assert.Equal(0, errores);
			// The filter "Lu" matches 2;Luis and 3;Lucia, and a Count of 1 keeps only the first,
			// so the result is the single row 2;Luis.
			object paquete = cliente.AS_GetRecords("Emp", 1, out registros, 0, "Lu", ref parametros, ref owner);
			Assert.Equal("2;Luis", Encoding.UTF8.GetString((byte[])paquete));
			Assert.Equal(1, registros);
			Assert.Equal("Emp", cliente.AS_GetProviderNames());
			Assert.Equal("a;b", cliente.AS_DataRequest("Emp", new object[] { "a", "b" }));
			// As in GenericConArregloYDBNull, DBNull is expected to become an array with one empty
			// string, which joins to "".
			Assert.Equal("", cliente.AS_DataRequest("Emp", DBNull.Value));
			Assert.Equal("2;Luis", cliente.AS_RowRequest("Emp", "2;Luis", 0, ref owner));
			// Every row equal to the command text is removed, which leaves 1;Ana and 3;Lucia, so
			// AS_GetParams counts 2.
			cliente.AS_Execute("Emp", "2;Luis", ref parametros, ref owner);
			Assert.Equal(2, cliente.AS_GetParams("Emp", ref owner));
		}

		[Fact]
		public void AS_GetRecordsNormalizaArgumentos()
		{
			KNmActem cliente = Cliente("ana");
			int errores, registros;
			object owner = null;
			cliente.AS_ApplyUpdates("Emp", Encoding.UTF8.GetBytes("1;Ana\n2;Luis"), 0, out errores, ref owner);
			foreach (object valor in new object[] { DBNull.Value, 5 })
			{
				object parametros = valor;
				// A null command text is expected to go out as "", which matches both rows. Both a
				// DBNull and a non-array Params are expected to come back as "".
				cliente.AS_GetRecords("Emp", -1, out registros, 0, null, ref parametros, ref owner);
				Assert.Equal(2, registros);
				Assert.Equal("", parametros);
			}
		}

		[Fact]
		public void BuscarFechaServidor()
		{
			Assert.InRange(Cliente().BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		}

		[Fact]
		public void GenericConArregloYDBNull()
		{
			KNmActem cliente = Cliente("ana");
			object salida;
			Assert.Equal(2, cliente.Generic(new object[] { 7, "b" }, out salida));
			Assert.Equal(new object[] { 7, "b" }, (object[])salida);
			// The DBNull becomes a one-element array holding "", so the length returned is 1.
			Assert.Equal(1, cliente.Generic(DBNull.Value, out salida));
			Assert.Equal(new object[] { "" }, (object[])salida);
		}

		[Fact]
		public void AsignaEmpresaYEjecutarSQL()
		{
			KNmActem cliente = Cliente("ana");
			object salida;
			string error;
			cliente.AsignaEmpresa(new object[] { "EMP1" });
			Assert.Equal(0, cliente.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
			// The server appends the session's user and the company set by AsignaEmpresa to the
			// input.
			Assert.Equal(new object[] { "select 1", "ana", "EMP1" }, (object[])salida);
			Assert.Equal(1, cliente.EjecutarSQL(new object[] { "" }, out salida, out error));
			Assert.Equal("No hay datos que procesar", error);
		}

		[Fact]
		public void ProcesarYGenerarRMT()
		{
			KNmActem cliente = Cliente("ana");
			object salida;
			string error;
			Assert.Equal(0, cliente.Procesar(new object[] { "nomina" }, out salida, out error));
			// With no AsignaEmpresa call, the company part is the empty string the session starts
			// with.
			Assert.Equal(new object[] { "nomina", "ana", "" }, (object[])salida);
			Assert.Equal(3, cliente.GenerarRMT(new object[] { 1, 2, 3 }));
		}

		[Fact]
		public void ActualizarSalidas()
		{
			Cliente("ana").ActualizarSalidas("PRG-SALIDA");
			// Salidas is static and shared by every session, so it is read under the same lock the
			// server takes to add to it.
			lock (KNmActemWCF.Salidas)
				Assert.Contains("ana PRG-SALIDA", KNmActemWCF.Salidas);
		}

		[Fact]
		public void BuscarPathProgramaArreglo()
		{
			object salida;
			Cliente("ana").BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "C:\\prog", "U", "ana", out salida);
			// Each program code is joined to the params string with a backslash and given the
			// suffix .exe.
			Assert.Equal(new object[] { "C:\\prog\\NM001.exe", "C:\\prog\\NM002.exe" }, (object[])salida);
		}
	}
}
