// A plain stand-in for the real application server: it hosts the contract IKNmActemWCF on
// net.tcp://127.0.0.1:PORT/IKNmActemWCF, one instance per session, and computes every answer from
// the call's input and the session's state (user, company, providers). It has no database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using KNmActemBD.ServiceReference;

namespace AppServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
	public class KNmActemWCF : IKNmActemWCF
	{
		/// <summary>The program exits recorded by ActualizarSalidas, in order.</summary>
		public static readonly List<string> Salidas = new List<string>();
		string usuario;
		string empresa = "";
		readonly Dictionary<string, List<string>> proveedores = new Dictionary<string, List<string>>();

		public static ServiceHost Abrir(int puerto)
		{
			ServiceHost host = new ServiceHost(typeof(KNmActemWCF));
			host.AddServiceEndpoint(typeof(IKNmActemWCF), new NetTcpBinding(SecurityMode.None),
				"net.tcp://127.0.0.1:" + puerto + "/IKNmActemWCF");
			host.Open();
			return host;
		}

		static void Main(string[] args)
		{
			ServiceHost host = Abrir(int.Parse(args[0]));
			Console.WriteLine("AppServer escuchando en net.tcp://127.0.0.1:" + args[0] + "/IKNmActemWCF (Enter para terminar)");
			// Without standard input (started in the background) it runs until it is ended.
			if (Console.ReadLine() == null)
				Thread.Sleep(Timeout.Infinite);
			host.Close();
		}

		void RequiereLogin()
		{
			if (usuario == null)
				throw new FaultException("Debe ejecutar ProgramLogin antes de esta operacion");
		}

		List<string> Proveedor(string nombre)
		{
			RequiereLogin();
			List<string> filas;
			if (nombre == null || !proveedores.TryGetValue(nombre, out filas))
				throw new FaultException("El proveedor " + nombre + " no existe en la sesion");
			return filas;
		}

		static string[] Filas(object paquete)
		{
			return Encoding.UTF8.GetString((byte[])paquete).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			RequiereLogin();
			List<string> filas;
			if (!proveedores.TryGetValue(ProviderName, out filas))
				proveedores[ProviderName] = filas = new List<string>();
			filas.AddRange(Filas(Delta));
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			IEnumerable<string> filas = Proveedor(ProviderName).Where(f => f.Contains(CommandText));
			string[] salida = (Count < 0 ? filas : filas.Take(Count)).ToArray();
			RecsOut = salida.Length;
			return Encoding.UTF8.GetBytes(string.Join("\n", salida));
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			RequiereLogin();
			return string.Join(";", Data);
		}

		public object AS_GetProviderNames()
		{
			RequiereLogin();
			return string.Join(";", proveedores.Keys);
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			return Proveedor(ProviderName).Count;
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			Proveedor(ProviderName);
			return Row;
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			Proveedor(ProviderName).RemoveAll(f => f == CommandText);
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			string user = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
			string password = pDataIN != null && pDataIN.Length > 1 ? Convert.ToString(pDataIN[1]) : "";
			pDataOUT = null;
			pStError = user == "" ? "Falta el usuario" : password == "" ? "Falta la clave" : "";
			if (pStError != "")
				return 1;
			usuario = user;
			pDataOUT = new object[] { usuario, OperationContext.Current.SessionId };
			return 0;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			RequiereLogin();
			pDataOUT = pDataIN;
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			RequiereLogin();
			lock (Salidas)
				Salidas.Add(usuario + " " + pStCodProg);
			Console.WriteLine("Salida del programa " + pStCodProg + " del usuario " + usuario);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			RequiereLogin();
			pDataOUT = pArrPrograma.Select(p => (object)(pStParams + "\\" + p + ".exe")).ToArray();
		}

		public int GenerarRMT(object[] pDataIN)
		{
			RequiereLogin();
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			RequiereLogin();
			empresa = Convert.ToString(pDataIN[0]);
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			return Procesar(pDataIN, out pDataOUT, out pStError);
		}

		public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
		{
			RequiereLogin();
			pDataOut = null;
			pStError = pDataIn == null || pDataIn.Length == 0 || Convert.ToString(pDataIn[0]) == "" ? "No hay datos que procesar" : "";
			if (pStError != "")
				return 1;
			pDataOut = pDataIn.Concat(new object[] { usuario, empresa }).ToArray();
			return 0;
		}
	}
}
