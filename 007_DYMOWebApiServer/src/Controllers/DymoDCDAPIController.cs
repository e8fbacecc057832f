/*
 * Exposes HTTP endpoints under dcd/api for listing printers with their roll status, looking up
 * consumables, previewing a default label, printing, saving label files and a liveness check.
 * Every controller instance uses one shared DymoLabel, and the label-using actions first load XML
 * into it and then preview, print or save it. That load-then-use pair runs under a static
 * semaphore so concurrent requests cannot replace the loaded XML between the two steps. Results
 * are wrapped in a DymoResponse whose Status and Error carry success, and several failures still
 * return HTTP 200.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.WebApi.Models;
using DYMO.WebApi.Server.Models.DCDAPIModels;
using DymoSDK;
using DymoSDK.Implementations;
using DymoSDK.Interfaces;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;
using DymoSDK.Model;

namespace DYMO.WebApi.Server.Controllers
{
    [EnableCors("CorsPolicy")]
    [ApiController]
    [Route("dcd/api")]
    public class DymoDCDAPIController : ControllerBase
    {
        /// <summary>
        /// Taken from DymoLabel.LabelSharedInstance; the 'as' cast leaves it null if that instance
        /// is not a DymoLabel.
        /// </summary>
        private readonly DymoLabel _dymoLabel;

        // Serialises load-and-use sequences on the process-wide shared label.
        private static readonly SemaphoreSlim _labelLock = new SemaphoreSlim(1, 1);

        public DymoDCDAPIController()
        {
            if (_dymoLabel == null)
            {
                _dymoLabel = DymoLabel.LabelSharedInstance as DymoLabel;
            }
        }

        // GET Controller action to handle fetching printers.
        [HttpGet]
        [Route("get-printers")]
        public async Task<IActionResult> GetPrinters()
        {
            var response = DymoResponse.Create();
            try
            {
                // Materialised once so the count check and the index pairing below see the same
                // printer list.
                var printers = DymoPrinter.Instance.GetPrinters().ToList();
                // With no printers the call succeeds with Status true and an empty list rather
                // than an error.
                if (!printers.Any())
                {
                    response.Status = true;
                    response.ResponseValue = new List<ExtendedPrinterResponse>();
                    return Ok(response);
                }

                // Every roll-status query is started before any is awaited.
                var statusTasks = printers.Select(p =>
                {
                    return DymoPrinter.Instance.GetRollStatusInPrinter(p.Name);
                }).ToList();

                // Task.WhenAll keeps the order of the task list, so rollStatuses[i] belongs to
                // printers[i]: for printers [A, B], rollStatuses[0] is A's.
                var rollStatuses = await Task.WhenAll(statusTasks);

                var result = printers.Select((printer, index) => new ExtendedPrinterResponse
                {
                    PrinterResponse = new PrinterResponse(printer),
                    RollStatusResponse = new RollStatusResponse(rollStatuses[index])
                }).ToList();

                response.ResponseValue = result;
                response.Status = true;

                return Ok(response);
            }
            catch (Exception e)
            {
                response.Status = false;
                // The error text carries the exception message and stack trace back to the caller
                // with HTTP 500.
                response.Error = "An error occurred while retrieving printers. Exception: " + e.Message + " | StackTrace: " + e.StackTrace;
                return StatusCode(500, response);
            }
        }

        [HttpGet]
        [Route("get-printer/{printerName}")]
        public async Task<IActionResult> GetPrinterByName(string printerName)
        {
            var response = DymoResponse.Create();
            try
            {
                // The name must match exactly with ordinal string equality, so a different letter
                // case gives a 404.
                var printer = DymoPrinter.Instance.GetPrinters().FirstOrDefault(p => p.Name == printerName);
                if (printer == null)
                {
                    response.Status = false;
                    response.Error = $"Printer '{printerName}' not found.";
                    return NotFound(response);
                }

                var rollStatus = await DymoPrinter.Instance.GetRollStatusInPrinter(printer.Name);

                var responseModel = new ExtendedPrinterResponse
                {
                    PrinterResponse = new PrinterResponse(printer),
                    RollStatusResponse = new RollStatusResponse(rollStatus)
                };

                response.ResponseValue = responseModel;
                response.Status = true;

                return Ok(response);
            }
            catch (Exception)
            {
                response.Status = false;
                response.Error = "An error occurred while retrieving the printer.";
                return StatusCode(500, response);
            }
        }

        [HttpGet]
        [Route("get-consumables-printer/{printerName}")]
        public IActionResult GetConsumablesByPrinterName(string printerName) 
        {
            var response = DymoResponse.Create();
            // Reads consumables without loading XML, so it takes no lock.
            var consumables = this._dymoLabel.GetConsumablesByPrintName(printerName);
            // A null result becomes Status false with an error message, but the HTTP code stays
            // 200.
            response.Status = consumables != null;
            response.ResponseValue = consumables;
            if (consumables == null )
            {
                response.Error = "No labels found for " + printerName;
            }
            return Ok(response);
        }

        [HttpGet]
        [Route("get-default-label/{printerType}")]
        // GET controller action to return a default label with PNG base64 to preview request
        public IActionResult GetDefaultLabel(string printerType)
        {
            var response = DymoResponse.Create();
            var label = new LabelToPrintModel();
            label.Label = new ConsumableModel();
            label.Label.CompatiblePrinterType = printerType;
            // The second out value is discarded; only the XML and the name are used.
            var labelXml = DefaultLabel.GetDefaultLabel(out var labelName, out _);
            // Turns the four named XML entities &lt;, &gt;, &quot; and &apos; back into their
            // characters before loading.
            label.Label.XML = labelXml.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'"); ;
            // Blocks the request thread until the shared label is free, so the preview comes from
            // the XML loaded just before it.
            _labelLock.Wait();
            try
            {
                this._dymoLabel.LoadLabelFromXML(label.Label.XML);
                label.Label.Preview = this._dymoLabel.GetPreviewLabel();
            }
            finally
            {
                _labelLock.Release();
            }
            label.Label.Name = labelName;
            response.Status = label != null;
            response.ResponseValue = label;
            return Ok(response);
        }

        [HttpPost]
        [Route("print-label")]
        // POST controller action to handle printing a label.
        public async Task<IActionResult> PrintLabel([FromBody] WebPrintParameters printParameters)
        {
            var response = DymoResponse.Create();
            // Null or empty XML gives Status false with no Error text, still HTTP 200.
            if (!string.IsNullOrEmpty(printParameters.LabelXml))
            {
                try
                {
                    await _labelLock.WaitAsync();
                    try
                    {
                        this._dymoLabel.LoadLabelFromXML(printParameters.LabelXml);
                        // The printer call's boolean result becomes the response Status.
                        response.Status = await DymoPrinter.Instance.WebPrintLabel(this._dymoLabel, printParameters);
                    }
                    finally
                    {
                        _labelLock.Release();
                    }
                    response.ResponseValue = printParameters;
                }
                catch (Exception e)
                {
                    response.Status = false;
                    response.ResponseValue = null;
                    response.Error = e.Message;
                }
            }
            else
            {
                response.Status = false;
                response.ResponseValue = null;
            }

            return Ok(response);
        }

        [HttpPost]
        [Route("save-label")]
        public IActionResult SaveLabel([FromBody] LabelToPrintModel label) 
        {
            var response = DymoResponse.Create();
            if (!string.IsNullOrEmpty(label.Label.XML))
            {
                try
                {
                    // Saved files go under Documents/DYMO Label/Labels, which is created when
                    // missing.
                    var fileDialogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DYMO Label");
                    string directoryPath = Path.Combine(fileDialogPath, "Labels");
                    // A relative FilePath is taken under the labels folder; an absolute one
                    // replaces the base in Path.Combine and is rejected later by the containment
                    // check.
                    string filePath = string.IsNullOrEmpty(label.Label.FilePath) ? directoryPath : Path.Combine(directoryPath, label.Label.FilePath);
                    string extension = Path.GetExtension(filePath);
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }

                    // A path with no extension is treated as a folder, and a file named after the
                    // label is added: Name "My Label" with empty FilePath gives
                    // Labels/MyLabel.dymo, while "v1.2" becomes v1.dymo because ChangeExtension
                    // swaps the last dot part.
                    if (string.IsNullOrEmpty(extension))
                    {
                        filePath = Path.Combine(filePath, label.Label.Name.Replace(" ", "").Replace("\\", "").Replace("/", ""));
                        filePath = Path.ChangeExtension(filePath, "dymo");
                    }

                    // Checked on the final path, so both FilePath and Name are held inside the
                    // labels folder.
                    if (!IsInsideDirectory(filePath, directoryPath))
                    {
                        throw new ArgumentException("The label file path must be inside the labels folder.");
                    }

                    bool saved;
                    _labelLock.Wait();
                    try
                    {
                        this._dymoLabel.LoadLabelFromXML(label.Label.XML);
                        saved = this._dymoLabel.Save(filePath);
                    }
                    finally
                    {
                        _labelLock.Release();
                    }
                    // A false Save result gives Status false with no Error text.
                    if (saved)
                    {
                        // The client gets back the full path actually written.
                        label.Label.FilePath = filePath;
                        response.Status = true;
                        response.ResponseValue = label;
                    }
                    else
                    {
                        response.Status = false;
                        response.ResponseValue = label;
                    }
                }
                catch (Exception e)
                {
                    response.Status = false;
                    response.ResponseValue = label;
                    response.Error = e.Message;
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
        /// Resolves both paths to full form and takes the relative path; a result of "..", one
        /// starting with ".." and a separator, or a rooted one (another drive on Windows) lies
        /// outside. Example: Labels/../x.dymo resolves to ../x.dymo and fails; the folder itself
        /// gives "." and passes.
        /// </summary>
        private static bool IsInsideDirectory(string path, string directory)
        {
            var relative = Path.GetRelativePath(Path.GetFullPath(directory), Path.GetFullPath(path));
            return relative != ".."
                && !relative.StartsWith(".." + Path.DirectorySeparatorChar)
                && !relative.StartsWith(".." + Path.AltDirectorySeparatorChar)
                && !Path.IsPathRooted(relative);
        }

        [HttpGet]
        [Route("check-api-status")]

        public IActionResult checkApiStatus()
        { 
            // Returns true with HTTP 200 and touches no printer or label, so it shows only that
            // the server answers.
            return Ok(true);
        }
    }
}
