namespace ServiceInstall.ServiceReference1 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ServerServicesClient : System.ServiceModel.ClientBase<IServerServices>, IServerServices {
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WebServicesClient : System.ServiceModel.ClientBase<IWebServices>, IWebServices {
        
        public WebServicesClient() {
        }
        
        public WebServicesClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebServicesClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServicesClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServicesClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Xml.Linq.XElement GetAllReportsMethod(string spName, string inputxele, string transType) {
            return base.Channel.GetAllReportsMethod(spName, inputxele, transType);
        }
        
        public System.Xml.Linq.XElement GetLicenseKey(string inputxele) {
            return base.Channel.GetLicenseKey(inputxele);
        }
        
        public System.Xml.Linq.XElement GetLandevelIpAddressForWeb(string fileName) {
            return base.Channel.GetLandevelIpAddressForWeb(fileName);
        }
        
        public System.Xml.Linq.XElement CommonMstForWeb(string spName, string inputxele, string transType) {
            return base.Channel.CommonMstForWeb(spName, inputxele, transType);
        }
    }
}
