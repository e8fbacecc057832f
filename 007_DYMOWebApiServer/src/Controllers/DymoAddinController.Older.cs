/*
 * Exposes an HTTP API under api/addin for a DYMO label SDK: it lists printers and their
 * consumables, builds a default label, previews, retypes, prints and saves labels, and reports
 * printer roll status. Label actions share one DymoLabel object held in a field. Each action first
 * loads the client's label XML into it with LoadLabelFromXML, then changes it, renders it or sends
 * it to DymoPrinter.Instance. Results are wrapped in a DymoResponse whose Status, ResponseValue
 * and Error fields the client reads. Printer and roll lookups answer 400 on failure, while label
 * actions answer 200 and report failure inside the DymoResponse.
 */
using DymoSDK.Implementations;
using DymoSDK.Interfaces;
using DymoSDK.Model;
using DYMO.WebApi.Models;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.IO;
using System.Runtime.Serialization.Json;

namespace DYMO.WebApi.Server.Controllers
{
	[ApiController]
	[Route("api/addin")]
	[EnableCors("CorsPolicy")]
	public class DymoAddinController : ControllerBase
	{
		/// <summary>
		/// The label object that every label action loads XML into before it changes, renders,
		/// prints or saves it, so its state comes from the most recent load.
		/// </summary>
		private readonly DymoLabel _dymoLabel;

		/// <summary>
		/// Fills the shared label field from DymoLabel.Instance, cast with as, so a different
		/// instance type leaves the field null.
		/// </summary>
		public DymoAddinController()
		{
			if (_dymoLabel == null)
				_dymoLabel = DymoLabel.Instance as DymoLabel;
		}
		/// <summary>
		/// Returns 200 with the printer list only when the SDK returns one. A null list gives an
		/// empty 400, and an exception gives a 400 whose text is its message and stack trace.
		/// </summary>
		[HttpGet]
		[Route("get-printers")]
		public IActionResult GetPrinters()
		{
			var response = DymoResponse.Create();
			try
			{
				var printers = DymoPrinter.Instance.GetPrinters();
				response.ResponseValue = printers;
				if (printers != null)
				{
					response.Status = true;
					return Ok(response);
				}

				return BadRequest();

			}
			catch (Exception ex)
			{
				return BadRequest(ex.Message + ", StackTrace: " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Reports consumables for the named printer; a null result still answers 200, but with
		/// Status false and an Error naming the printer.
		/// </summary>
		[HttpGet]
		[Route("get-consumables-printer/{printerName}")]
		public IActionResult GetConsumablesByPrinterName(string printerName)
		{
			var response = DymoResponse.Create();
			var labels = _dymoLabel.GetConsumablesByPrintName(printerName);
			response.Status = labels != null;
			response.ResponseValue = labels;
			if (labels == null)
				response.Error = "No labels found for " + printerName;
			return Ok(response);
		}

		/// <summary>
		/// Shared 400 text for the two roll-status endpoints when the route has no printer name.
		/// </summary>
		private const string PrinterNameErrorMessage = "Printer name is not provided.";
		/// <summary>
		/// Builds a label model from the stored default label, tags it with the requested printer
		/// type, and renders its preview through the shared label object.
		/// </summary>
		[HttpGet]
		[Route("get-default-label/{printerType}")]
		public IActionResult GetDefaultLabel(string printerType)
		{

			var response = DymoResponse.Create();
			var label = new LabelToPrintModel();
			label.Label = new ConsumableModel();
			label.Label.CompatiblePrinterType = printerType;
			string labelName = "Address30251";
			string labelBackImg = "iVBORw0KGgoAAAANSUhEUgAAAUkAAABmCAYAAABGB2P/AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAADsMAAA7DAcdvqGQAAAa7SURBVHhe7dxrbtNKGIdx74llsAeWwA5YARtgAWyA7yyA76naNDWkoklzKaeJRG5Npc7JP8ej89axXzuXSlA/P2kkmthuPj2MZ5wmdQyHv8L19c/Q6XTC2dlZSNM09Pv9MBqNGAwG448f6pW6pX6pY+rZcHgXssQdbjKZh/Pz8zAej8N0Og2r1SoAwN9MHZtMJpt4jjd9u9i0bX5YLHu92215Hx8fs0sDwOuyXq/D1VUaer1B/VD+/r0OFxftTWXvsssAwOs2HI5Du30ZZrO1H0sFMk1/hOXyITsVAJphsVhtZpXf/VBqBrlYEEgAzTSfr7YzyiyJz93c3HKLDaDxdOu9s0apXWwtXj49ZUcBQEOpg51O+nzXW4/5PDywiw0Aslqtt48HbQOpB8UHg3H2FgBA1EX1Mel2f4bJZJq9DACQ+/tJuL6+CcnlZScsl3yTBgAsdVF9TPRdRgDArlarFRLtagMAdqmPSa/Xz34EAFjqY6I/IwQA2KU+EkkAKEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSQBwEEkAcBBJAHAQSTxoj58+BCSJNmOjx8/Zq/WF88tG2/fvt3+jm/fvmVn7Gc2m4WvX79uP9u7d+92rv/+/fvw6dOng6+Pvx+RxItRgGxw3rx5k71Tnz2/aiho+p11ff78efuZiq5VNFqtVnYmmoRI4sV8+fJlJzSate0jnqcZo6Jmh2Z/et1eX6GsMh6Pd2aNiqXOtdfXDNVen0g2E5HEi4mBUXxiaBSefcTzvPgpvPE4DS9m3W732exRn7Eq3Iqqgkwkm4lI4kUoRjFEWtOza5OKTl3xnKoZon5HPFazwCK6FbczQ32mfW7P0UxEEi9CM68YI0XRzvbKIlYknlMVSW2sVF3ffqaq6wERkcSLiLe0WvsTu4mj2VxddaNWFUk7s9VnYwaJuogkTs7OGrV5E9mZXN31vXh8VSTttRXEPPv+PjNZgEji5Oz6o52x2dmeolVHPN6LpJ0llh1nN2uYRWIfRBInpfXHGKOinex9YxWPLYqf4mg3bHRrX3TNOhEFyhBJnJRuZWOQih6tsVGrevRG4rHe0BqndwutW/t4rH4/sA8iiZOKj9hoxljEzuripo4nHls1YiiLZpI23KxHYl9EEidjZ2zemqN9VrHqmcl4XIygHZoV6vY5HhOPy2/c6Nj4vv4N7INI4mTq7l7brytW3f7G47y1RIXWbhblZ6hEEscgkjgJ3ebGTRnN5jx2c6fstjyKx9XZcLGzSrveaWe4RZtJgIdI4iTss5H7Du/PkMVj6kTSPmJkY2ijXBVwII9I4iTyf1Vnn+HN7uIxdSJpZ4z54+06qLcUAOQRSRwtP1PTul+dYZ+ZLNvAie8fG0n9vn2uBUREEkezzz7aryFWsRs9ZefF9+uEzd7y53fX7Zqpxj6fE81GJHE0eytbNiMsYp+ZLFsrjO/XiaS95S96UN3uqpcdA+QRSRylbLOkLhvY/PONEt/zIqkw6/14bFlwxc5eNfSZq8Kuz6XzWMtsJiKJoygyMTiHzMzs7C5/iyzxvbK1ThtHDd1SF8XWyodSQ7NQvZ6/to04kWwmIomDaZ3PhqboK4FV7KaPApe/hr1+1VDoqgIZaQZsA1hn1L02XhciiYNVzQLr8maj8fWyobDq/EPXFxVLffaiR5g0k9R7uvYh/wHgdSCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgIJIA4CCSAOAgkgDgGA43kez1+tmPAABLfUyurtLsRwCApT4mZ2dn2Y8AAKvVaoXk8rITlstV9hIAQNRF9THpdn+G+/tJ9jIAQNTF6+ubkAyHv8JgMA5PT9k7ANBw6uHt7TiMRr9CIufnF5up5Tp7GwCabbl8CBcX7f8CKdPpPHQ6KbNJAI2nDnY6V2E6XfwfSen1BtvbbgBossFgFHq94fNARu32ZVgs2OkG0Ezz+TK0253iQMpstg5p+n1zIKEE0CwKZJr+CLPZY3kkRaHUjJIdbwBNoM7pFlszyMpAWlqj1GbOasWuN4DXabV62G7SlK5BVtGutx4Pur0dbR+sXK24DQfwd1PH1LPB4G77mM/OLvYh9MC5njzXV3T0XcY0TUO/39/+rTUGg8H404d6pW6pX+qYejYa/VMjjknyL9vTOrkL4MgpAAAAAElFTkSuQmCC";
			// The out parameters overwrite both local values, so the label name in the response
			// comes from the stored default label.
			string xml = DefaultLabel.GetDefaultLabel(out labelName, out labelBackImg);
			// The stored XML arrives entity-escaped. It is unescaped for &lt;, &gt;, &quot; and
			// &apos; in that order before loading.
			label.Label.XML = xml.Replace("&lt;", "<").Replace("&gt;", ">")
				.Replace("&quot;", "\"").Replace("&apos;", "'");
			// The XML has to be loaded before GetPreviewLabel, because the preview renders
			// whatever the shared object currently holds.
			_dymoLabel.LoadLabelFromXML(label.Label.XML);
			label.Label.Preview = _dymoLabel.GetPreviewLabel();
			label.Label.Name = labelName;
			response.Status = label != null;
			response.ResponseValue = label;
			return Ok(response);

		}

		/// <summary>
		/// Applies new text and, optionally, a new layout to the client's label, then returns the
		/// same model with a fresh preview, printer type, orientation and SKU filled in.
		/// </summary>
		[HttpPost]
		[Route("preview-label")]
		public IActionResult PreviewLabel([FromBody] LabelToPrintModel labelToPrint)
		{
			var response = DymoResponse.Create();
			// Label is read before the try block, so the body must carry a Label object. Empty XML
			// answers Status false with no value.
			if (!string.IsNullOrEmpty(labelToPrint.Label.XML))
			{
				try
				{

					_dymoLabel.LoadLabelFromXML(labelToPrint.Label.XML);
					// Layout is applied only when the client flags a change; otherwise the
					// orientation stored in the XML is kept.
					if (labelToPrint.IsLayoutChanged)
					{
						_dymoLabel.SetLayout(labelToPrint.IsVertical);
					}
					string compatiblePrinterType = "";
					bool isVertical = false;
					// Writes NewData into the label's first text object and reads back the label's
					// compatible printer type and vertical flag through the out parameters.
					_dymoLabel.UpdateFirstTextObject(labelToPrint.NewData, out compatiblePrinterType, out isVertical, labelToPrint.Culture);

					// The updated XML is copied back only when NewData has at least one text span;
					// otherwise the client's XML is returned unchanged.
					if( labelToPrint.NewData !=null && labelToPrint.NewData.TextSpans != null && labelToPrint.NewData.TextSpans.Count() >0)
					{
						labelToPrint.Label.XML = _dymoLabel.XMLContent;
					}

					labelToPrint.Label.CompatiblePrinterType = compatiblePrinterType;
					labelToPrint.Label.Preview = _dymoLabel.GetPreviewLabel();

					labelToPrint.IsVertical = isVertical;
					// Clearing the flag means a later preview of this model keeps the stored
					// layout unless the client sets the flag again.
					labelToPrint.IsLayoutChanged = false;
					// A SKU sent by the client is kept; only a blank one is taken from the loaded
					// label.
					if (string.IsNullOrWhiteSpace(labelToPrint.Label.Sku))
					{
						labelToPrint.Label.Sku = _dymoLabel.GetLabelSku();
					}

					response.Status = labelToPrint != null;
					response.ResponseValue = labelToPrint;
					if (labelToPrint == null)
					{
						response.Error = "Cannot create a label image";
					}
				}
				catch (Exception ex)
				{
					response.Error = ex.Message;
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
		/// Converts the current label to another label type named in the request and returns the
		/// new consumable; both the XML and the name must be non-empty.
		/// </summary>
		[HttpPost]
		[Route("update-to-consumable")]
		public IActionResult ChangeLabelType([FromBody] UpdateConsumable updateLabelType)
		{
			var response = DymoResponse.Create();
			if (!string.IsNullOrEmpty(updateLabelType.CurrentLabelXml)
			   && !string.IsNullOrEmpty(updateLabelType.NewLabelName))
			{

				IConsumable label;
				// A case-sensitive substring match. For any name containing it, the request XML is
				// not used, and the stored day-of-week template is converted instead.
				if (updateLabelType.NewLabelName.Contains("Day of the Week"))
				{
					string lLabelName = string.Empty;
					string lLabelBackImg = string.Empty;
					string xml = DefaultLabel.GetDayOfTheWeekDefaultLabel(out lLabelName, out lLabelBackImg);
					xml = xml.Replace("&lt;", "<").Replace("&gt;", ">")
						.Replace("&quot;", "\"").Replace("&apos;", "'");
					label = _dymoLabel.UpdateLabelWithDayOfTheWeekLabelType(xml, updateLabelType.NewLabelName);

				}
				else
				{
					// For any other type, the SDK converts the client's current XML to the named
					// label type.
					label = _dymoLabel.UpdateLabelWithLabelType(updateLabelType.CurrentLabelXml, updateLabelType.NewLabelName);
				}

				// Status is set true whatever the conversion returned.
				response.Status = true;
				response.ResponseValue = label;
			}
			else
			{
				response.Status = false;
				response.ResponseValue = null;
				response.Error = "parameters are missing";
			}

			return Ok(response);
		}

		/// <summary>
		/// Prints one label. The orientation from the model is always applied before printing,
		/// unlike the preview, which applies it only when flagged.
		/// </summary>
		[HttpPost]
		[Route("print-label")]
		public async Task<IActionResult> PrintLabel([FromBody] LabelToPrintModel label)
		{
			var response = DymoResponse.Create();
			if (!string.IsNullOrEmpty(label.Label.XML))
			{
				try
				{
					int threadID = Thread.CurrentThread.ManagedThreadId;
					_dymoLabel.LoadLabelFromXML(label.Label.XML);
					_dymoLabel.SetLayout(label.IsVertical);
					// Printer name, copy count and roll selection all come from the request. The
					// two false arguments turn off condensed rendering and saving for echo.
					await DymoPrinter.Instance.PrintLabel(_dymoLabel as IDymoLabel,
								label.PrinterName, label.Copies, condenseRendering: false, saveForEcho: false, label.SelectedRoll);

					// After printing, every barcode object on the loaded label is given the copy
					// count as text, and the changed XML is put back into the model the response
					// returns.
					var getObjects = _dymoLabel.GetLabelObjects().Where(w => w.Type == DymoSDK.Interfaces.TypeObject.BarCode).ToList();
					if (getObjects.Count > 0)
					{
						foreach (var obj in getObjects)
						{
							_dymoLabel.UpdateLabelObject(obj, label.Copies.ToString());
						}
						label.Label.XML = _dymoLabel.XMLContent;
					}

					response.Status = true;
					response.ResponseValue = label;
				}
				catch (Exception ex)
				{
					response.Status = false;
					response.ResponseValue = label;
					response.Error = ex.Message;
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
		/// Prints several labels as one job. The printer name, copy count and roll of the first
		/// entry apply to all labels, and only that first entry is returned.
		/// </summary>
		[HttpPost]
		[Route("print-multiple-label")]
		public async Task<IActionResult> PrintLabel([FromBody] MultipleLabelsToPrintModel payload)
		{
			var response = DymoResponse.Create();
			// An empty list answers Status false with no value; labelsList must not be null.
			if (payload.labelsList.Count > 0)
			{
				var objInit = payload.labelsList.First();
				try
				{

					List<IDymoLabel> labels = new List<IDymoLabel>();
					foreach (var item in payload.labelsList)
					{
						// Each entry is loaded into the object returned by DymoLabel.Instance, and
						// an entry is skipped when the cast gives null.
						var ins = DymoLabel.Instance as DymoLabel;

						if (ins != null)
						{
							ins.LoadLabelFromXML(item.Label.XML);
							// The printer type and orientation read back here are not used; the
							// call only applies each entry's NewData.
							ins.UpdateFirstTextObject(item.NewData, out string compatiblePrinterType, out bool IsVertical, item.Culture);
							labels.Add(ins);
						}
					}

					await DymoPrinter.Instance.PrintLabel(labels, objInit.PrinterName, objInit.Copies, false, false, objInit.SelectedRoll);
					response.Status = true;
					response.ResponseValue = objInit;
				}
				catch (Exception ex)
				{
					response.Status = false;
					response.ResponseValue = objInit;
					response.Error = ex.Message;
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
		/// Saves the label as a .dymo file under Documents\DYMO Label\Labels, creating the folder
		/// when needed. On success the full path goes into Label.FilePath.
		/// </summary>
		[HttpPost]
		[Route("save-label")]
		public IActionResult SaveLabel([FromBody] LabelToPrintModel label)
		{
			var response = DymoResponse.Create();
			if (!string.IsNullOrEmpty(label.Label.XML))
			{
				try
				{
					int nDupicateCount = 1;
					string fileName = string.Empty;
					string currentFilePath = string.Empty;
					string saveLabelPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
					saveLabelPath = Path.Combine(Path.Combine(saveLabelPath, "DYMO Label"), "Labels");
					if (!Directory.Exists(saveLabelPath))
					{
						Directory.CreateDirectory(saveLabelPath);
					}
					// The label name is stripped of spaces, backslashes and forward slashes; for
					// example, "My Label" becomes "MyLabel".
					currentFilePath = Path.Combine(saveLabelPath, label.Label.Name.Replace(" ", "").Replace(@"\", "").Replace(@"/", ""));
					currentFilePath = fileName = Path.ChangeExtension(currentFilePath, ".dymo");
					// The name is never overwritten. If MyLabel.dymo exists, MyLabel(1).dymo is
					// tried, then MyLabel(2).dymo, and so on until a free name is found.
					while (System.IO.File.Exists(currentFilePath))
					{
						currentFilePath = Path.Combine(saveLabelPath, $"{Path.GetFileNameWithoutExtension(fileName)}({nDupicateCount++}).dymo");
					}

					// The XML is loaded only after the path is chosen, so Save writes the client's
					// label rather than whatever the shared object held before.
					_dymoLabel.LoadLabelFromXML(label.Label.XML);
					var succeeded = _dymoLabel.Save(currentFilePath);
					if (succeeded)
					{
						label.Label.FilePath = currentFilePath;
						response.Status = true;
						response.ResponseValue = label;
					}
					else
					{
						response.Status = true;
						response.ResponseValue = label;
					}
				}
				catch (Exception ex)
				{
					response.Status = false;
					response.ResponseValue = label;
					response.Error = ex.Message;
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
		/// Liveness probe: answers 200 with true without touching the SDK.
		/// </summary>
		[HttpGet]
		[Route("checkApiStatus")]
		public IActionResult checkApiStatus()
		{
			return Ok(true);
		}

		#region Roll support

		/// <summary>
		/// Gets the value that indicates whether the specified printer supports roll API methods.
		/// </summary>
		/// <param name="printerName">Name of the printer.</param>
		/// <returns>
		///   <c>true</c> if the specified printer supports roll API methods; otherwise, <c>false</c>.
		/// </returns>
		[HttpGet]
		[Route("is-roll-status-supported/{printerName}")]
		public async Task<IActionResult> IsRollStatusSupported(string printerName)
		{
			// An empty route value is rejected before the SDK is called.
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
			catch (Exception ex)
			{
				return BadRequest(ex.Message + ", StackTrace: " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Gets the roll status in printer.
		/// </summary>
		/// <param name="printerName">Name of the printer.</param>
		/// <returns></returns>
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
				var rollStatus = await DymoPrinter.Instance.GetRollStatusInPrinter(printerName);
				// A null roll status answers 400 with no body rather than 200 with Status false.
				if (rollStatus == null)
				{
					return BadRequest();
				}

				response.ResponseValue = rollStatus;
				response.Status = true;
				return Ok(response);

			}
			catch (Exception ex)
			{
				return BadRequest(ex.Message + ", StackTrace: " + ex.StackTrace);
			}
		}
		#endregion
	}
}
