/*
 * Checks that SecureXML round-trips an XmlDocument through an encrypted file. Also checks that
 * WolfApplicationInfo's registration checks refuse every code, while ProduceAppInfoFile still
 * writes its settings file and keeps the serial.
 */
using System.IO;
using System.Xml;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Utilities
{
    public class SecureXMLAndRegistrationTests
    {
        [Fact]
        public void AnEncryptedFileDecryptsToTheSameDocumentAndHidesItsText()
        {
            string file = TestSupport.NewFolder() + "standard.sxm";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<mode name=\"Standard\"><tile caption=\"Live\" /></mode>");
            SecureXML.Encrypt(file, doc);

            // The file's raw text must not contain the attribute value, so the XML is not stored
            // readable.
            Assert.DoesNotContain("Standard", File.ReadAllText(file));
            Assert.Equal(doc.OuterXml, SecureXML.Decrypt(file).OuterXml);
            // A file that does not exist decrypts to null instead of throwing.
            Assert.Null(SecureXML.Decrypt(file + ".missing"));
        }

        [Fact]
        public void EveryRegistrationCallRefusesACode()
        {
            WolfApplicationInfo info = new WolfApplicationInfo();
            Assert.False(info.ValidateRegistrationCode("ABCD-1234-EFGH", Platform.Desktop));
            // ProduceAppInfoFile succeeds and keeps the serial even though the same code failed
            // validation on the line above.
            Assert.True(info.ProduceAppInfoFile("ABCD-1234-EFGH"));
            Assert.True(File.Exists(new WolfPaths().SettingsFolder + "appconfig.sxm"));
            Assert.Equal("ABCD-1234-EFGH", info.SerialNum);
            Assert.False(info.ValidSerial());
            Assert.False(info.CheckSerialNumber(info.SerialNum, ExperimentTypes.DuctCal));
            Assert.False(new WolfApplicationInfo().ValidateRegistrationCode("", Platform.WolfSensePC));
        }
    }
}
