/*
 * Event type with an object payload; it adds no members of its own.
 */
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Events
{
	public class CloseMainWindowDropDownEvent : DYMOEvent<object>
		{}
}
