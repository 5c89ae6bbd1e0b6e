/*
 * Tests run SOAP 1.1 envelopes through Program.Capture and check what the service object recorded:
 * the method name, argument names, parameter types, argument values and unknown headers. The
 * envelopes come from a file or are built by Envelope around a body, and a SOAPAction with no
 * matching operation must give null.
 */
using System.IO;
using System.Xml;
using Mercury.LR.NETService;
using Mercury.LR.NETService.Example;
using Xunit;

public class CaptureTests {

    const string Offer = "http://www.retailer.example/services/csl/offer/contracts/2010/05";
    const string Core = "http://www.retailer.example/services/core/contracts/2010/05";

    /// <summary>
    /// Capture reads the whole envelope before it returns, so the reader can be disposed right
    /// after.
    /// </summary>
    static OfferService_vs_1_Ext Capture(string soapAction, string envelope) {
        using (XmlReader reader = XmlReader.Create(new StringReader(envelope)))
            return Program.Capture(soapAction, reader);
    }

    /// <summary>
    /// The envelope has no Header element, so Capture skips reading headers, and it declares the
    /// xsi prefix that a nil body element needs.
    /// </summary>
    static string Envelope(string body) {
        return "<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>"
            + "<s:Body>" + body + "</s:Body></s:Envelope>";
    }

    [Fact]
    public void RequestOperationIsCapturedWithItsUnknownHeader() {
        // GetOffer.xml is read from the test's working directory when the test runs.
        OfferService_vs_1_Ext service = Capture(Offer + "/IOfferService/GetOffer", File.ReadAllText("GetOffer.xml"));
        Assert.Equal("GetOffer", service.m_sMethodName);
        Assert.Equal(new[] { "request" }, service.m_argNameArray);
        Assert.Equal(typeof(GetOfferRequest), service.m_paramsMetadata[0].ParameterType);
        Assert.IsType<GetOfferRequest>(Assert.Single(service.m_argValArray));
        Assert.Equal("TraceId", Assert.Single(service.m_unknownHeaders).Element.LocalName);
    }

    [Fact]
    public void CaptureBranches() {
        OfferService_vs_1_Ext alive = Capture(Core + "/IServiceBase/IsServiceAlive", Envelope("<IsServiceAlive xmlns='" + Core + "'/>"));
        Assert.Equal("IsServiceAlive", alive.m_sMethodName);
        // An operation with no parameters leaves both arrays null, while the parameter metadata is
        // an empty array.
        Assert.Null(alive.m_argNameArray);
        Assert.Null(alive.m_argValArray);
        Assert.Empty(alive.m_paramsMetadata);

        // The xsi:nil request element reads back as null, so the argument name is still recorded
        // while its single value is null.
        OfferService_vs_1_Ext nil = Capture(Offer + "/IOfferService/RemoveOffer",
            Envelope("<RemoveOffer xmlns='" + Offer + "'><request xsi:nil='true'/></RemoveOffer>"));
        Assert.Equal("RemoveOffer", nil.m_sMethodName);
        Assert.Equal(new[] { "request" }, nil.m_argNameArray);
        Assert.Null(Assert.Single(nil.m_argValArray));

        // GetMethod finds nothing, so Capture returns null before it reads the empty body.
        Assert.Null(Capture(Offer + "/IOfferService/NoSuchOperation", Envelope("")));
    }
}
