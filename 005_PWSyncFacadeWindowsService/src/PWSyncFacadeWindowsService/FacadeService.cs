/*
 * Runs as a Windows service that opens a net.tcp endpoint for PWSyncFacade on start and closes it
 * on stop. The address comes from the registry, or from the built-in default when the value is
 * missing or empty. The ServiceHost lives in one field that OnStart fills and OnStop closes and
 * clears.
 */
using System;
using System.ServiceModel;
using System.ServiceProcess;
using FenleRo.Utils;

namespace PWSyncFacadeWindowsService
{
    /// <summary>
    /// Hosts PWSyncFacade on net.tcp at the address in the registry value FacadeURL under
    /// MyKeys.RegKeyPath (default net.tcp://localhost:8003/PWSyncFacade).
    /// </summary>
    public class FacadeService : ServiceBase
    {
        internal const string FacadeURL = "FacadeURL";
        internal const string FacadeURLValue = "net.tcp://localhost:8003/PWSyncFacade";
        private ServiceHost host;

        public FacadeService()
        {
            this.ServiceName = "PWSyncFacadeWindowsService";
        }

        protected override void OnStart(string[] args)
        {
            RegHandle regHandle = new RegHandle();
            regHandle.SubKey = MyKeys.RegKeyPath;
            string address = regHandle.Read(FacadeURL);
            if (string.IsNullOrEmpty(address))
            {
                address = FacadeURLValue;
            }
            host = new ServiceHost(typeof(PWSyncFacade));
            // Security mode None on both sides: a client has to use a binding with the same mode
            // or the channel will not open.
            host.AddServiceEndpoint(typeof(IPWSyncFacade), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            LogHandler.WriteToEventLog(string.Format("PWSyncFacade listens at {0}.", address), string.Empty);
        }

        protected override void OnStop()
        {
            if (host != null)
            {
                // Closing and then clearing the field makes a repeated OnStop do nothing.
                host.Close();
                host = null;
            }
        }

        public static void Main()
        {
            // ServiceBase.Run blocks until the service stops and works only when the process is
            // started by the service control manager.
            ServiceBase.Run(new FacadeService());
        }
    }
}
