using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace DYMO.Tests.WebApi
{
    /// <summary>The web service's routes, through the running service and the printer stand-in.</summary>
    public class WebApiTests : IClassFixture<WebApiHost>
    {
        private readonly WebApiHost _host;

        public WebApiTests(WebApiHost host)
        {
            _host = host;
            // xunit makes a new instance of the class for each test, so this runs before every
            // test; the folder may not exist yet, hence the check.
            if (Directory.Exists(host.Printed)) Directory.Delete(host.Printed, true);
        }

        private JsonElement Get(string route) => JsonDocument.Parse(_host.Client.GetStringAsync(route).Result).RootElement;

        /// <summary>
        /// The body is sent as JSON, and the reply is parsed whatever its HTTP status, so a failing
        /// route is read through its status and error properties.
        /// </summary>
        private JsonElement Post(string route, object body) =>
            JsonDocument.Parse(_host.Client.PostAsJsonAsync(route, body).Result.Content.ReadAsStringAsync().Result).RootElement;

        private string DefaultLabelXml() => Get("api/addin/get-default-label/LabelWriterPrinter").GetProperty("responseValue").GetProperty("label").GetProperty("xml").GetString();

        /// <summary>
        /// The jobs are sorted by file name, which the label-set test takes as print order.
        /// </summary>
        private string[] PrintedLabels() => Directory.GetFiles(_host.Printed, "*.xml").OrderBy(f => f).Select(File.ReadAllText).ToArray();

        [Fact]
        public void PrintersAreListedFromThePrinterFile()
        {
            // The SDK fills its list in the background, so a first answer may lack a printer, or
            // give null for one that is being added while the list is written.
            Dictionary<string, string> printers = null;
            // Retries for up to five seconds until LM 280 appears; non-object entries are dropped
            // so ToDictionary never reads a property of a null entry. If time runs out, the last
            // dictionary is kept and the indexers below throw KeyNotFoundException.
            System.Threading.SpinWait.SpinUntil(() => (printers = Get("api/addin/get-printers").GetProperty("responseValue").EnumerateArray()
                .Where(p => p.ValueKind == JsonValueKind.Object)
                .ToDictionary(p => p.GetProperty("name").GetString(), p => p.GetProperty("printerType").GetString())).ContainsKey("LM 280"), 5000);
            Assert.Equal("LabelWriterPrinter", printers["LW 550"]);
            Assert.Equal("TapePrinter", printers["LM 280"]);

            var legacy = _host.Client.GetStringAsync("DYMO/DLS/Printing/GetPrinters").Result;
            // The older route answers XML, so it is checked by substring: the LabelWriter entry
            // must carry the driver name from the printer file and report itself connected.
            Assert.Contains("<LabelWriterPrinter><Name>LW 550</Name><ModelName>DYMO LabelWriter 550</ModelName><IsConnected>True</IsConnected>", legacy);
            Assert.Contains("<TapePrinter><Name>LM 280</Name>", legacy);
        }

        [Fact]
        public void RollStatusIsReadFromThePrinter()
        {
            var roll = Get("api/addin/get-roll-status-in-printer/LW 550").GetProperty("responseValue");
            Assert.Equal("30252", roll.GetProperty("sku").GetString());
            // Both values come from the Roll entry that WebApiHost writes for LW 550.
            Assert.Equal(120, roll.GetProperty("labelsRemaining").GetInt32());
        }

        [Fact]
        public void PreviewPutsTheNewTextOnTheLabelAndRendersIt()
        {
            // textSpans carries the new text; only the first span is looked for in the returned
            // XML.
            var preview = Post("api/addin/preview-label", new { label = new { xml = DefaultLabelXml() }, newData = new { textSpans = new[] { "Jane Doe", "1 Main St" } } });

            var label = preview.GetProperty("responseValue").GetProperty("label");
            Assert.Contains("<Text>Jane Doe", label.GetProperty("xml").GetString());
            // The preview comes back as a string and is checked only by its fixed leading
            // characters, not decoded.
            Assert.StartsWith("iVBORw0KGgo", label.GetProperty("preview").GetString());
        }

        [Fact]
        public void PrintWritesAJobPerCopy()
        {
            // Two copies must give two job files in the printed folder.
            var result = Post("api/addin/print-label", new { label = new { xml = DefaultLabelXml() }, printerName = "LW 550", copies = 2 });

            Assert.True(result.GetProperty("status").GetBoolean());
            Assert.Equal(2, PrintedLabels().Length);
        }

        [Fact]
        public void LabelSetPrintsOneLabelPerRecord()
        {
            // The older route takes form fields, not JSON; each LabelRecord fills ITextObject1 of
            // the default label, so two records give two jobs.
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["printerName"] = "LW 550",
                ["labelXml"] = DefaultLabelXml(),
                ["labelSetXml"] = "<LabelSet><LabelRecord><ObjectData Name=\"ITextObject1\">First</ObjectData></LabelRecord>"
                    + "<LabelRecord><ObjectData Name=\"ITextObject1\">Second</ObjectData></LabelRecord></LabelSet>"
            });

            var response = _host.Client.PostAsync("DYMO/DLS/Printing/PrintLabel", form).Result;

            Assert.Equal("true", response.Content.ReadAsStringAsync().Result);
            var printed = PrintedLabels();
            Assert.Equal(2, printed.Length);
            Assert.Contains(">First<", printed[0]);
            Assert.Contains(">Second<", printed[1]);
        }

        [Fact]
        public void SaveKeepsLabelsInsideTheLabelsFolder()
        {
            // The expected labels folder, under the Documents folder that WebApiHost created
            // inside its temporary HOME.
            var labels = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DYMO Label", "Labels");

            // The name's slash and space are dropped: "/tmp/My Label" becomes tmpMyLabel.dymo
            // inside the labels folder, not a file under /tmp.
            var saved = Post("api/addin/save-label", new { label = new { xml = DefaultLabelXml(), name = "/tmp/My Label" } });
            Assert.Equal(Path.Combine(labels, "tmpMyLabel.dymo"), saved.GetProperty("responseValue").GetProperty("label").GetProperty("filePath").GetString());
            Assert.True(File.Exists(Path.Combine(labels, "tmpMyLabel.dymo")));

            // The dcd route takes an explicit filePath; one that climbs out with .. is refused
            // with this error, and no file is written.
            var refused = Post("dcd/api/save-label", new { label = new { xml = DefaultLabelXml(), name = "x", filePath = "../outside.dymo" } });
            Assert.False(refused.GetProperty("status").GetBoolean());
            Assert.Equal("The label file path must be inside the labels folder.", refused.GetProperty("error").GetString());
            Assert.False(File.Exists(Path.Combine(labels, "..", "outside.dymo")));

            // A folder standing where the label file goes makes the save fail, and both routes say so.
            Directory.CreateDirectory(Path.Combine(labels, "Taken.dymo"));
            // The folder made above stands where Taken.dymo would be written, so the save fails
            // and status is false.
            Assert.False(Post("api/addin/save-label", new { label = new { xml = DefaultLabelXml(), name = "Taken" } }).GetProperty("status").GetBoolean());
            Assert.False(Post("dcd/api/save-label", new { label = new { xml = DefaultLabelXml(), name = "x", filePath = "Taken.dymo" } }).GetProperty("status").GetBoolean());
        }

        [Fact]
        public void AMissingPrinterNameIsABadRequest()
        {
            // With no printerName value, the older route answers 400 with a plain-text message.
            var rollStatus = _host.Client.GetAsync("DYMO/DLS/Printing/IsRollStatusSupported").Result;
            Assert.Equal(HttpStatusCode.BadRequest, rollStatus.StatusCode);
            Assert.Equal("Printer name is not provided.", rollStatus.Content.ReadAsStringAsync().Result);

            var print = _host.Client.PostAsync("DYMO/DLS/Printing/PrintLabel", new FormUrlEncodedContent(new Dictionary<string, string> { ["labelXml"] = DefaultLabelXml() })).Result;
            Assert.Equal(HttpStatusCode.BadRequest, print.StatusCode);
        }
    }
}
