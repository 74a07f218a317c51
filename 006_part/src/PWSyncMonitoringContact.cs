using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ComponentModel;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public partial class PWSyncMonitoringContactClient : System.ServiceModel.DuplexClientBase<IPWSyncMonitoringContact>, IPWSyncMonitoringContact
{
    public PWSyncMonitoringContactClient(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(callbackInstance, binding, remoteAddress) { }

    public void Subscribe(string Key)
    {
        base.Channel.Subscribe(Key);
    }
    
    public void Unsubscribe()
    {
        base.Channel.Unsubscribe();
    }
    
    public int NotifyToMonitoring(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID)
    {
        return base.Channel.NotifyToMonitoring(Category, Status, Message, UserName, Key, Domain, AuthID);
    }
    
    public void setDebug(bool isDebug)
    {
        base.Channel.setDebug(isDebug);
    }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IPWSyncMonitoringContact", CallbackContract=typeof(IPWSyncMonitoringContactCallback), SessionMode= System.ServiceModel.SessionMode.Required)]
public interface IPWSyncMonitoringContact
{
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncMonitoringContact/Subscribe")]
    void Subscribe(string Key);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncMonitoringContact/Unsubscribe")]
    void Unsubscribe();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncMonitoringContact/NotifyToMonitoring", ReplyAction="http://tempuri.org/IPWSyncMonitoringContact/NotifyToMonitoringResponse")]
    int NotifyToMonitoring(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncMonitoringContact/setDebug")]
    void setDebug(bool isDebug);
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public interface IPWSyncMonitoringContactCallback
{
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncMonitoringContact/OnEventReceived")]
    void OnEventReceived(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID);
}
