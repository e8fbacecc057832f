/*
 * Event type carrying a string payload; it adds no members of its own.
 */
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Events
{
	public class LabelLoadedFromFileSystem :
		DYMOEvent<string>
	{
	}
}
