using System.ServiceModel;


[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public partial class PWSyncMonitoringContactClient : System.ServiceModel.DuplexClientBase<IPWSyncMonitoringContact>, IPWSyncMonitoringContact {
    
    public PWSyncMonitoringContactClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(callbackInstance, binding, remoteAddress) {
    }
    
    public void Subscribe(string Key) {
        base.Channel.Subscribe(Key);
    }
    
    public void Unsubscribe() {
        base.Channel.Unsubscribe();
    }
    
    public int NotifyToMonitoring(string Category, string Status, string Message, string UserName, string Key, string Domain, string AuthID) {
        return base.Channel.NotifyToMonitoring(Category, Status, Message, UserName, Key, Domain, AuthID);
    }
    
    public void setDebug(bool isDebug) {
        base.Channel.setDebug(isDebug);
    }
}
