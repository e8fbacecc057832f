/*
 * Serves an HTTP API under api/addin that lets a client list DYMO printers and consumables, build
 * a default label, preview and retype labels, print one or several, save them as .dymo files, and
 * query printer roll status. Every label action goes through one shared DymoLabel field. The
 * action loads the XML sent by the client, applies layout or text changes, and then renders,
 * prints or saves the result, reading back XMLContent when the client needs the changed label.
 * Label actions answer 200 and report success in DymoResponse.Status, with the message in Error.
 * Printer and roll queries answer 400 when lookup fails or throws.
 */
using DYMO.WebApi.Models;
using DymoSDK.Implementations;
using DymoSDK.Interfaces;
using DymoSDK.Model;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DYMO.WebApi.Server.Controllers
{
    [ApiController]
    [Route("api/addin")]
    [EnableCors("CorsPolicy")]
    public class DymoAddinController : ControllerBase
    {
        /// <summary>
        /// Shared label object. Each action overwrites its content by loading XML first, so no
        /// label state carries between requests apart from what that load replaces.
        /// </summary>
        private readonly DymoLabel _dymoLabel = null;

        /// <summary>
        /// The field initializer leaves the field null, so the constructor always takes it from
        /// DymoLabel.Instance. The as cast gives null if the instance is not a DymoLabel.
        /// </summary>
        public DymoAddinController()
        {
            if (_dymoLabel == null)
            {
                _dymoLabel = DymoLabel.Instance as DymoLabel;
            }
        }

        /// <summary>
        /// A non-null printer list answers 200 with Status true. A null list gives a bare 400, and
        /// an exception gives a 400 carrying its message and stack trace.
        /// </summary>
        [HttpGet]
        [Route("get-printers")]
        public IActionResult GetPrinters()
        {
            DymoResponse dymoResponse = DymoResponse.Create();
            try
            {
                var printers = DymoPrinter.Instance.GetPrinters();
                dymoResponse.ResponseValue = printers;
                if (printers != null)
                {
                    dymoResponse.Status = true;
                    return Ok(dymoResponse);
                }
                else
                {
                    return BadRequest();
                }
            }
            catch (Exception exp)
            {
                return BadRequest($"{exp.Message}, StackTrace: {exp.StackTrace}");
            }
        }
        /// <summary>
        /// Always answers 200. A null consumable list gives Status false and an Error naming the
        /// printer, and an empty list still gives Status true.
        /// </summary>
        [HttpGet]
        [Route("get-consumables-printer/{printerName}")]
        public IActionResult GetConsumablesByPrinterName(string printerName)
        {
            DymoResponse dymoResponse = DymoResponse.Create();
            var labels = _dymoLabel.GetConsumablesByPrintName(printerName);
            dymoResponse.Status = labels != null ? true : false;
            dymoResponse.ResponseValue = labels;
            if (labels == null)
            {
                dymoResponse.Error = $"No labels found for {printerName}";
            }

            return Ok(dymoResponse);
        }

        /// <summary>
        /// Returns the stored default label as a model. The XML is unescaped first, the model is
        /// tagged with the requested printer type, and the preview is rendered from the shared
        /// label object.
        /// </summary>
        [HttpGet]
        [Route("get-default-label/{printerType}")]
        public IActionResult GetDefaultLabel(string printerType)
        {
            DymoResponse dymoResponse = DymoResponse.Create();
            LabelToPrintModel defaultLabel = new LabelToPrintModel();

            defaultLabel.Label = new ConsumableModel();
            defaultLabel.Label.CompatiblePrinterType = printerType;

            // The stored preview is replaced by the one rendered below.
            var label = DefaultLabel.GetDefaultLabel(out var labelName, out _);
            // The stored label XML arrives entity-escaped. Only these four entities are turned
            // back into characters, in this order, before the XML is loaded. Any "&amp;" stays as
            // it is.
            defaultLabel.Label.XML = label.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'");
            // Loading has to come before GetPreviewLabel, since the preview is drawn from whatever
            // XML the shared object holds.
            _dymoLabel.LoadLabelFromXML(defaultLabel.Label.XML);
            defaultLabel.Label.Preview = _dymoLabel.GetPreviewLabel();
            defaultLabel.Label.Name = labelName;
            dymoResponse.Status = defaultLabel != null ? true : false;
            dymoResponse.ResponseValue = defaultLabel;
            return Ok(dymoResponse);
        }

        /// <summary>
        /// Applies the client's NewData and optional layout change to its label XML and returns the
        /// same model with a new preview, compatible printer type, vertical flag and SKU.
        /// </summary>
        [HttpPost]
        [Route("preview-label")]
        public IActionResult PreviewLabel([FromBody] LabelToPrintModel labelToPrint)
        {
            DymoResponse dymoResponse = DymoResponse.Create();
            // Label is dereferenced before the try block, so the body must include it. Empty XML
            // answers Status false with no value.
            if (!string.IsNullOrEmpty(labelToPrint.Label.XML))
            {
                try
                {
                    _dymoLabel.LoadLabelFromXML(labelToPrint.Label.XML);
                    // Set new Layout based on label type.

                    if (labelToPrint.IsLayoutChanged)
                    {
                        // Layout is applied only when the client marks it changed; otherwise the
                        // layout inside the XML stands.
                        _dymoLabel.SetLayout(labelToPrint.IsVertical);
                    }
                    var compatiblePrinterType = string.Empty;
                    var IsVertical = false;
                    // Puts NewData into the first text object and reports through the out
                    // parameters which printer type the label suits and whether it is vertical.
                    _dymoLabel.UpdateFirstTextObject(labelToPrint.NewData, out compatiblePrinterType, out IsVertical, labelToPrint.Culture);

                    // The changed XML replaces the client's copy only when NewData holds at least
                    // one text span, so a preview without new text returns the original XML.
                    if (labelToPrint?.NewData != null
                        && labelToPrint?.NewData.TextSpans != null
                        && labelToPrint?.NewData.TextSpans.Count() > 0)
                    {                        
                        labelToPrint.Label.XML = _dymoLabel.XMLContent;
                    }
                    labelToPrint.Label.CompatiblePrinterType = compatiblePrinterType;
                    labelToPrint.Label.Preview = _dymoLabel.GetPreviewLabel();
                    labelToPrint.IsVertical = IsVertical;
                    // Reset so that the returned model does not reapply the layout on its next
                    // preview unless the client marks it again.
                    labelToPrint.IsLayoutChanged = false;
                    // A client-supplied SKU wins; a blank or whitespace one is read from the
                    // loaded label.
                    if (string.IsNullOrWhiteSpace(labelToPrint.Label.Sku))
                    {
                        labelToPrint.Label.Sku = _dymoLabel.GetLabelSku();
                    }
                    dymoResponse.Status = labelToPrint != null ? true : false;
                    dymoResponse.ResponseValue = labelToPrint;
                    if (labelToPrint == null) dymoResponse.Error = "Cannot create a label image";
                }
                catch (Exception exp)
                {
                    // On an exception only Error is set; Status and ResponseValue stay as
                    // DymoResponse.Create left them.
                    dymoResponse.Error = exp.Message;
                }
            }
            else
            {
                dymoResponse.Status = false;
                dymoResponse.ResponseValue = null;
            }
            return Ok(dymoResponse);
        }

        /// <summary>
        /// Converts a label to the label type named in NewLabelName. Both that name and
        /// CurrentLabelXml must be non-empty, or the response carries Status false and "parameters
        /// are missing".
        /// </summary>
        [HttpPost]
        [Route("update-to-consumable")]
        public IActionResult ChangeLabelType([FromBody] UpdateConsumable updateLabelType)
        {
            DymoResponse dymoResponse = DymoResponse.Create();
            if (!string.IsNullOrEmpty(updateLabelType.CurrentLabelXml) && !string.IsNullOrEmpty(updateLabelType.NewLabelName))
            {
                IConsumable newLabel;
                // A case-sensitive substring test. When it matches, CurrentLabelXml is not used
                // and the conversion starts from the stored day-of-week template.
                if (updateLabelType.NewLabelName.Contains("Day of the Week"))
                {
                    //  Load an existing Day of the week label to set the visibility property
                    var labelName = string.Empty;
                    string image64 = string.Empty;
                    var dayOfTheWeekLabel = DefaultLabel.GetDayOfTheWeekDefaultLabel(out labelName, out image64);
                    // Same four-entity unescape as the default label, applied before the template
                    // is handed to the SDK.
                    dayOfTheWeekLabel = dayOfTheWeekLabel.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'");

                    newLabel = _dymoLabel.UpdateLabelWithDayOfTheWeekLabelType(dayOfTheWeekLabel, updateLabelType.NewLabelName);
                }
                else
                {
                    // Every other type is converted from the client's current XML.
                    newLabel = _dymoLabel.UpdateLabelWithLabelType(updateLabelType.CurrentLabelXml, updateLabelType.NewLabelName);
                }

                // Status is true whenever both inputs were present, whatever the conversion
                // returned.
                dymoResponse.Status = true;
                dymoResponse.ResponseValue = newLabel;
            }
            else
            {
                dymoResponse.Status = false;
                dymoResponse.ResponseValue = null;
                dymoResponse.Error = "parameters are missing";
            }
            return Ok(dymoResponse);
        }

        /// <summary>
        /// Prints one label. The vertical flag is always applied here, and after the job counter
        /// objects are advanced and the updated XML is returned in the model.
        /// </summary>
        [HttpPost]
        [Route("print-label")]
        public async Task<IActionResult> PrintLabel([FromBody] LabelToPrintModel label)
        {
            DymoResponse response = DymoResponse.Create();
            if (!string.IsNullOrEmpty(label.Label.XML))
            {
                try
                {
                    var threadId = Thread.CurrentThread.ManagedThreadId;
                    _dymoLabel.LoadLabelFromXML(label.Label.XML);
                    _dymoLabel.SetLayout(label.IsVertical);
                    // Printer, copy count and selected roll come from the request. The two false
                    // arguments are the same pair the multi-label endpoint passes.
                    await DymoPrinter.Instance.PrintLabel(_dymoLabel, label.PrinterName, label.Copies, false, false, label.SelectedRoll);
                    // Only objects of type Counter are updated; a label without counters keeps the
                    // client's XML unchanged in the response.
                    var counterLabelObjects = _dymoLabel.GetLabelObjects().Where(w => w.Type == TypeObject.Counter).ToList();
                    if (counterLabelObjects.Count > 0)
                    {
                        // Label printed so update NoOfCopiesPrinted
                        foreach (var labelObject in counterLabelObjects)
                        {
                            // Each counter receives the copy count as text; with Copies = 3, every
                            // counter object is updated with "3".
                            _dymoLabel.UpdateLabelObject(labelObject, label.Copies.ToString());
                        }

                        label.Label.XML = _dymoLabel.XMLContent;
                    }

                    response.Status = true;
                    response.ResponseValue = label;
                }
                catch (Exception exp)
                {
                    response.Status = false;
                    response.ResponseValue = label;
                    response.Error = exp.Message;
                }
            }
            else
            {
                response.Status = false;
                response.ResponseValue = null;
            }
            return Ok(response);
        }

        /// <summary>
        /// Sends several labels as one print job. The printer, copy count and roll of the first
        /// entry govern the whole job, and only that entry comes back in the response.
        /// </summary>
        [HttpPost]
        [Route("print-multiple-label")]
        public async Task<IActionResult> PrintLabel([FromBody] MultipleLabelsToPrintModel payload)
        {
            DymoResponse response = DymoResponse.Create();
            // An empty list answers Status false with no value; labelsList itself must not be
            // null.
            if (payload.labelsList.Count > 0)
            {
                LabelToPrintModel firstLabel = payload.labelsList.First();
                try
                {
                    //Multiple print jobs
                    List<IDymoLabel> dymoLabels = new List<IDymoLabel>();
                    foreach (var label in payload.labelsList)
                    {
                        // Each entry is loaded into the object DymoLabel.Instance returns; entries
                        // where the cast yields null are left out of the job.
                        var dymoLabel = DymoLabel.Instance as DymoLabel;

                        if (dymoLabel != null)
                        {
                            dymoLabel.LoadLabelFromXML(label.Label.XML);
                            var compatiblePrinterType = string.Empty;
                            var IsVertical = false;
                            // The out values are not read afterwards; the call is made only to
                            // apply each entry's NewData before it is queued.
                            dymoLabel.UpdateFirstTextObject(label.NewData, out compatiblePrinterType, out IsVertical, label.Culture);
                            dymoLabels.Add(dymoLabel);
                        }
                    }
                    await DymoPrinter.Instance.PrintLabel(dymoLabels, firstLabel.PrinterName, firstLabel.Copies, false, false, firstLabel.SelectedRoll);
                    response.Status = true;
                    response.ResponseValue = firstLabel;
                }
                catch (Exception exp)
                {
                    response.Status = false;
                    response.ResponseValue = firstLabel;
                    response.Error = exp.Message;
                }
            }
            else
            {
                response.Status = false;
                response.ResponseValue = null;
            }
            return Ok(response);
        }

        /// <summary>
        /// Writes the label to a .dymo file under Documents\DYMO Label\Labels, creating the folder
        /// if absent. On success the response model carries the chosen path in Label.FilePath.
        /// </summary>
        [HttpPost]
        [Route("save-label")]
        public IActionResult SaveLabel([FromBody] LabelToPrintModel label)
        {
            DymoResponse dymoResponse = DymoResponse.Create();
            if (!string.IsNullOrEmpty(label.Label.XML))
            {
                try
                {
                    int suffix = 1;
                    string file = string.Empty;
                    string name = string.Empty;
                    var appPath = Environment.GetFolderPath(
                        Environment.SpecialFolder.MyDocuments);
                    appPath = Path.Combine(Path.Combine(appPath, "DYMO Label"), "Labels");
                    if (!Directory.Exists(appPath))
                    {
                        Directory.CreateDirectory(appPath);
                    }
                    var invalidNameChars = Path.GetInvalidFileNameChars();
                    // Spaces, backslashes and forward slashes are removed first, then any
                    // character the platform forbids in file names; "My Label?" becomes "MyLabel"
                    // on Windows.
                    var fileName = new string(label.Label.Name.Replace(" ", "").Replace("\\", "").Replace("/", "")
                        .Where(c => !invalidNameChars.Contains(c)).ToArray());
                    file = Path.Combine(appPath, fileName);
                    // ChangeExtension adds the leading dot itself, so "MyLabel" becomes
                    // "MyLabel.dymo".
                    file = name = Path.ChangeExtension(file, "dymo");
                    var baseFolder = Path.TrimEndingDirectorySeparator(Path.GetFullPath(appPath)) + Path.DirectorySeparatorChar;
                    // The resolved path must sit inside the Labels folder. A name that strips to
                    // empty resolves to Labels.dymo beside that folder, fails this test, and ends
                    // in the catch with Status false.
                    if (!Path.GetFullPath(file).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ArgumentException("Invalid label name.");
                    }
                    // Existing files are never overwritten: MyLabel.dymo is followed by
                    // MyLabel(1).dymo, then MyLabel(2).dymo, until an unused name appears.
                    while (System.IO.File.Exists(file))
                    {
                        file = Path.Combine(appPath, $"{Path.GetFileNameWithoutExtension(name)}({suffix++}).dymo");
                    }

                    // The client XML is loaded only after the path is settled, so Save writes this
                    // request's label.
                    _dymoLabel.LoadLabelFromXML(label.Label.XML);
                    var isSaved = _dymoLabel.Save(file);
                    if (isSaved)
                    {
                        label.Label.FilePath = file;
                        dymoResponse.Status = true;
                        dymoResponse.ResponseValue = label;
                    }
                    else
                    {
                        // A failed save reports Status false, and FilePath is not set.
                        dymoResponse.Status = false;
                        dymoResponse.ResponseValue = label;
                    }
                }
                catch (Exception exp)
                {
                    dymoResponse.Status = false;
                    dymoResponse.ResponseValue = label;
                    dymoResponse.Error = exp.Message;
                }
            }
            else
            {
                dymoResponse.Status = false;
                dymoResponse.ResponseValue = null;
            }
            return Ok(dymoResponse);
        }
        /// <summary>
        /// Liveness check that answers 200 with true without calling the SDK.
        /// </summary>
        [HttpGet]
        [Route("checkApiStatus")]
        public IActionResult checkApiStatus()
        {
            return Ok(true);
        }
        #region Printer Roll Status

        /// <summary>
        /// 400 text shared by both roll-status endpoints when no printer name is given.
        /// </summary>
        private const string PrinterNameErrorMessage = "Printer name is not provided.";
        /// <summary>
        /// Asks the SDK whether the named printer supports roll status. Any exception becomes a 400
        /// carrying its message and stack trace.
        /// </summary>
        [HttpGet]
        [Route("is-roll-status-supported/{printerName}")]
        public async Task<IActionResult> IsRollStatusSupported(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                return BadRequest(PrinterNameErrorMessage);
            }
            try
            {
                var response = DymoResponse.Create();
                response.Status = true;
                response.ResponseValue = DymoPrinter.Instance.IsRollStatusSupported(printerName);
                return Ok(response);
            }
            catch (Exception exp)
            {
                return BadRequest($"{exp.Message}, StackTrace: {exp.StackTrace}");
            }
        }

        /// <summary>
        /// Returns the named printer's roll status. A null status gives a bare 400 instead of a
        /// DymoResponse, and an exception gives a 400 with message and stack trace.
        /// </summary>
        [HttpGet]
        [Route("get-roll-status-in-printer/{printerName}")]
        public async Task<IActionResult> GetRollStatusInPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                return BadRequest(PrinterNameErrorMessage);
            }
            try
            {
                var response = DymoResponse.Create();
                IRollStatusInPrinter rollStatusInPrinter = await DymoPrinter.Instance.GetRollStatusInPrinter(printerName);
                if (rollStatusInPrinter == null) 
                {
                    return BadRequest();
                }
                response.ResponseValue = rollStatusInPrinter;
                response.Status = true;
                return Ok(response);
            }
            catch (Exception exp)
            {
                return BadRequest($"{exp.Message}, StackTrace: {exp.StackTrace}");
            }
        }
        
        #endregion
    }
}
