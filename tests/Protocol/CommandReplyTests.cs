/*
 * Checks the XML that Function.Encode builds for a call and how Response reads a reply into an
 * error, named data, CSV values and a structured block. Encoding runs under the German culture,
 * where the decimal separator is a comma, so a culture-bound number would appear as 12,5 instead
 * of 12.5.
 */
using System.Globalization;
using System.Threading;
using System.Xml;
using com.PrineRex.Utilities;
using Xunit;

namespace WolfSense.Tests.Protocol
{
	public class CommandReplyTests
	{
		[Fact]
		public void CommandCarriesEachParameterTypeInTheCoresForm()
		{
			CultureInfo was = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Parameters p = new Parameters();
				// The <, > and & in the value must be escaped, so the document still loads and
				// InnerText gives the text back unchanged.
				p.Add("Type", "DSII-8 <a&b>");
				p.Add("probeid", 9);
				p.Add("value", 12.5);
				p.Add("noexternals", false);
				// A long beyond the int range is still typed "int" and written out in full.
				p.Add("serial", 5000000000L);
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(Function.Encode("Probe", "AddSimulatedProbe", p));
				XmlElement call = doc.DocumentElement;
				Assert.Equal("CALL", call.Name);
				Assert.Equal("Probe", call.GetAttribute("system"));
				Assert.Equal("AddSimulatedProbe", call.GetAttribute("method"));
				// Each row holds the name, type and text of one P element, in the order the
				// parameters were added.
				string[,] expected = { { "Type", "string", "DSII-8 <a&b>" }, { "probeid", "int", "9" }, { "value", "double", "12.5" }, { "noexternals", "bool", "false" }, { "serial", "int", "5000000000" } };
				Assert.Equal(5, call.ChildNodes.Count);
				for (int i = 0; i < 5; i++)
				{
					XmlElement e = (XmlElement)call.ChildNodes[i];
					Assert.Equal("P", e.Name);
					Assert.Equal(expected[i, 0], e.GetAttribute("name"));
					Assert.Equal(expected[i, 1], e.GetAttribute("type"));
					Assert.Equal(expected[i, 2], e.InnerText);
				}
				// With no parameters, the CALL element is self-closing.
				Assert.Equal("<CALL system=\"Probe\" method=\"GetStatus\" />", Function.Encode("Probe", "GetStatus"));
			}
			finally
			{
				// Restores the culture so later tests on this thread are not affected.
				Thread.CurrentThread.CurrentCulture = was;
			}
		}

		[Fact]
		public void ReplyGivesErrorOrData()
		{
			Response error = new Response("<REPLY result=\"error\" message=\"No probe on port 3\" />");
			Assert.False(error.IsOK);
			Assert.True(error.IsError);
			Assert.Equal("No probe on port 3", error.ErrorMessage);
			Assert.Null(error.StructuredData);
			// GetData gives an empty string, not null, both for an error reply and for a missing
			// name.
			Assert.Equal("", error.GetData("value"));

			Response data = new Response("<REPLY result=\"ok\"><DATA name=\"batterypercent\">80</DATA><DATA name=\"ready\">true</DATA>"
				+ "<CSV>ppm,ppb,mg/m3</CSV><STRUCT><CHANNELS><CHANNEL probeid=\"9\" /></CHANNELS></STRUCT></REPLY>");
			// A Response can be assigned to WolfFunctionReply, and IsOK reads the same through
			// that type.
			WolfFunctionReply reply = data;
			Assert.True(reply.IsOK);
			Assert.False(data.IsError);
			Assert.Equal(80, int.Parse(data.GetData("batterypercent")));
			Assert.True(bool.Parse(data.GetData("ready")));
			Assert.Equal("", data.GetData("missing"));
			// The CSV element's text is split at commas into separate values.
			Assert.Equal(new[] { "ppm", "ppb", "mg/m3" }, data.CSVData);
			Assert.Equal(1, data.StructuredData.ChildNodes[0].ChildNodes.Count);
			// StructuredDataText is the inner XML of STRUCT, without the STRUCT tag itself.
			Assert.Equal("<CHANNELS><CHANNEL probeid=\"9\" /></CHANNELS>", data.StructuredDataText);
			Assert.Empty(new Response("<REPLY result=\"ok\" />").CSVData);

			// Text that is not XML, null and the no-argument constructor all produce an error
			// reply.
			Assert.True(new Response("garbage").IsError);
			Assert.True(new Response(null).IsError);
			Assert.True(new Response().IsError);
			// The two-argument form takes the text as an error message instead of parsing it as
			// XML.
			Assert.Equal("Unable to create backup!", new Response("Unable to create backup!", true).ErrorMessage);
			Assert.True(Response.GenericOKResponse("Backup").IsOK);
		}
	}
}
