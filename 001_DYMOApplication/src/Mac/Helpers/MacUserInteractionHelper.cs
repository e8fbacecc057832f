using System.Linq;
using System.Threading.Tasks;
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.Application.Mac.Helpers
{
	/// <summary>
	/// The platform's dialogs on Mac: the open and save panels, and an alert for a message.
	/// </summary>
	[DYMOExport(typeof(IUserInteractionHelper))]
	public class MacUserInteractionHelper : IUserInteractionHelper
	{
		public Task<string> BrowseForOpenFile(string defaultExt, string filter)
		{
			return Browse(NSOpenPanel.OpenPanel, defaultExt, filter);
		}

		public Task<string> BrowseForSaveFile(string defaultExt, string filter)
		{
			return Browse(NSSavePanel.SavePanel, defaultExt, filter);
		}

		public Task ShowMessage(string title, string message, string okText)
		{
			var alert = new NSAlert { MessageText = title ?? string.Empty, InformativeText = message ?? string.Empty };
			if (okText != null)
				alert.AddButton(okText);
			alert.RunModal();
			return Task.CompletedTask;
		}

		/// <summary>
		/// The panel accepts the filter's extensions, the default one first, which the save panel
		/// gives a name typed without one; a filter that names none accepts any file.
		/// </summary>
		/// <returns>The chosen path, or null when the user cancelled.</returns>
		private static Task<string> Browse(NSSavePanel panel, string defaultExt, string filter)
		{
			// The filter is "description|*.a;*.b", pairs joined with '|'; only the patterns name
			// extensions.
			var types = (filter ?? string.Empty).Split('|', ';').Select(p => p.Trim())
				.Where(p => p.StartsWith("*.") && p != "*.*").Select(p => p.Substring(2)).Prepend(defaultExt?.TrimStart('.'))
				.Where(t => !string.IsNullOrEmpty(t)).Distinct().ToArray();
			panel.AllowedFileTypes = types.Length == 0 ? null : types;
			// 1 is NSModalResponse.OK.
			return Task.FromResult(panel.RunModal() == 1 ? panel.Url.Path : null);
		}
	}
}
