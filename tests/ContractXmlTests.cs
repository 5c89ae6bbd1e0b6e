/*
 * Tests round-trip contract types through XmlSerializer. The first test checks which namespace the
 * response elements are written in, checks that a field whose Specified flag is false is left out
 * of the XML, and checks that the values read back match. The second test writes a derived request
 * through a serializer built for its base type and expects the same derived type back.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Mercury.LR.NETService;
using Xunit;

public class ContractXmlTests {

    /// <summary>
    /// The namespace the ReceiptMessage element must be written in.
    /// </summary>
    const string Sales = "http://www.retailer.example/services/csl/shared/contracts/entities/sales/2010/05";

    [Fact]
    public void ResponseIsWrittenInItsNamespacesAndReadBack() {
        var response = new GetOffersForPOSCustomerResponse {
            ReceiptMessageses = new[] {
                new ReceiptMessage {
                    MessageHeading = "Offers for you",
                    MessageType = ReceiptMessageType.Receipt, MessageTypeSpecified = true,
                    Displayable = true, DisplayableSpecified = false,
                    MessageLines = new[] {
                        new ReceiptMessageLine { Message = "10% off", JustifyOrBarcode = JustifyOrBarcode.Barcode, JustifyOrBarcodeSpecified = true },
                        new ReceiptMessageLine { Message = "until Sunday" },
                    },
                },
            },
        };
        var serializer = new XmlSerializer(typeof(GetOffersForPOSCustomerResponse));
        var writer = new StringWriter();
        serializer.Serialize(writer, response);

        var document = new XmlDocument();
        document.LoadXml(writer.ToString());
        var ns = new XmlNamespaceManager(document.NameTable);
        ns.AddNamespace("s", Sales);
        Assert.NotNull(document.SelectSingleNode("//s:ReceiptMessage", ns));
        // local-name() finds the element in any namespace, so this proves Displayable is absent
        // altogether.
        Assert.Null(document.SelectSingleNode("//*[local-name()='Displayable']"));
        // The enum value is written as its member name, not its number.
        Assert.Equal("Barcode", document.SelectSingleNode("//*[local-name()='JustifyOrBarcode']").InnerText);

        var read = (GetOffersForPOSCustomerResponse)serializer.Deserialize(new StringReader(writer.ToString()));
        ReceiptMessage message = Assert.Single(read.ReceiptMessageses);
        Assert.Equal("Offers for you", message.MessageHeading);
        Assert.True(message.MessageTypeSpecified);
        Assert.Equal(ReceiptMessageType.Receipt, message.MessageType);
        // No Displayable element was written, so after reading the flag is still false.
        Assert.False(message.DisplayableSpecified);
        Assert.Equal(2, message.MessageLines.Length);
        Assert.Equal(JustifyOrBarcode.Barcode, message.MessageLines[0].JustifyOrBarcode);
        Assert.False(message.MessageLines[1].JustifyOrBarcodeSpecified);
        Assert.Equal("until Sunday", message.MessageLines[1].Message);
    }

    [Fact]
    public void RequestWrittenAsValidatableReadsBackAsItsOwnType() {
        // The serializer is built for Validatable, so writing a RemoveOfferRequest depends on the
        // serializer knowing that derived type, and reading back must restore RemoveOfferRequest,
        // not the base type.
        var serializer = new XmlSerializer(typeof(Validatable));
        var writer = new StringWriter();
        serializer.Serialize(writer, new RemoveOfferRequest());
        Assert.Contains("http://www.retailer.example/services/csl/offer/messages/2010/11", writer.ToString());
        Assert.IsType<RemoveOfferRequest>(serializer.Deserialize(new StringReader(writer.ToString())));
    }
}
