namespace PWSyncFacadeWindowsService {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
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

namespace PWSyncServerConfiguration.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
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
