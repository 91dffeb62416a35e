/*
 * Declares two WCF service contracts that client proxies use to call a remote service. Each method
 * is one request-reply operation, routed by the Action string in its attribute and matched to its
 * answer by ReplyAction. The contracts hold no state and set no call order.
 */
namespace Scheduler.ServiceReference1 {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.IServerServices")]
    public interface IServerServices {
        
        /// <summary>
        /// Action and ReplyAction must match the server's operation exactly; otherwise the server
        /// will not dispatch the message or the client cannot match the reply.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServerServices/CommonMst", ReplyAction="http://tempuri.org/IServerServices/CommonMstResponse")]
        string CommonMst(string spName, System.Xml.Linq.XElement parameter, string transType);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServerServices/CommonMstForSync", ReplyAction="http://tempuri.org/IServerServices/CommonMstForSyncResponse")]
        string CommonMstForSync(string spName, System.Xml.Linq.XElement parameter, string transType);
        
        /// <summary>
        /// Takes the same three arguments as CommonMst but returns rows as a DataTable instead of a
        /// string.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServerServices/CommonList", ReplyAction="http://tempuri.org/IServerServices/CommonListResponse")]
        System.Data.DataTable CommonList(string spName, System.Xml.Linq.XElement parameter, string transType);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServerServices/GetLandevelIpAddress", ReplyAction="http://tempuri.org/IServerServices/GetLandevelIpAddressResponse")]
        string GetLandevelIpAddress(string fileName);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.IWebServices")]
    public interface IWebServices {
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWebServices/GetAllReportsMethod", ReplyAction="http://tempuri.org/IWebServices/GetAllReportsMethodResponse")]
        System.Xml.Linq.XElement GetAllReportsMethod(string spName, string inputxele, string transType);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWebServices/GetLicenseKey", ReplyAction="http://tempuri.org/IWebServices/GetLicenseKeyResponse")]
        System.Xml.Linq.XElement GetLicenseKey(string inputxele);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWebServices/GetLandevelIpAddressForWeb", ReplyAction="http://tempuri.org/IWebServices/GetLandevelIpAddressForWebResponse")]
        System.Xml.Linq.XElement GetLandevelIpAddressForWeb(string fileName);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWebServices/CommonMstForWeb", ReplyAction="http://tempuri.org/IWebServices/CommonMstForWebResponse")]
        System.Xml.Linq.XElement CommonMstForWeb(string spName, string inputxele, string transType);
    }
}
