/*
 * Exposes a WCF session service to COM clients by forwarding each call to a channel proxy of
 * IKNmActemWCF. Set_Appserver must run first, since com stays null until it builds the channel.
 * Arguments arriving as untyped variants are cast or wrapped into object arrays, and service
 * errors are rethrown as COMException. ProgramLogin and Set_Appserver store their inputs so
 * InicializaServer can rebuild the channel and log in again, after which several methods repeat
 * their call once. Dispose closes or aborts the current channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmActemBD.ServiceReference;

namespace KNmActemBD
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("55387682-3C64-4EEF-872E-A670835A37A9")]
	[ProgId("KNmActemBD.KNmActem")]
	public class KNmActem : IKNmActem, Midas.IAppServer, IDisposable
	{
		/// <summary>
		/// Appended straight after the exception type name when a communication or timeout error is
		/// reported; the Spanish text says the idle time was exceeded and asks the user to log in
		/// again.
		/// </summary>
		private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
		/// <summary>
		/// The current service proxy; every forwarding method uses it without a null check, so
		/// calls only work after Set_Appserver has run.
		/// </summary>
		private IKNmActemWCF com;
		/// <summary>
		/// Replays the last host, port and login input: it builds a new channel, then logs in with
		/// the stored data. Only a login result of 1 throws, carrying the service error text;
		/// ProgramLogin returns 0 on communication and timeout errors, so those leave this method
		/// without an exception.
		/// </summary>
		private void InicializaServer()
		{
			Set_Appserver(g_host, g_port);
			if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
				throw new COMException(g_Txterror);
		}
		/// <summary>
		/// Last login input, kept by ProgramLogin so InicializaServer can send it again on a new
		/// channel.
		/// </summary>
		object g_data_in;
		/// <summary>
		/// Receive the output and error text of the login replayed by InicializaServer.
		/// </summary>
		object g_data_out;
		string g_Txterror;
		/// <summary>
		/// Last address given to Set_Appserver, reused whenever the channel is rebuilt.
		/// </summary>
		string g_host;
		string g_port;
		public void Set_Appserver(string host, string port)
		{
			g_host = host;
			g_port = port;
			// Each call replaces the channel. The old one is aborted here, as it may have failed,
			// and Dispose releases the latest.
			if(com != null)
				((IClientChannel)com).Abort();
			// The wrapper's Channel becomes the proxy; the casts to IClientChannel for Abort and
			// Close require it to implement that interface.
			com = new KactusDiscovery.ServiceWrapper<IKNmActemWCF>(host, port).Channel;
		}
		/// <summary>
		/// Sends a change delta and returns the service result, reconnecting and resending once
		/// only after a communication failure.
		/// </summary>
		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			object Result;
			try
			{
				Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				// A null result is returned as DBNull.Value, which COM receives as a Null variant
				// rather than Empty.
				return Result == null ? DBNull.Value : Result;
			}
			catch(FaultException ex)
			{
				// FaultException derives from CommunicationException, so this catch must stay
				// first or service faults would trigger a reconnect; the fault message is passed
				// on without the type name.
				throw new COMException(ex.Message);
			}
			catch( CommunicationException ex)
			{
				// Rebuilds the channel and logs in again before repeating the call; the repeat
				// runs outside the try, so its own errors reach the caller as thrown.
				InicializaServer();
                Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return Result == null ? DBNull.Value : Result;
			}
            catch(TimeoutException ex)
			{
				// The service may already have applied the delta, so it is not sent again.
				throw new COMException(ex.GetType().FullName + Message);
			}
			catch(Exception ex)
			{
				// Any other error keeps its type name as a prefix, joined to the message with no
				// separator.
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}
		/// <summary>
		/// Normalizes the variant arguments before fetching records: a null CommandText is sent as
		/// an empty string, and Params is always sent as an array. Example: Params of DBNull
		/// becomes "" and then {""}; Params of 5 becomes {5}; an object[] is passed as it is.
		/// </summary>
		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
		{
			if(CommandText == null)
				CommandText = "";
			if(Params is DBNull)
				Params = "";
            object[] vParams;
            if (Params is object[])
                vParams = (object[])Params;
            else
            {
                vParams = new object[1] { Params };
            }
			object result;      
			try
			{
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
				// The ref Params handed back to the caller is always reset to an empty string; the
				// array the service returns in vParams is not copied back.
				Params = "";
				return result;
			}
			catch(FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch( CommunicationException ex)
			{
				InicializaServer();
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
				Params = "";
				return result;
			}
			catch(TimeoutException ex)
			{
				// Unlike AS_ApplyUpdates, a timeout here also reconnects and repeats the fetch
				// once.
				InicializaServer();
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
				Params = "";		
				return result;
			}
			catch(Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}
        /// <summary>
        /// Data must be DBNull or an object array; DBNull is sent as {""}. Since the cast is inside
        /// the try, any other type ends in the general catch as a COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] vParams = null;
            object result;
            try
            {
                if(!(Data is DBNull))
                    vParams=(object[])Data;
                else
                    vParams=new object[]{""};
                result = com.AS_DataRequest(ProviderName, vParams);
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                InicializaServer();
                // vParams was set before the failed call, so the repeat sends the same array.
                result = com.AS_DataRequest(ProviderName, vParams);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Returns the service's provider names, with one reconnect and repeat after a
        /// communication failure.
        /// </summary>
        public object AS_GetProviderNames()
        {
            object result;
            try
            {
                result = com.AS_GetProviderNames();
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                InicializaServer();
                result = com.AS_GetProviderNames();
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Follows the same error pattern as AS_GetProviderNames, passing OwnerData through by
        /// reference.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            object result;
            try
            {
                result = com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                InicializaServer();
                result = com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Passes Row unchanged, without the array conversion used by AS_DataRequest, and repeats
        /// once after reconnecting.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            object result;
            try
            {
                result = com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                InicializaServer();
                result = com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
            return result;
        }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                // Communication failures are not retried here; they become a COMException carrying
                // only the message.
                throw new COMException(ex.Message);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        /// <summary>
        /// Logs in on the current channel and returns the service's result code.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
				// Stored before the cast and the call, so a later InicializaServer replays this
				// input even if this login fails.
				g_data_in = p_data_in;
                object[] vDataIn=(object[])p_data_in;
                object[] vDataOut;
				// p_txtError is filled directly by the service call; vDataOut is handed back
				// through the object out parameter.
				int v_valor = com.ProgramLogin(vDataIn, out vDataOut, out p_txtError);
                p_data_out = vDataOut;
				return v_valor;
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
				// Communication and timeout failures are reported as a return of 0 with the
				// exception message, not thrown; p_data_out then holds the boxed integer 0.
				p_data_out = 0;
                p_txtError = ex.Message;
				return 0;
            }
            catch(TimeoutException ex)
            {
				p_data_out = 0;
                p_txtError = ex.Message;
				return 0;
            }
            catch(Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }
        /// <summary>
        /// DBNull input is sent as {""}. The cast runs before the try, so a non-array argument
        /// raises InvalidCastException rather than a COMException.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] vDataIN;
            if(pDataIN is DBNull )
                vDataIN=new object[]{""};
            else
                vDataIN=(object[])pDataIN;
            try
            {
                object[] vDataOUT;
                int result= com.Generic(vDataIN, out vDataOUT);
                pDataOUT = vDataOUT;
                return result;
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                // No reconnect happens here; communication errors are reported with the idle-time
                // message.
                throw new COMException(ex.GetType().FullName + Message);

            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }


        }
        /// <summary>
        /// Returns the server's date and time; every error becomes a COMException, with two spaces
        /// between type name and text.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }


        }
        /// <summary>
        /// Sends the program code to the service; errors are wrapped as in BuscarFechaServidor,
        /// with no retry.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// The program array is cast inside the try, so a non-array argument becomes a
        /// COMException; the service's output array is returned through pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] vArrPrograma= (object[])pArrPrograma;
                object[] vDataOut;
                com.BuscarPathProgramaArreglo(vArrPrograma, pStParams, pStTipUsua, pStCodUsua, out vDataOut);
                pDataOUT=vDataOut;
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the service's integer result for the given array, wrapping every error with no
        /// retry.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {

            try
            {

                object[] vDataIN=(object[])pDataIN;
                return com.GenerarRMT(vDataIN);
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Same wrapping as GenerarRMT, with no return value.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] vDataIN=(object[])pDataIN;
                com.AsignaEmpresa(vDataIN);
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Runs the request and returns the service's code, output array and error text.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {

            try
            {

                object[] vDataIN=(object[])pDataIN;
                object[] vDataOut;
                int result=com.EjecutarSQL(vDataIN, out vDataOut, out pStError);
                pDataOUT=vDataOut;
                return result;
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
				// vDataIN is scoped to the try block, so the input is cast again here after the
				// channel is rebuilt; a timeout takes the same path below.
				InicializaServer();
                object[] vDataIN=(object[])pDataIN;
                object[] vDataOut;
                int result=com.EjecutarSQL(vDataIN, out vDataOut, out pStError);
                pDataOUT=vDataOut;
                return result;

            }
            catch(TimeoutException ex)
            {
				InicializaServer();
                object[] vDataIN=(object[])pDataIN;
                object[] vDataOut;
                int result=com.EjecutarSQL(vDataIN, out vDataOut, out pStError);
                pDataOUT=vDataOut;
                return result;
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Like ProgramLogin, communication and timeout failures return 0 with the message in
        /// pStError instead of throwing, and nothing is retried.
        /// </summary>
        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] vDataIn=(object[])pDataIn;
                object[]vDataOut;
                int result=com.Procesar(vDataIn, out vDataOut, out pStError);
                pDataOut=vDataOut;
                return result;
            }
            catch(FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch( CommunicationException ex)
            {
                pDataOut=0;
                pStError=ex.Message;
                return 0;
            }
            catch(TimeoutException ex)
            {
                pDataOut=0;
                pStError=ex.Message;
                return 0;
            }
            catch(Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }
        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// A faulted channel is aborted, since Close on a faulted WCF channel throws; otherwise
        /// Close ends the session normally.
        /// </summary>
        public void Dispose()
        {
            if(com != null)
            {
	            if(((IClientChannel)com).State == CommunicationState.Faulted)
    	            ((IClientChannel)com).Abort();
            	else
		    ((IClientChannel)com).Close();
            }
        }
	}
}
