using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using AppServer;
using KNmActemBD;

namespace KNmActemBD.Tests
{
	/// <summary>Hosts the stand-in server on a free loopback port for one test.</summary>
	public class Servidor : IDisposable
	{
		protected readonly int Puerto;
		protected ServiceHost Host;

		public Servidor()
		{
			// Port 0 makes the system choose a free port; the listener is stopped so the host can
			// bind that port.
			TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
			libre.Start();
			Puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
			libre.Stop();
			Host = KNmActemWCF.Abrir(Puerto);
		}

		protected KNmActem Cliente(string usuario = null, string clave = "clave")
		{
			KNmActem cliente = new KNmActem();
			cliente.Set_Appserver("127.0.0.1", Puerto.ToString());
			object datos;
			string error;
			if (usuario != null)
				cliente.ProgramLogin(new object[] { usuario, clave }, out datos, out error);
			return cliente;
		}

		public void Dispose()
		{
			Host.Abort();
		}
	}
}
