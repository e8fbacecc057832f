/*
 * Shows a modal alert with the title, the message and one Ok button, and disposes it afterwards.
 */
using AppKit;

namespace DYMO.WebApi.Mac.Host
{
    static class Utils
    {
        internal static void ShowMessage(string title, string message)
        {
            using (NSAlert alert = NSAlert.WithMessage(title, "Ok", null, null, message))
            {
                alert.RunModal();
            }
        }
    }
}
