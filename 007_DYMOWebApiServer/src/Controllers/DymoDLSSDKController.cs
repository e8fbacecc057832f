/*
 * Exposes an HTTP API over the label printing SDK: it lists printers as XML, opens, renders, saves
 * and prints labels, fetches image bytes and queries roll status. Label XML from the client passes
 * through ProcessMismatchedElementTags before the SDK parses it. Optional print and render options
 * arrive as XML strings that XmlSerializer turns into parameter objects. Single-label actions load
 * the XML into _labelInstance and then print, preview or save from it, so the load must come
 * first. Most failures are caught and returned as 400 responses carrying the exception message.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DYMO.WebApi.Server.DLSSDKParams;
using DYMO.WebApi.Server.Extensions;
using DYMO.WebApi.Server.FromFormParams;
using DymoSDK.Implementations;
using DymoSDK.Interfaces;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
#endregion Usings

namespace DYMO.WebApi.Server.Controllers
{
    /// <summary>
    /// Each action route is appended to the class route, e.g. GET DYMO/DLS/Printing/GetPrinters;
    /// with [ApiController], invalid bound form models are rejected with 400 before an action runs.
    /// </summary>
    [EnableCors("CorsPolicy")]
    [ApiController]
    [Route("DYMO/DLS/Printing")]
    public class DymoDLSSDKController : ControllerBase
    {
        /// <summary>
        /// Label object that the open, print, render and save actions load XML into and then act
        /// on; it is null if DymoLabel.Instance is not a DymoLabel, because of the "as" cast.
        /// </summary>
        private readonly DymoLabel _labelInstance;

        public DymoDLSSDKController()
        {
            _labelInstance = DymoLabel.Instance as DymoLabel;
        }


        /// <summary>
        /// Get a list of printers
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("GetPrinters")]
        public IActionResult GetPrinters()
        {
            // The printer list is turned into XML before the null check, and the XML string is
            // what the caller receives on success.
            var printers = DymoPrinter.Instance.GetPrinters();
            var xmlR =  GetPrintersXML(printers);
            if (printers != null)
                return Ok(xmlR);

            return BadRequest();
        }

        /// <summary>
        /// Builds the document through an XPathNavigator writer, giving for one tape printer
        /// &lt;Printers&gt;&lt;TapePrinter&gt;&lt;Name&gt;..&lt;/Name&gt;&lt;ModelName&gt;..&lt;/ModelName&gt;&lt;IsConnected&gt;True&lt;/IsConnected&gt;&lt;IsLocal&gt;..&lt;/IsLocal&gt;&lt;IsAutoCutSupported&gt;..&lt;/IsAutoCutSupported&gt;&lt;/TapePrinter&gt;&lt;/Printers&gt;.
        /// </summary>
        private string GetPrintersXML(IEnumerable<IPrinter> printers)
        {
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            var navigator = xmlDocument.CreateNavigator();
            using (var writer = navigator.AppendChild())
            {
                //create root element
                writer.WriteStartElement("Printers");
               
                foreach (var printer in printers)
                {
                    // The printer type string becomes the element name, so each printer type gets
                    // its own tag under the root.
                    writer.WriteStartElement(printer.PrinterType);
                    writer.WriteElementString("Name", printer.Name);
                    // ModelName holds the driver name, not a separate model field.
                    writer.WriteElementString("ModelName", printer.DriverName);
                    // bool.ToString writes "True" or "False" with a capital first letter.
                    writer.WriteElementString("IsConnected", printer.IsConnected.ToString());
                    writer.WriteElementString("IsLocal", printer.IsLocal.ToString());

                    // Only the "TapePrinter" type gets the auto-cut flag; every other type gets
                    // the twin-turbo flag instead.
                    if (printer.PrinterType == "TapePrinter")
                    {
                        writer.WriteElementString("IsAutoCutSupported", printer.IsAutoCutSupported.ToString());
                    }
                    else
                    {
                        writer.WriteElementString("IsTwinTurbo", printer.IsTwinTurbo.ToString());
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            // Read after the using block, because the writer commits its nodes to the document
            // when it is disposed.
            return xmlDocument.InnerXml;
        }

        /// <summary>
        /// Open a label by a local file path or by downloading the label from a URL.
        /// </summary>
        /// <param name="fileName"></param>        
        /// <returns></returns>
        [HttpGet]
        [Route("OpenLabelFile")]
        public async Task<IActionResult> OpenLabelFileAsync(string fileName)
        {
            // A local path must name a .dymo or .label file; any other input is downloaded over
            // HTTP as label XML. Either way the loaded label's XML is returned.
            var labelXML = string.Empty;

            try
            {
                // Check if the fileName is a local path
                if (IsLocalPath(fileName))
                {
                    if (!_allowedLabelExtensions.Contains(Path.GetExtension(new Uri(fileName).LocalPath)))
                        return BadRequest("The specified file path is not permitted.");

                    _labelInstance.LoadLabelFromFilePath(fileName);
                }
                else
                {
                    //GetXmlFromUrl
                    var xmlContent = await GetXmlFromUrl(fileName);
                    _labelInstance.LoadLabelFromXML(xmlContent);
                }

                // Turns an empty Color element "...></Color>" into "...> </Color>", the same
                // spaced form ProcessMismatchedElementTags produces for input XML.
                labelXML = _labelInstance.XMLContent.Replace("></Color>", "> </Color>");
            }
            catch (Exception ex)
            {
                // Any failure, from URI parsing, download or SDK loading, ends as a 400 whose body
                // is the exception message.
                labelXML = ex.Message;
                return BadRequest(labelXML);
            }
           
            return Ok(labelXML);
        }

        /// <summary>
        /// A new HttpClient is created and disposed per download; GetStringAsync throws on a
        /// non-success status, which the caller's catch reports as a 400.
        /// </summary>
        private static async Task<string> GetXmlFromUrl(string url)
        {
            using (var client = new HttpClient())
            {
                return await client.GetStringAsync(url);
            }
        }
        /// <summary>
        /// True for file: URIs and for absolute local paths such as "C:\labels\a.dymo"; http and
        /// https addresses give false.
        /// </summary>
        private static bool IsLocalPath(string path)
        {
            // Check if the new uri is a file or url
            return new Uri(path).IsFile;
        }

        /// <summary>
        /// Operation to print
        /// </summary>
        /// <param name="formDataCollection"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("PrintLabel")]
        [Consumes("application/x-www-form-urlencoded")]
        public async Task<IActionResult> PrintLabel([FromForm] PrintLabelParams formDataCollection)
        {
            // Defaults used when no print parameters are sent: one copy, roll selection 0, no
            // chain marks and text quality; collate is never changed from false.
            bool printedResult = false;
            bool collate = false; //only for TapePrinter
            bool chainMarks = false; //only for TapePrinter
            bool barcodeGrapQuality = false; //only for LabelWrite (True for BarcodeAndGraphics / False for Text)
            int numCopies = 1;
            int rollSel = 0;

            try
            {
                var labelXml = formDataCollection.labelXml;
                var printerName = formDataCollection.printerName;
                var printParamsXml = formDataCollection.printParamsXml;
                var labelSetXml = formDataCollection.labelSetXml;

                // Check if required parameters are provided
                if (string.IsNullOrEmpty(labelXml) || string.IsNullOrEmpty(printerName))
                {
                    // labelXml and printerName are required even when a label set is sent, since
                    // the set uses labelXml as its template.
                    return BadRequest("Invalid form collection, verify the parameters.");
                }

                DymoPrinter.Instance.SetAnalyticsData(DymoSDK.Enums.AppTypeSDK.JavaScript);

                // Normalizes the XML before any parse, both for the single label and for the
                // template used by the label set.
                ProcessMismatchedElementTags(ref labelXml);

                IEnumerable<IDymoLabel> labelItems = default;

                if (!string.IsNullOrEmpty(printParamsXml))
                {
                    // Only the options that belong to the detected printer family are overwritten;
                    // the rest keep the defaults above.
                    GetPrintParameters(printParamsXml, ref numCopies, ref rollSel, ref chainMarks, ref barcodeGrapQuality);
                }

                if (!string.IsNullOrEmpty(labelSetXml))
                {
                    // With a label set, one label per record is printed in a single call and the
                    // single-label path below is skipped.
                    labelItems = GetListLabelsFromSetXML(labelXml, labelSetXml);

                    if (labelItems.Count() > 0)
                    {
                        // If it is successful, "printedResult" will be returned
                        // otherwise, the SDK will throw an exception
                        printedResult = await DymoPrinter.Instance.PrintLabel(labelItems, printerName, numCopies, collate, false,rollSel, chainMarks, barcodeGrapQuality);
                    }

                    // Returns false when the set has no records, because the print call is then
                    // never made.
                    return Ok(printedResult);
                }
                
                // The label must be loaded into _labelInstance before printing, since the print
                // call reads the label from that object.
                _labelInstance.LoadLabelFromXML(labelXml);


                printedResult = await DymoPrinter.Instance.PrintLabel(_labelInstance, printerName, numCopies, collate, false, rollSel,chainMarks, barcodeGrapQuality);

            }
            catch (Exception exc)
            {
                // SDK print failures surface as exceptions and end here as a 400 with the message.
                return BadRequest($"Error printing label. Exception: {exc.Message}");
            }


            return Ok(printedResult);
        }

        /// <summary>
        /// Print Label from the serialized "LabelSet" received as a parameter
        /// </summary>
        /// <param name="formDataCollection"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("PrintLabel2")]
        [Consumes("application/x-www-form-urlencoded")]
        public async Task<IActionResult> PrintLabel2([FromForm] PrintLabelParams formDataCollection)
        {
            // Same steps and responses as PrintLabel, under a separate route.
            bool printedResult = false;
            bool collate = false; //only for TapePrinter
            bool chainMarks = false; //only for TapePrinter
            bool barcodeGrapQuality = false; //only for LabelWrite (True for BarcodeAndGraphics / False for Text)
            int numCopies = 1;
            int rollSel = 0;

            try
            {
                var labelXml = formDataCollection.labelXml;
                var printerName = formDataCollection.printerName;
                var printParamsXml = formDataCollection.printParamsXml;
                var labelSetXml = formDataCollection.labelSetXml;

                // Check if required parameters are provided
                if (string.IsNullOrEmpty(labelXml) || string.IsNullOrEmpty(printerName))
                {
                    return BadRequest("Invalid form collection, verify the parameters.");
                }

                DymoPrinter.Instance.SetAnalyticsData(DymoSDK.Enums.AppTypeSDK.JavaScript);

                // Normalizes labelXml before it is used alone or as the template for every label
                // in the set.
                ProcessMismatchedElementTags(ref labelXml);

                IEnumerable<IDymoLabel> labelItems = default;

                if (!string.IsNullOrEmpty(printParamsXml))
                {
                    // Only the options that belong to the detected printer family change; the
                    // others keep the defaults above.
                    GetPrintParameters(printParamsXml, ref numCopies, ref  rollSel, ref chainMarks, ref barcodeGrapQuality);
                }

                if (!string.IsNullOrEmpty(labelSetXml))
                {
                    // A non-empty label set takes over: each record becomes its own label and the
                    // single-label print below is not reached.
                    labelItems = GetListLabelsFromSetXML(labelXml, labelSetXml);

                    if (labelItems.Count() > 0)
                    {
                        // If it is successful, "printedResult" will be returned
                        // otherwise, the SDK will throw an exception
                        printedResult = await DymoPrinter.Instance.PrintLabel(labelItems, printerName, numCopies, collate, false, rollSel,chainMarks, barcodeGrapQuality);
                    }

                    // Returns false when the set deserializes with no records, because no print
                    // call is made then.
                    return Ok(printedResult);
                }

                // Loading first is required, because the print call below takes _labelInstance as
                // the label to print.
                _labelInstance.LoadLabelFromXML(labelXml);


                printedResult = await DymoPrinter.Instance.PrintLabel(_labelInstance, printerName, numCopies, collate, false, rollSel, chainMarks, barcodeGrapQuality);
            }
            catch (Exception exc)
            {
                return BadRequest($"Error printing label. Exception: {exc.Message}");
            }

            return Ok(printedResult);
        }

        // Populate the labelSet from the labelXML and labelSetXML.
        private List<DymoLabel> GetListLabelsFromSetXML(string labelXml, string labelSetXml)
        {
            // Deserializes the LabelSet, then for each record loads the template XML and replaces
            // the text of each named object. Names with no matching object in the label are
            // skipped without error.
            XmlSerializer serializer;
            List<DymoLabel> labelItems = new List<DymoLabel>();

            serializer = new XmlSerializer(typeof(LabelSet));
            using (TextReader reader = new StringReader(labelSetXml))
            {
                var labelset = (LabelSet)serializer.Deserialize(reader);

                foreach (var labelrecord in labelset.LabelRecordList)
                {
                    // A label object is taken from DymoLabel.Instance for every record and added
                    // to the list after filling.
                    var label = DymoLabel.Instance as DymoLabel;

                    // Adds the XML declaration if missing; after the first record the check is a
                    // no-op because labelXml already starts with it.
                    if (!labelXml.StartsWith("<?xml"))
                    {
                        labelXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + labelXml;
                    }

                    label.LoadLabelFromXML(labelXml);

                    foreach (var objectdata in labelrecord.ObjectDataList)
                    {
                        // A null result means the template has no object with that name, so that
                        // record field is ignored.
                        ILabelObject labelObject = label.GetLabelObject(objectdata.Name);
                        if (labelObject != null)
                        {
                            label.UpdateLabelObject(labelObject, objectdata.Text);
                        }
                    }

                    labelItems.Add(label);
                }
            }

            return labelItems;
        }

        // Get the number of copies and print quality from the XML
        private void GetPrintParameters(string printParamsXml, ref int numCopies, ref int rollSel, ref bool chainMarks, ref bool barcodeGrapQuality)
        {
            // Chooses the parameter type by a substring test: XML containing
            // "LabelWriterPrintParams" anywhere is read as LabelWriter parameters, anything else
            // as tape parameters. Deserialize exceptions propagate to the calling action's catch.
            LabelWriterPrintParams objLW = null;
            XmlSerializer serializer;

            if (printParamsXml.Contains(nameof(LabelWriterPrintParams)))
            {

                serializer = new XmlSerializer(typeof(LabelWriterPrintParams));
                using (TextReader reader = new StringReader(printParamsXml))
                {
                    objLW = (LabelWriterPrintParams)serializer.Deserialize(reader);

                    // Zero or negative copies fall back to 1, e.g. Copies=0 gives 1 and Copies=3
                    // gives 3.
                    numCopies = objLW.Copies > 0 ? objLW.Copies : 1;
                    // Left maps to 1, Right maps to 2, and any other selection maps to 0.
                    rollSel = objLW.RollSelection == ERollSelection.Left ?  1 : objLW.RollSelection == ERollSelection.Right ? 2 : 0 ;
                    // True only for BarcodeAndGraphics; every other quality value means text
                    // quality.
                    barcodeGrapQuality = objLW.PrintQuality == ELabelWriterPrintQuality.BarcodeAndGraphics;
                }
            }
            else
            {
                TapePrintParams objTape;
                serializer = new XmlSerializer(typeof(TapePrintParams));
                using (TextReader reader = new StringReader(printParamsXml))
                {
                    objTape = (TapePrintParams)serializer.Deserialize(reader);
                    // The tape branch sets copies and chain marks only; rollSel and barcode
                    // quality keep the caller's values.
                    numCopies = objTape.Copies > 0 ? objTape.Copies : 1;
                    chainMarks = objTape.TapeCutMode == ETapeCutMode.ChainMarks;
                }
            }

        }

        /// <summary>
        /// Render a label with the parameters informed
        /// </summary>
        /// <param name="formDataCollection"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("RenderLabel")]
        [Consumes("application/x-www-form-urlencoded")]
        public IActionResult RenderLabel([FromForm] RenderParams formDataCollection)
        {
            // Loads the label XML into _labelInstance and returns the preview image bytes from
            // GetPreviewLabel.
            LabelRenderParams renderParamsObj = null;

            var labelxml = formDataCollection.labelxML;
            var renderParamsXml = formDataCollection.renderParamsXml;
            byte[] imageLabelByte = null;

            if (string.IsNullOrEmpty(labelxml))
            {
                // Checked before normalization, because ProcessMismatchedElementTags calls
                // StartsWith on the string.
                return BadRequest("Invalid params collection.");
            }

            ProcessMismatchedElementTags(ref labelxml);

            try
            {
                this._labelInstance.LoadLabelFromXML(labelxml);

                if (!string.IsNullOrEmpty(renderParamsXml))
                {
                    // XmlSerializer reads booleans as lowercase "true"/"false" (or 1/0), so the
                    // .NET-style capitalized values are lowered first; the replace applies to
                    // every occurrence in the string.
                    renderParamsXml = renderParamsXml.Replace("False", "false").Replace("True", "true");

                    XmlSerializer serializer = new XmlSerializer(typeof(LabelRenderParams));
                    using (TextReader reader = new StringReader(renderParamsXml))
                    {
                        renderParamsObj = (LabelRenderParams)serializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
            finally
            {
                // Runs on both paths; after an exception the 400 chosen in the catch is still what
                // is returned, so image bytes reach the caller only when loading succeeded.
                imageLabelByte = _labelInstance.GetPreviewLabel();
            }
           
           
            return Ok(imageLabelByte);
        }

        [HttpGet]
        [Route("LoadImageAsPngBase64")]
        public IActionResult LoadImageAsPngBase64(string imageUri)
        {
            // Anything not starting with "http" is read as a local file; a "file" prefix is parsed
            // as a URI, other strings are used as paths.
            if (string.IsNullOrEmpty(imageUri)) return BadRequest("imageUri is required.");

            byte[] imageData = null;
            try
            {
                if (!imageUri.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    var localPath = imageUri.StartsWith("file", StringComparison.OrdinalIgnoreCase)
                        ? new Uri(imageUri).LocalPath
                        : imageUri;

                    // Resolves "." and ".." segments and relative paths, e.g. "C:\img\..\logo.png"
                    // becomes "C:\logo.png", before the extension check.
                    var canonicalPath = Path.GetFullPath(localPath);

                    // Only the extension is checked, against _allowedImageExtensions; a path with
                    // no extension gives an empty string and is rejected.
                    if (!IsImagePathAllowed(canonicalPath))
                        return BadRequest("The specified file path is not permitted.");

                    imageData = System.IO.File.ReadAllBytes(canonicalPath);
                }
                else
                {
                    // The "http" prefix test also matches "https" addresses, which go through this
                    // branch.
                    System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)WebRequest.Create(imageUri);
                    System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                    // Only an image is handed back, as only image files are read above.
                    if (!response.ContentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                        return BadRequest("The specified address is not an image.");

                    // The response body is copied into memory whole and returned as-is, with no
                    // conversion.
                    Stream imageStream = response.GetResponseStream();

                    using (var ms = new MemoryStream())
                    {
                        imageStream.CopyTo(ms);
                        imageData = ms.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from URI parsing, file reading or the web request become a 400 with the
                // exception message.
                return BadRequest(ex.Message);
            }

            return Ok(imageData);
        }

        /// <summary>
        /// Operation to check if the DLS (Dymo Label Service) is connected
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("StatusConnected")]
        public IActionResult StatusConnected() => Ok(true);

        /// <summary>
        /// Operation to check if the printer supports the roll status.
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("IsRollStatusSupported")]
        public IActionResult IsRollStatusSupported(string printerName)
        {
            // Returns the SDK's roll-status support flag for the named printer.
            if (string.IsNullOrEmpty(printerName))
            {
                return BadRequest("Printer name is not provided.");
            }

            return Ok(DymoPrinter.Instance.IsRollStatusSupported(printerName));
        }


        /// <summary>
        /// Operation to get the roll status in the printer.
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("GetRollStatusInPrinter")]
        public async Task<IActionResult> GetRollStatusInPrinter(string printerName)
        {
            // Name is checked before polling, since the poll would otherwise run for its full
            // timeout.
            if (string.IsNullOrEmpty(printerName))
            {
                return BadRequest("Printer name is not provided.");
            }

            var result = await GetRollStatusInPrinterImplement(printerName);
            return Ok(result);
        }

        /// <summary>
        /// Calls the SDK again and again until a result has a non-empty Name or 5000 ms have
        /// passed. The time is checked before each call, so a call started near the limit can
        /// finish after it. On timeout the last result is returned, which can be null or lack a
        /// name.
        /// </summary>
        private async Task<IRollStatusInPrinter> GetRollStatusInPrinterImplement(string printerName)
        {
            IRollStatusInPrinter result = null;
            var timeout = TimeSpan.FromMilliseconds(5000);
            // query label writer status - get info
            var sw = new Stopwatch();

            sw.Start();

            while (sw.Elapsed < timeout)
            {
                result = await DymoPrinter.Instance.GetRollStatusInPrinter(printerName);

                // A result with an empty Name counts as not ready, so the loop calls again.
                if (!string.IsNullOrEmpty(result?.Name))
                {
                    break;
                }
            }

            sw.Stop();

            return result;
        }

        /// <summary>
        /// Operation to check if the printer is LabelWriter 550 series  (true) or LabelManager (false or null).
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Is550Printer")]
        public IActionResult Is550Printer(string printerName)
        {
            // Answers with the same SDK call as IsRollStatusSupported, so both routes return the
            // same value for a printer.
            if (string.IsNullOrEmpty(printerName))
            {
                return BadRequest("Printer name is not provided.");
            }

            return Ok(DymoPrinter.Instance.IsRollStatusSupported(printerName));
        }

        /// <summary>
        /// Operation to get the consumable info in a LabelWriter 550 series printer.
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("GetConsumableInfoIn550Printer")]
        public async Task<IActionResult> GetConsumableInfoIn550Printer(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                return BadRequest("Printer name is not provided.");
            }

            // Same polling as GetRollStatusInPrinter, so the response is the same roll status
            // object.
            var rollStatusInPrinter = await GetRollStatusInPrinterImplement(printerName);
            return Ok(rollStatusInPrinter);
        }

        /// <summary>
        /// Save the Label on the filesystem with the dymo extension (.dymo)
        /// </summary>
        /// <param name="formSaveCollection"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("SaveLabel")]
        public IActionResult SaveLabel([FromForm] SaveLabelParams formSaveCollection)
        {
            // Normalizes and loads the XML, then saves it as <filePath>\<fileName>.dymo and
            // returns the SDK's save result.
            bool result = false;

            try
            {
                var labelXml = formSaveCollection.labelXml;
                var filePath = formSaveCollection.filePath;
                var fileName = formSaveCollection.fileName;

                if (string.IsNullOrEmpty(labelXml) || string.IsNullOrEmpty(filePath) || string.IsNullOrEmpty(fileName))
                {
                    return BadRequest("Invalid form collection, verify the parameters.");
                }

                ProcessMismatchedElementTags(ref labelXml);

                this._labelInstance.LoadLabelFromXML(labelXml);

                // The extension is always appended, e.g. "C:\labels" and "ship" give
                // "C:\labels\ship.dymo".
                string saveFile = Path.Combine(filePath, fileName + ".dymo");

                result = this._labelInstance.Save(saveFile);
            }
            catch (Exception ex)
            {
                // Unlike the other actions, a failure here is reported as 500, not 400.
                return StatusCode(500, $"Error saving label. Exception: {ex.Message}");
            }

            return Ok(result);
        }

        #region Helpers

        // The Labeler by default checks if "Color" tag is missing the end and add it.
        // but, in this project is causing a problem dure the serialization and description, so we fix it before to process.
        private static void ProcessMismatchedElementTags(ref string labelXml)
        {
            // Adds the XML declaration when it is missing; a string starting with whitespace or a
            // BOM does not match and gets a second one.
            if (!labelXml.StartsWith("<?xml"))
            {
                labelXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + labelXml;
            }

            // add a space inside the tag to avoid being formatted to be closed
            labelXml = labelXml.Replace("/></SolidColorBrush>", "> </Color></SolidColorBrush>");
            // Only this exact black Color element with this attribute order and spacing is
            // expanded; other self-closed Color elements stay as they are.
            labelXml = labelXml.Replace("<Color A=\"1\" R=\"0\" G=\"0\" B=\"0\"/>", "<Color A=\"1\" R=\"0\" G=\"0\" B=\"0\"> </Color>");

            //to fix issue when has the tag <Rows> on the xml,  SDK DymoLabel.DescribeLabel() throw exception: FormatException handler to deserialize  
            labelXml = labelXml.Replace("<Rows> </Color>", "<Rows/>");
        }

        // Only load image files with known image extensions (prevents reading arbitrary file types).
        private static readonly HashSet<string> _allowedImageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".tif", ".tiff" };

        // Only label files are opened by a local path.
        private static readonly HashSet<string> _allowedLabelExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { ".dymo", ".label" };

        /// <summary>
        /// Matches case-insensitively, so "photo.PNG" is allowed while "photo.png.txt" is rejected.
        /// </summary>
        private static bool IsImagePathAllowed(string canonicalPath)
            => _allowedImageExtensions.Contains(Path.GetExtension(canonicalPath));

        #endregion Helpers
    }
}
