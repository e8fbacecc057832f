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
        private readonly DymoLabel _dymoLabel;

        // Serialises load-and-use sequences on the process-wide shared label.
        private static readonly SemaphoreSlim _labelLock = new SemaphoreSlim(1, 1);

        public DymoDCDAPIController()
        {
            // The readonly field is always null inside a fresh constructor, so every controller
            // instance takes the process-wide shared label. Label state loaded by one request is
            // visible to the next.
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
                // Materialised once, so the printer list and its indexes stay the same for both
                // the status queries and the result projection.
                var printers = DymoPrinter.Instance.GetPrinters().ToList();
                // No printers is a success with an empty list, not an error.
                if (!printers.Any())
                {
                    response.Status = true;
                    response.ResponseValue = new List<ExtendedPrinterResponse>();
                    return Ok(response);
                }

                var statusTasks = printers.Select(p =>
                {
                    return DymoPrinter.Instance.GetRollStatusInPrinter(p.Name);
                }).ToList();

                // Task.WhenAll returns results in the order of statusTasks, so rollStatuses[index]
                // lines up with printers[index].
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
                var printer = DymoPrinter.Instance.GetPrinters().FirstOrDefault(p => p.Name == printerName);
                // An unknown printer name is the only case that yields a 404.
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
            var consumables = this._dymoLabel.GetConsumablesByPrintName(printerName);
            // A null result is reported through Status and Error in a 200 response, not as a 404.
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
            var tempPath = "Address30251";
            var tempImageBase64 = "iVBORw0KGgoAAAANSUhEUgAAAUkAAABmCAYAAABGB2P/AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAa7SURBVHhe7dxrbtNKGIdx74llsAeWwA5YARtgAWyA7yyA76naNDWkoklzKaeJRG5Npc7JP8ej89axXzuXSlA/P2kkmthuPj2MZ5wmdQyHv8L19c/Q6XTC2dlZSNM09Pv9MBqNGAwG448f6pW6pX6pY+rZcHgXssQdbjKZh/Pz8zAej8N0Og2r1SoAwN9MHZtMJpt4jjd9u9i0bX5YLHu92215Hx8fs0sDwOuyXq/D1VUaer1B/VD+/r0OFxftTWXvsssAwOs2HI5Du30ZZrO1H0sFMk1/hOXyITsVAJphsVhtZpXf/VBqBrlYEEgAzTSfr7YzyiyJz93c3HKLDaDxdOu9s0apXWwtXj49ZUcBQEOpg51O+nzXW4/5PDywiw0Aslqtt48HbQOpB8UHg3H2FgBA1EX1Mel2f4bJZJq9DACQ+/tJuL6+CcnlZScsl3yTBgAsdVF9TPRdRgDArlarFRLtagMAdqmPSa/Xz34EAFjqY6I/IwQA2KU+EkkAKEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSTxoj58+BCSJNmOjx8/Zq/WF88tG2/fvt3+jm/fvmVn7Gc2m4WvX79uP9u7d+92rv/+/fvw6dOng6+Pvx+RxItRgGxw3rx5k71Tnz2/aiho+p11ff78efuZiq5VNFqtVnYmmoRI4sV8+fJlJzSate0jnqcZo6Jmh2Z/et1eX6GsMh6Pd2aNiqXOtdfXDNVen0g2E5HEi4mBUXxiaBSefcTzvPgpvPE4DS9m3W732exRn7Eq3Iqqgkwkm4lI4kUoRjFEWtOza5OKTl3xnKoZon5HPFazwCK6FbczQ32mfW7P0UxEEi9CM68YI0XRzvbKIlYknlMVSW2sVF3ffqaq6wERkcSLiLe0WvsTu4mj2VxddaNWFUk7s9VnYwaJuogkTs7OGrV5E9mZXN31vXh8VSTttRXEPPv+PjNZgEji5Oz6o52x2dmeolVHPN6LpJ0llh1nN2uYRWIfRBInpfXHGKOinex9YxWPLYqf4mg3bHRrX3TNOhEFyhBJnJRuZWOQih6tsVGrevRG4rHe0BqndwutW/t4rH4/sA8iiZOKj9hoxljEzuripo4nHls1YiiLZpI23KxHYl9EEidjZ2zemqN9VrHqmcl4XIygHZoV6vY5HhOPy2/c6Nj4vv4N7INI4mTq7l7brytW3f7G47y1RIXWbhblZ6hEEscgkjgJ3ebGTRnN5jx2c6fstjyKx9XZcLGzSrveaWe4RZtJgIdI4iTss5H7Du/PkMVj6kTSPmJkY2ijXBVwII9I4iTyf1Vnn+HN7uIxdSJpZ4z54+06qLcUAOQRSRwtP1PTul+dYZ+ZLNvAie8fG0n9vn2uBUREEkezzz7aryFWsRs9ZefF9+uEzd7y53fX7Zqpxj6fE81GJHE0eytbNiMsYp+ZLFsrjO/XiaS95S96UN3uqpcdA+QRSRylbLOkLhvY/PONEt/zIqkw6/14bFlwxc5eNfSZq8Kuz6XzWMtsJiKJoygyMTiHzMzs7C5/iyzxvbK1ThtHDd1SF8XWyodSQ7NQvZ6/to04kWwmIomDaZ3PhqboK4FV7KaPApe/hr1+1VDoqgIZaQZsA1hn1L02XhciiYNVzQLr8maj8fWyobDq/EPXFxVLffaiR5g0k9R7uvYh/wHgdSCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgGA43kez1+tmPAABLfUyurtLsRwCApT4mZ2dn2Y8AAKvVaoXk8rITlstV9hIAQNRF9THpdn+G+/tJ9jIAQNTF6+ubkAyHv8JgMA5PT9k7ANBw6uHt7TiMRr9CIufnF5up5Tp7GwCabbl8CBcX7f8CKdPpPHQ6KbNJAI2nDnY6V2E6XfwfSen1BtvbbgBossFgFHq94fNARu32ZVgs2OkG0Ezz+TK0253iQMpstg5p+n1zIKEE0CwKZJr+CLPZY3kkRaHUjJIdbwBNoM7pFlszyMpAWlqj1GbOasWuN4DXabV62G7SlK5BVtGutx4Pur0dbR+sXK24DQfwd1PH1LPB4G77mM/OLvYh9MC5njzXV3T0XcY0TUO/39/+rTUGg8H404d6pW6pX+qYejYa/VMjjknyL9vTOrkL4MgpAAAAAElFTkSuQmCC";
            var labelBase64 = DefaultLabel.GetDefaultLabel(out tempPath, out tempImageBase64);
            // The default label comes back with XML entities escaped, and they are turned back
            // into markup before loading.
            label.Label.XML = labelBase64.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'"); ;
            // The label must be loaded before GetPreviewLabel, because the preview is rendered
            // from whatever the shared label currently holds.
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
            // tempPath is overwritten by the out parameter, so the name comes from DefaultLabel,
            // not from the initial value.
            label.Label.Name = tempPath;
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
            // Empty or missing XML gives Status false with no error text, still with HTTP 200.
            if (!string.IsNullOrEmpty(printParameters.LabelXml))
            {
                try
                {
                    // Printing uses the shared label, so the XML is loaded into it right before
                    // WebPrintLabel.
                    await _labelLock.WaitAsync();
                    try
                    {
                        this._dymoLabel.LoadLabelFromXML(printParameters.LabelXml);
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
                    var fileDialogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DYMO Label");
                    string directoryPath = Path.Combine(fileDialogPath, "Labels");
                    // An empty FilePath falls back to the Labels folder itself. It has no
                    // extension, so the label name is always appended in that case.
                    string filePath = string.IsNullOrEmpty(label.Label.FilePath) ? directoryPath : Path.Combine(directoryPath, label.Label.FilePath);
                    // The extension is read before the label name is appended. A FilePath that
                    // already has an extension is used as the file name as it is. One without an
                    // extension is treated as a subfolder of Labels.
                    string extension = Path.GetExtension(filePath);
                    if (!Directory.Exists(directoryPath))
                    {
                        // CreateDirectory also creates the missing "DYMO Label" parent.
                        Directory.CreateDirectory(directoryPath);
                    }

                    if (string.IsNullOrEmpty(extension))
                    {
                        // Spaces and both slash kinds are stripped from the name, so it stays a
                        // single path segment. "My Label" becomes "MyLabel.dymo". ChangeExtension
                        // also replaces any existing suffix, so "a.b" becomes "a.dymo".
                        filePath = Path.Combine(filePath, label.Label.Name.Replace(" ", "").Replace("\\", "").Replace("/", ""));
                        filePath = Path.ChangeExtension(filePath, "dymo");
                    }

                    // The check runs on the final path, after the name and extension are appended,
                    // so a crafted FilePath or Name cannot place the file outside the Labels
                    // folder.
                    if (!IsInsideDirectory(filePath, directoryPath))
                    {
                        throw new ArgumentException("The label file path must be inside the labels folder.");
                    }

                    // The shared label object is loaded right before Save, so the file holds this
                    // request's XML.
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
                    if (saved)
                    {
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

        private static bool IsInsideDirectory(string path, string directory)
        {
            // Both paths are made absolute first, so ".." segments and relative input are resolved
            // before comparing. A result of "..", or one that starts with ".." and a separator,
            // points above the directory. A rooted result means there is no relative route between
            // them, for example a different drive. With directory C:\Docs\Labels, the path
            // C:\Docs\Labels\..\x.dymo gives "..\x.dymo" and is rejected.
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
            // A liveness probe for pages. Reaching this action means the service is up.
            return Ok(true);
        }
    }
}
