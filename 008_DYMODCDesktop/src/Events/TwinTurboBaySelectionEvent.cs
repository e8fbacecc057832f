/*
 * Event carrying a printer and whether the roll was switched, which defaults to false; both values
 * are fixed at construction and exposed read-only.
 */
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Events
{
	public class TwinTurboBaySelectionEvent :
		DYMOEvent<TwinTurboBaySelectionEventArgs>
    { }
	public class TwinTurboBaySelectionEventArgs :
		DYMOEvent<TwinTurboBaySelectionEvent>
	{
		public TwinTurboBaySelectionEventArgs(IPrinter printer, bool rollSwitched = false)
		{
            Printer = printer;
			IsRollSwitched = rollSwitched;
		}

        public IPrinter Printer { get; }

        public bool IsRollSwitched { get; }
    }
}
