/*
 * Hosts a WCF service of type MonitoringContactService over net.tcp for as long as the Windows
 * service runs. OnStart closes any earlier host, reads the endpoint address from the registry with
 * a built-in fallback, configures the binding and opens the host. OnStop closes the host and
 * clears the field.
 */
using System;
using System.ServiceProcess;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Configuration.Install;
using System.Timers;
using FenleRo.Utils;
using PWSyncMonitoringWindowsService;

public sealed class MonitorService : ServiceBase
{
    /// <summary>
    /// Non-null only between a successful OnStart and the following OnStop.
    /// </summary>
    public ServiceHost Host = null;

    protected override void OnStart(string[] args)
    {
        try
        {
            if (Host != null)
            {
                Host.Close();
            }

            Host = new ServiceHost(typeof(MonitoringContactService));

            RegHandle regHandle = new RegHandle();
            regHandle.SubKey = Resource.SubkeyValue;
            regHandle.ShowError = true;

            string endPoint = string.Empty;

            // A failed registry read is ignored so that the default endpoint applies.
            try
            {
                endPoint = regHandle.Read(Resource.Endpoint);
            }
            catch { }

            if (string.IsNullOrEmpty(endPoint))
                endPoint = Resource.EndpointValue;

            // This binding uses neither transport nor message security.
            NetTcpBinding netBinding = new NetTcpBinding(SecurityMode.None);

            Host.AddServiceEndpoint(typeof(IPWSyncMonitoringContact), netBinding, endPoint);

            // The endpoint holds this same binding instance, so settings made here still apply
            // when Host.Open builds the listeners.
            netBinding.CloseTimeout = new TimeSpan(0, 1, 0);
            netBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            netBinding.ReceiveTimeout = TimeSpan.MaxValue;
            netBinding.SendTimeout = TimeSpan.MaxValue;
            netBinding.TransactionFlow = false;
            netBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            // Message size and reader quotas are raised to int.MaxValue so that large payloads are
            // not rejected.
            netBinding.MaxBufferPoolSize = int.MaxValue;
            netBinding.MaxReceivedMessageSize = int.MaxValue;
            netBinding.ReaderQuotas.MaxDepth = int.MaxValue;
            netBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            netBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            netBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            netBinding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
            netBinding.ReliableSession?.InactivityTimeout = TimeSpan.MaxValue;
            netBinding.ReliableSession?.Ordered = true;
            netBinding.ReliableSession?.InactivityTimeout = TimeSpan.MaxValue;

            // Open starts listening, and an exception here propagates out of OnStart, so the
            // service fails to start.
            Host.Open();

            
        }
        catch (Exception err)
        {
            throw err;
        }
    }

    protected override void OnStop()
    {
        try
        {
            if (Host != null)
            {
                // Clearing the field lets a later OnStart build a fresh host.
                Host.Close();
                Host = null;
            }
        }
        catch (Exception err)
        {
            throw err;
        }
    }
}
