// This example does the host program's part: the host that loads OfferService_vs_1_Ext can't be had
// here, so this program hands a SOAP 1.1 envelope to the ASMX runtime's own classes as that host does,
// calls the web method that the SOAPAction names and prints what the class recorded.
using System;
using System.Reflection;
using System.Web.Services.Configuration;
using System.Web.Services.Protocols;
using System.Xml;

namespace Mercury.LR.NETService.Example {

    public static class Program {

        public static int Main(string[] args) {
            if (args.Length != 2) {
                Console.Error.WriteLine("usage: OfferServiceExample.exe SOAPACTION ENVELOPE-FILE");
                return 2;
            }
            OfferService_vs_1_Ext service;
            using (XmlReader reader = XmlReader.Create(args[1]))
                service = Capture(args[0], reader);
            if (service == null) {
                Console.Error.WriteLine("the service has no operation for the SOAPAction " + args[0]);
                return 1;
            }
            Console.WriteLine("method: " + service.m_sMethodName);
            for (int i = 0; service.m_argNameArray != null && i < service.m_argNameArray.Length; i++) {
                object value = service.m_argValArray[i];
                Console.WriteLine("argument: {0}, parameter type {1}, value {2}", service.m_argNameArray[i],
                    service.m_paramsMetadata[i].ParameterType, value == null ? "null" : value.GetType().ToString());
            }
            if (service.m_unknownHeaders != null)
                foreach (SoapUnknownHeader header in service.m_unknownHeaders)
                    Console.WriteLine("unknown header: {" + header.Element.NamespaceURI + "}" + header.Element.LocalName);
            return 0;
        }

        // Returns the service object after its web method has recorded the call, or null where the
        // service has no operation for the SOAPAction.
        public static OfferService_vs_1_Ext Capture(string soapAction, XmlReader reader) {
            SoapServerMethod method = new SoapServerType(typeof(OfferService_vs_1_Ext), WebServiceProtocols.HttpSoap).GetMethod(soapAction);
            if (method == null)
                return null;
            reader.MoveToContent();
            string envelopeNamespace = reader.NamespaceURI;
            reader.ReadStartElement("Envelope", envelopeNamespace);
            reader.MoveToContent();
            SoapHeaderCollection headers = new SoapHeaderCollection();
            if (reader.IsStartElement("Header", envelopeNamespace))
                new SoapHeaderHandling().ReadHeaders(reader, method.InHeaderSerializer, headers, method.InHeaderMappings, SoapHeaderDirection.In, envelopeNamespace, null, false);
            reader.MoveToContent();
            reader.ReadStartElement("Body", envelopeNamespace);
            reader.MoveToContent();
            object[] arguments = (object[])method.ParameterSerializer.Deserialize(reader);
            OfferService_vs_1_Ext service = new OfferService_vs_1_Ext();
            SoapHeaderHandling.SetHeaderMembers(headers, service, method.InHeaderMappings, SoapHeaderDirection.In, false);
            try {
                method.MethodInfo.Invoke(service, arguments);
            }
            catch (TargetInvocationException) {
                // The web method records its call and then throws: that ends the call.
            }
            return service;
        }
    }
}
