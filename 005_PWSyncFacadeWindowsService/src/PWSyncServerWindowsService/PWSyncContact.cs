namespace PWSyncServerWindowsService {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/PWSyncServerWindowsService", Name="CustomUse" +
        "r")]
    public partial class CustomUser : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DisplayNameField;
        
        private string UserNameField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                this.DisplayNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                this.UserNameField = value;
            }
        }
    }
}


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IPWSyncContact", CallbackContract=typeof(IPWSyncContactCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
public interface IPWSyncContact {
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncContact/Subscribe")]
    void Subscribe(string Key);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncContact/Unsubscribe")]
    void Unsubscribe();
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncContact/SubscribeAgent")]
    void SubscribeAgent(string Key);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncContact/UnsubscribeAgent")]
    void UnsubscribeAgent();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncContact/SendPasswordToServer", ReplyAction="http://tempuri.org/IPWSyncContact/SendPasswordToServerResponse")]
    int SendPasswordToServer(string UserName, string Password, string Key, string Domain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncContact/GetPassword", ReplyAction="http://tempuri.org/IPWSyncContact/GetPasswordResponse")]
    string GetPassword(string UserName, string Password, string Key, string Domain, string AuthID, string LicenseKey);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncContact/AddCustomUser", ReplyAction="http://tempuri.org/IPWSyncContact/AddCustomUserResponse")]
    bool AddCustomUser(string UserName, string DisplayName, string LicenseKey);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncContact/RemoveCustomUser", ReplyAction="http://tempuri.org/IPWSyncContact/RemoveCustomUserResponse")]
    bool RemoveCustomUser(string UserName, string DisplayName, string LicenseKey);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncContact/PurgeAllCustomUsers", ReplyAction="http://tempuri.org/IPWSyncContact/PurgeAllCustomUsersResponse")]
    bool PurgeAllCustomUsers(string LicenseKey);

    [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IPWSyncContact/GetAllCustomUsers", ReplyAction = "http://tempuri.org/IPWSyncContact/GetAllCustomUsersResponse")]
    PWSyncServerWindowsService.CustomUser[] GetAllCustomUsers(string LicenseKey);

    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncContact/setDebug")]
    void setDebug(bool isDebug);
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public interface IPWSyncContactCallback {
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncContact/OnPasswordReceived")]
    void OnPasswordReceived(string UserName, string Password, string Key, string Domain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPWSyncContact/OnCustomPasswordReceived")]
    void OnCustomPasswordReceived(string UserName, string Password, string Key, string Domain, string AuthID);
}
