// Plays the COM client's part: Example.exe HOST PORT USER PASSWORD
using System;
using System.Text;
using KNmActemBD;

/// <summary>
/// Runs against a server at the host and port given in args[0] and args[1], with the user and
/// password in args[2] and args[3].
/// </summary>
class Example
{
	static void Main(string[] args)
	{
		KNmActem cliente = new KNmActem();
		cliente.Set_Appserver(args[0], args[1]);
		object datos;
		string error;
		// The user and password travel together in one object array, and only a result of 0 leads
		// on to the calls below.
		int resultado = cliente.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error);
		Console.WriteLine("ProgramLogin: " + resultado + " " + error);
		if (resultado == 0)
		{
			Console.WriteLine("Fecha del servidor: " + cliente.BuscarFechaServidor());
			int errores, registros;
			object owner = null, parametros = DBNull.Value;
			cliente.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes("1;Ana\n2;Luis\n3;Marta"), 0, out errores, ref owner);
			object paquete = cliente.AS_GetRecords("Empleados", -1, out registros, 0, "", ref parametros, ref owner);
			// The packet is cast to byte[] and read as UTF-8, the same encoding used to send the
			// rows to "Empleados".
			Console.WriteLine(registros + " filas:\n" + Encoding.UTF8.GetString((byte[])paquete));
		}
		cliente.Dispose();
	}
}
