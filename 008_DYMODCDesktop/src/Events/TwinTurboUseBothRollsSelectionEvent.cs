/*
 * Event type carrying a bool payload; it adds no members of its own.
 */
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Events
{
	public class TwinTurboUseBothRollsSelectionEvent :
		DYMOEvent<bool>
	{
	}
}
