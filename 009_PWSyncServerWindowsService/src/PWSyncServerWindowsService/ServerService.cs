/*
 * Hosts PWSyncContact as a Windows service over net.tcp with no transport security. The address
 * comes from the registry value ServerURL and falls back to localhost port 8002 when the read
 * throws or is empty. OnStart closes any earlier host before creating a new one, and OnStop closes
 * the host and clears it.
 */
using System;
using System.ServiceProcess;
using System.ServiceModel;
using FenleRo.Utils;

namespace PWSyncServerWindowsService
{
    public sealed class ServerService : ServiceBase
    {
        public ServiceHost Host = null;

        protected override void OnStart(string[] args)
        {
            if (Host != null)
            {
                Host.Close();
            }

            Host = new ServiceHost(typeof(PWSyncContact));

            RegHandle regHandle = new RegHandle();
            regHandle.SubKey = @"SOFTWARE\RentaNexSync\Server";
            regHandle.ShowError = true;

            string endPoint = string.Empty;

            try
            {
                endPoint = regHandle.Read("ServerURL");
            }
            catch { }

            if (string.IsNullOrEmpty(endPoint))
                endPoint = "net.tcp://localhost:8002/PWSyncContact";

            NetTcpBinding netBinding = new NetTcpBinding(SecurityMode.None);
            // Without this, the binding's default ten-minute receive timeout would fault idle
            // callback sessions, and the Faulted handlers would then drop those subscribers.
            netBinding.ReceiveTimeout = TimeSpan.MaxValue;
            // The size and reader quotas are raised to their maximum so that large messages are
            // not rejected.
            netBinding.MaxBufferPoolSize = int.MaxValue;
            netBinding.MaxReceivedMessageSize = int.MaxValue;
            netBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            netBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;

            Host.AddServiceEndpoint(typeof(IPWSyncContact), netBinding, endPoint);

            Host.Open();
        }

        protected override void OnStop()
        {
            if (Host != null)
            {
                Host.Close();
                Host = null;
            }
        }
    }

    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new ServerService());
        }
    }
}
