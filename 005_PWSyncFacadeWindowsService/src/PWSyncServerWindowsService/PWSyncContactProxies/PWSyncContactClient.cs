namespace PWSyncServerWindowsService.PWSyncContactProxies
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Net.Security;
    using System.ServiceModel;
    
    
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class PWSyncContactClient : System.ServiceModel.DuplexClientBase<IPWSyncContact>, IPWSyncContact {

        public PWSyncContactClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }

        public void Subscribe(string Key) {
            base.Channel.Subscribe(Key);
        }

        public void Unsubscribe() {
            base.Channel.Unsubscribe();
        }

        public void SubscribeAgent(string Key) {
            base.Channel.SubscribeAgent(Key);
        }

        public void UnsubscribeAgent() {
            base.Channel.UnsubscribeAgent();
        }

        public int SendPasswordToServer(string UserName, string Password, string Key, string Domain, string AuthID) {
            return base.Channel.SendPasswordToServer(UserName, Password, Key, Domain, AuthID);
        }

        public string GetPassword(string UserName, string Password, string Key, string Domain, string AuthID, string LicenseKey) {
            return base.Channel.GetPassword(UserName, Password, Key, Domain, AuthID, LicenseKey);
        }

        public bool AddCustomUser(string UserName, string DisplayName, string LicenseKey) {
            return base.Channel.AddCustomUser(UserName, DisplayName, LicenseKey);
        }

        public bool RemoveCustomUser(string UserName, string DisplayName, string LicenseKey) {
            return base.Channel.RemoveCustomUser(UserName, DisplayName, LicenseKey);
        }

        public bool PurgeAllCustomUsers(string LicenseKey) {
            return base.Channel.PurgeAllCustomUsers(LicenseKey);
        }

        public PWSyncServerWindowsService.CustomUser[] GetAllCustomUsers(string LicenseKey) {
            return base.Channel.GetAllCustomUsers(LicenseKey);
        }

        public void setDebug(bool isDebug) {
            base.Channel.setDebug(isDebug);
        }
    }
}
