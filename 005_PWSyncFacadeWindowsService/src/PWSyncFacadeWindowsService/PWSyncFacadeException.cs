/*
 * Makes the partial PWSyncFacade class implement the facade contract and both callback contracts,
 * and defines the data-contract payload that the facade's declared faults carry.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

using FenleRo.Utils;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Deployment.Internal;
using System.ServiceProcess;
using PWSyncEntity;
using PWSyncServerWindowsService;
using System.DirectoryServices;

namespace PWSyncFacadeWindowsService
{
    public partial class PWSyncFacade: IPWSyncContactCallback, IPWSyncMonitoringContactCallback, IPWSyncFacade
    {
    }
    [DataContract]
    public class PWSyncFacadeException
    {
        private string _Reason;
        public PWSyncFacadeException(string Reason)
        {
            _Reason = Reason;
        }

        [DataMember]
        public string Reason
        {
            // DataContractSerializer needs this setter to fill in Reason when a client
            // deserializes the fault.
            set { _Reason = value; }
            get { return _Reason; }
        }
    }
}
