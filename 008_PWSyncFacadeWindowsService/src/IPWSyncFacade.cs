[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IPWSyncFacade")]
public interface IPWSyncFacade {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/PassPasswordToServer", ReplyAction="http://tempuri.org/IPWSyncFacade/PassPasswordToServerResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/PassPasswordToServerPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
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
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getDataTypeAttributesPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getDataTypeAttributes(string strDomain, string AuthID);

    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/getPermittedAttributes", ReplyAction="http://tempuri.org/IPWSyncFacade/getPermittedAttributesResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getPermittedAttributesPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/getGroupPermittedAttributes", ReplyAction="http://tempuri.org/IPWSyncFacade/getGroupPermittedAttributesResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getGroupPermittedAttributesPWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getGroupPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPWSyncFacade/getSyncTime", ReplyAction="http://tempuri.org/IPWSyncFacade/getSyncTimeResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(PWSyncFacadeWindowsService.PWSyncFacadeException), Action="http://tempuri.org/IPWSyncFacade/getSyncTimePWSyncFacadeExceptionFault", Name="PWSyncFacadeException", Namespace="http://schemas.datacontract.org/2004/07/PWSyncFacadeWindowsService")]
    string getSyncTime(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
}
