/*
 * Creates and opens a service client over a basic HTTP binding for the given address as soon as
 * the helper is constructed, and callers then use the public _client.
 */
using Scheduler.ServiceReference1;
using System.ServiceModel.Description;
using System.ServiceModel;

namespace Scheduler.CommonLib
{
    public class CommonHelper
    {
        public ServerServicesClient _client;

        string _binding = string.Empty;
        string _address = string.Empty;

        public CommonHelper(string binding, string address)
        {
            _binding = binding;
            _address = address;

            OpenConnectionManually();
        }
        public void OpenConnectionManually()
        {
            BasicHttpBinding bind = new BasicHttpBinding();
            // Only the binding's name comes from the argument; every other binding setting keeps
            // its default.
            bind.Name = _binding;
            //Assigning the service's Address 
            EndpointAddress endPoint = new EndpointAddress(_address);

            //Setting Config 
            _client = new ServerServicesClient(bind, endPoint);
            _client.Open();
        }
    }
}
