/*
 * Declares an empty view model tagged with a Storyboard attribute naming a send-to-printer
 * storyboard and region. It adds no members beyond its base class.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Printers;
using DYMO.DCDesktop.Resources;
using DYMO.DCDesktop.ViewModels.Printers;
using DYMO.DCDesktop.ViewModels.Wrappers;
using DYMO.LabelAPI.Helpers;
using DYMO.PrinterCommands.Exceptions;

namespace DYMO.DCDesktop.ViewModels
{
	[Storyboard("SendToPrinter", "SendToPrinterRegion")]
	public class SendToPrinterViewModel : BaseViewModelWithServices
	{
		
	}
}
