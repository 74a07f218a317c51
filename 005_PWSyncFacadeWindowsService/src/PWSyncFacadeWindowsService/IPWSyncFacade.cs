/*
 * Declares the WCF service contract the facade exposes to its clients. Each operation is
 * request-reply, since none sets IsOneWay, and each lists PWSyncFacadeException as a fault
 * contract, so a failure can reach the caller as a typed SOAP fault that carries a Reason string.
 * All but one operation take an identifier or user name plus strSourceKeyAttribute, strDomain and
 * AuthID, and every operation except PassPasswordToServer returns a string.
 */
using System.ServiceModel;

namespace PWSyncFacadeWindowsService {
    /// <summary>
    /// With no Name or Namespace set, WCF builds the action names from its default namespace and
    /// the interface name, so renaming the interface or a method changes the wire contract that
    /// clients rely on.
    /// </summary>
    [ServiceContract]
    public interface IPWSyncFacade {
        /// <summary>
        /// Though it returns void, this call is not one-way: the caller waits for the reply and can
        /// still receive the declared fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        void PassPasswordToServer(string ID, string PW, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string GetMappedUser(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string GetMappedGroup(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string GetTargetUsers(string UserName, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string GetTargetGroups(string UserName, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string DoWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string DoGroupWork(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string getSyncPermission(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        /// <summary>
        /// Unlike the other operations, this one takes no identifier or key attribute, only the
        /// domain and AuthID.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string getDataTypeAttributes(string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string getPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string getClientPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string getClientConfig(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string getGroupPermittedAttributes(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string getSyncTime(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);

        [OperationContract]
        [FaultContract(typeof(PWSyncFacadeException))]
        string getSiteName(string ID, string strSourceKeyAttribute, string strDomain, string AuthID);
 
    }
}
