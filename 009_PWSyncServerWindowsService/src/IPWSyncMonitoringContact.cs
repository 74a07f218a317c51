using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

/// <summary>
/// IPWSyncMonitoringContact
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[ServiceContractAttribute(ConfigurationName = "IPWSyncMonitoringContact", CallbackContract = typeof(IPWSyncMonitoringContactCallback), SessionMode = SessionMode.Required)]
public interface IPWSyncMonitoringContact
{

    [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "http://tempuri.org/IPWSyncMonitoringContact/Subscribe")]
    void Subscribe(string Key);

    [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "http://tempuri.org/IPWSyncMonitoringContact/Unsubscribe")]
    void Unsubscribe();

    [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IPWSyncMonitoringContact/NotifyToMonitoring", ReplyAction = "http://tempuri.org/IPWSyncMonitoringContact/NotifyToMonitoringResponse")]
    int NotifyToMonitoring(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID);

    [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "http://tempuri.org/IPWSyncMonitoringContact/setDebug")]
    void setDebug(bool isDebug);
}

/// <summary>
/// IPWSyncMonitoringContactCallback
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public interface IPWSyncMonitoringContactCallback
{

    [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "http://tempuri.org/IPWSyncMonitoringContact/OnEventReceived")]
    void OnEventReceived(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID);
}
