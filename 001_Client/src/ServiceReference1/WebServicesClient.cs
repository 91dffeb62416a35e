namespace Scheduler.ServiceReference1 {
    using System.Xml.Linq;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class WebServicesClient : System.ServiceModel.ClientBase<Scheduler.ServiceReference1.IWebServices>, Scheduler.ServiceReference1.IWebServices {
        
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


        public System.Xml.Linq.XElement GetLicenseKey(string inputxele)
        {
            return base.Channel.GetLicenseKey(inputxele);
        }



        public System.Xml.Linq.XElement GetLandevelIpAddressForWeb(string fileName)
        {
            return base.Channel.GetLandevelIpAddressForWeb(fileName);
        }

        public System.Xml.Linq.XElement CommonMstForWeb(string spName, string inputxele, string transType)
        {
            return base.Channel.CommonMstForWeb(spName, inputxele, transType);
        }
    }
}
