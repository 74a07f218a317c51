namespace PWSyncFacadeWindowsService {
    using System.Runtime.Serialization;
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService", Name="PWSyncFacadeException")]
    public class PWSyncFacadeException : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ReasonField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reason {
            get {
                return this.ReasonField;
            }
            set {
                this.ReasonField = value;
            }
        }
    }
}

#pragma warning disable 1591

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IPWSyncFacade")]
public interface IPWSyncFacade {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/PassPasswordToServer", ReplyAction="http://tempuri.org/IPWSyncFacade/PassPasswordToServerResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/PassPasswordToServerPWSyncFacadeExceptionFault" +
        "", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    void PassPasswordToServer(string ID, string PW, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/GetMappedUser", ReplyAction="http://tempuri.org/IPWSyncFacade/GetMappedUserResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/GetMappedUserPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string GetMappedUser(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/GetTargetUsers", ReplyAction="http://tempuri.org/IPWSyncFacade/GetTargetUsersResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/GetTargetUsersPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string GetTargetUsers(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/DoWork", ReplyAction="http://tempuri.org/IPWSyncFacade/DoWorkResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/DoWorkPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string DoWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/DoGroupWork", ReplyAction="http://tempuri.org/IPWSyncFacade/DoGroupWorkResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/DoGroupWorkPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string DoGroupWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/getSyncPermission", ReplyAction="http://tempuri.org/IPWSyncFacade/getSyncPermissionResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getSyncPermissionPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getSyncPermission(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/getDataTypeAttributes", ReplyAction="http://tempuri.org/IPWSyncFacade/getDataTypeAttributesResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getDataTypeAttributesPWSyncFacadeExceptionFault" +
        "", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getDataTypeAttributes(string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/getPermittedAttributes", ReplyAction="http://tempuri.org/IPWSyncFacade/getPermittedAttributesResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getPermittedAttributesPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/getGroupPermittedAttributes", ReplyAction="http://tempuri.org/IPWSyncFacade/getGroupPermittedAttributesResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getGroupPermittedAttributesPWSyncFacadeExceptionF" +
        "ault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getGroupPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/getSyncTime", ReplyAction="http://tempuri.org/IPWSyncFacade/getSyncTimeResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getSyncTimePWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getSyncTime(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
}

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class PWSyncFacadeClient : System.ServiceModel.ClientBase<IPWSyncFacade>, IPWSyncFacade {
    
    public void PassPasswordToServer(string ID, string PW, string strSourceKeyAttribute, string strDomain, string AuthID) {
        base.Channel.PassPasswordToServer(ID, PW, strSourceKeyAttribute, strDomain, AuthID);
    }
    
    public string GetMappedUser(string ID, string strSourceKeyAttribute, string strDomain, string AuthID) {
        return base.Channel.GetMappedUser(ID, strSourceKeyAttribute, strDomain, AuthID);
    }
    
    public string GetTargetUsers(string ID, string strSourceKeyAttribute, string strDomain, string AuthID) {
        return base.Channel.GetTargetUsers(ID, strSourceKeyAttribute, strDomain, AuthID);
    }
    
    public string DoWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID) {
        return base.Channel.DoWork(ID, strSourceKeyAttribute, strDomain, AuthID);
    }
    
    public string DoGroupWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID) {
        return base.Channel.DoGroupWork(ID, strSourceKeyAttribute, strDomain, AuthID);
    }
    
    public string getSyncPermission(string ID, string strSourceKeyAttribute, string strDomain, string AuthID) {
        return base.Channel.getSyncPermission(ID, strSourceKeyAttribute, strDomain, AuthID);
    }
    
    public string getDataTypeAttributes(string strDomain, string AuthID) {
        return base.Channel.getDataTypeAttributes(strDomain, AuthID);
    }
    
    public string getPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID) {
        return base.Channel.getPermittedAttributes(ID, strSourceKeyAttribute, strDomain, AuthID);
    }
    
    public string getGroupPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID) {
        return base.Channel.getGroupPermittedAttributes(ID, strSourceKeyAttribute, strDomain, AuthID);
    }
    
    public string getSyncTime(string ID, string strSourceKeyAttribute, string strDomain, string AuthID) {
        return base.Channel.getSyncTime(ID, strSourceKeyAttribute, strDomain, AuthID);
    }
}

#pragma warning restore 1591
