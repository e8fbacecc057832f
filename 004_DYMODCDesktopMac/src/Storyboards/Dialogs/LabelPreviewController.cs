/*
 * Controller for a transparent label preview window. Its close button runs the view model's
 * CloseCommand. It shows the view model's label at natural scale, capped at 90% of the main
 * window's size, and centers itself over the main window each time it is about to appear.
 */
using Foundation;
using AppKit;
using System.CodeDom.Compiler;
using DYMO.Application.Mac.Helpers;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.ViewModels;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using CoreGraphics;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Storyboards.Dialogs
{
    [Register("LabelPreviewController")]
	public class LabelPreviewController : BaseVMNoNewViewController<LabelPreviewViewModel>
    {
		#region construct and destruct
		#region native initializers
		public LabelPreviewController(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public LabelPreviewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public LabelPreviewController() : base("LabelPreview", NSBundle.MainBundle)
		{
			Initialize();
		}

		private void Initialize()
		{
			
		}
		#endregion
		#endregion

		#region protected functions

		protected override void InitializeBindings()
		{
			// Pressing the close button runs ViewModel.CloseCommand; closing is left to the view
			// model.
			Bindings.Add(CommandBinding.Create()
				.WhenButtonPressed(_closeButton)
				.Execute(ViewModel.CloseCommand)
				.Bind());

			var mainWindow = MainWindowController.SharedInstance().Window;
			_labelViewerControl.Label = ViewModel.Label;
			_labelViewerControl.ScaleToFit = false;
			// The cap is 90% of the main window in each dimension. For example, a 1000×800 main
			// window gives a maximum of 900×720.
			_labelViewerControl.MaxContentSize = new CGSize(mainWindow.Frame.Width * .9, mainWindow.Frame.Height * 0.9);
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			// The transparent window is applied on every appearance, before the frame is
			// recomputed.
			View.Window.MakeTransparent();

			var mainWindow = MainWindowController.SharedInstance().Window;
			// Centers horizontally over the main window. For example, main left 100, width 1000
			// and dialog width 400 give 100 + (1000 − 400) / 2 = 400.
			var left = mainWindow.Frame.Left + ((mainWindow.Frame.Width - View.Window.Frame.Width) / 2);
			// The same centering applies to the vertical origin, using the height difference.
			var top = mainWindow.Frame.Top + ((mainWindow.Frame.Height - View.Window.Frame.Height) / 2);

			// Keeps the current size and only moves the origin; the true argument asks the window
			// to redisplay.
			View.Window.SetFrame(new CoreGraphics.CGRect(left, top, View.Window.Frame.Width, View.Window.Frame.Height), true);
		}
		#endregion

		#region outlets

		[Outlet]
		private NSButton _closeButton { get; set; }

		[Outlet]
		private LabelViewerControl _labelViewerControl { get; set; }

		private void ReleaseDesignerOutlets()
		{
			if (_labelViewerControl != null)
			{
				_labelViewerControl.Dispose();
				_labelViewerControl = null;
			}

			if (_closeButton != null)
			{
				_closeButton.Dispose();
				_closeButton = null;
			}
		}

		#endregion
	}
}
