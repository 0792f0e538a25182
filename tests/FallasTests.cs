using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using AppServer;
using Xunit;

namespace KNmActemBD.Tests
{
	public class FallasTests : Servidor
	{
		const string Inactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

		[Fact]
		public void FallaDelServicioLlegaComoCOMException()
		{
			object owner = null;
			// An unknown provider and a call made before any login both fault on the server, and
			// the fault text is expected to arrive unchanged.
			COMException ex = Assert.Throws<COMException>(() => Cliente("ana").AS_GetParams("NoHay", ref owner));
			Assert.Equal("El proveedor NoHay no existe en la sesion", ex.Message);
			ex = Assert.Throws<COMException>(() => Cliente().GenerarRMT(new object[] { 1 }));
			Assert.Equal("Debe ejecutar ProgramLogin antes de esta operacion", ex.Message);
		}

		[Fact]
		public void AS_DataRequestConValorNoArreglo()
		{
			COMException ex = Assert.Throws<COMException>(() => Cliente("ana").AS_DataRequest("Emp", "texto"));
			Assert.StartsWith("System.InvalidCastException", ex.Message);
		}

		[Fact]
		public void AS_ApplyUpdatesNoReenviaTrasTiempoAgotado()
		{
			// The session is kept busy by ActualizarSalidas, so the delta is applied only after
			// the client has timed out.
			KNmActem cliente = Cliente("ana");
			// The private field com holds the client's channel, so reflection can cut its
			// OperationTimeout to one second.
			IContextChannel canal = (IContextChannel)typeof(KNmActem).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cliente);
			canal.OperationTimeout = TimeSpan.FromSeconds(1);
			int errores;
			object owner = null;
			COMException ex;
			// While this lock is held, ActualizarSalidas blocks on the server inside ana's
			// session. A per-session instance runs one call at a time, so AS_ApplyUpdates waits
			// behind it until the client gives up.
			lock (KNmActemWCF.Salidas)
			{
				new Thread(() => { try { cliente.ActualizarSalidas("PRG-OCUPADO"); } catch (COMException) { } }).Start();
				Thread.Sleep(500);
				ex = Assert.Throws<COMException>(() => cliente.AS_ApplyUpdates("Emp", Encoding.UTF8.GetBytes("1;Ana"), 0, out errores, ref owner));
			}
			Assert.Equal("System.TimeoutException" + Inactividad, ex.Message);
		}

		[Fact]
		public void ConexionPerdida()
		{
			KNmActem reconecta = Cliente("ana"), sinReconexion = Cliente("luis"), rechazado = Cliente("ana", ""), inactivo = Cliente("marta");
			Host.Close();
			Host = KNmActemWCF.Abrir(Puerto);
			object salida;
			string error;
			// reconecta is expected to recover by itself and log in again as ana, so the result
			// shows ana and an empty company.
			Assert.Equal(0, reconecta.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
			Assert.Equal(new object[] { "select 1", "ana", "" }, (object[])salida);
			COMException ex = Assert.Throws<COMException>(() => sinReconexion.Generic(new object[] { 1 }, out salida));
			Assert.StartsWith("System.", ex.Message);
			Assert.EndsWith(Inactividad, ex.Message);
			// rechazado's login failed for lack of a password, and that same text is expected as
			// the message.
			ex = Assert.Throws<COMException>(() => rechazado.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
			Assert.Equal("Falta la clave", ex.Message);
			reconecta.Dispose();
			sinReconexion.Dispose();
			inactivo.Dispose();
		}
	}
}
