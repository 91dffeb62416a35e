namespace Scheduler.ServiceReference1 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class ServerServicesClient : System.ServiceModel.ClientBase<Scheduler.ServiceReference1.IServerServices>, Scheduler.ServiceReference1.IServerServices {
        
        public ServerServicesClient() {
        }
        
        public ServerServicesClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServerServicesClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerServicesClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerServicesClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string CommonMst(string spName, System.Xml.Linq.XElement parameter, string transType) {
            return base.Channel.CommonMst(spName, parameter, transType);
        }
        
        public string CommonMstForSync(string spName, System.Xml.Linq.XElement parameter, string transType) {
            return base.Channel.CommonMstForSync(spName, parameter, transType);
        }
        
        public System.Data.DataTable CommonList(string spName, System.Xml.Linq.XElement parameter, string transType) {
            return base.Channel.CommonList(spName, parameter, transType);
        }
        
        public string GetLandevelIpAddress(string fileName) {
            return base.Channel.GetLandevelIpAddress(fileName);
        }
    }
}
