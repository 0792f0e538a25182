/*
 * Declares, under a fixed COM interface GUID, the service operations KNmActem exposes to COM
 * clients besides its AS_ methods, taking and returning untyped object values that the
 * implementation casts to arrays before calling the service.
 */
using System.Runtime.InteropServices;

namespace KNmActemBD
{
	[ComVisible(true), Guid("15934722-333D-48E7-8774-3CE071764E33")]
	public interface IKNmActem
	{
		void Set_Appserver(string host, string port);
		int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua,out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIn, out object pDataOut, out string pStError);
    }
}
