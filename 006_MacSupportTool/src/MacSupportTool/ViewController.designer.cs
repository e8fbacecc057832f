using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Foundation;


namespace MacSupportTool
{
	public partial class ViewController
	{
		[Outlet]
		AppKit.NSButton _button { get; set; }

		[Outlet]
		AppKit.NSTextField _descriptionTextField { get; set; }

		[Outlet]
		AppKit.NSTextField _pathTextField { get; set; }

		[Outlet]
		AppKit.NSProgressIndicator _progressBar { get; set; }

		[Action ("onButtonPress:")]
		partial void onButtonPress (Foundation.NSObject sender);

		
		void ReleaseDesignerOutlets ()
		{
			if (_button != null) {
				_button.Dispose ();
				_button = null;
			}

			if (_descriptionTextField != null) {
				_descriptionTextField.Dispose ();
				_descriptionTextField = null;
			}

			if (_progressBar != null) {
				_progressBar.Dispose ();
				_progressBar = null;
			}

			if (_pathTextField != null) {
				_pathTextField.Dispose ();
				_pathTextField = null;
			}
		}
	}
}
