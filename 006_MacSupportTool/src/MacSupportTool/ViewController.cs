/*
 * View controller that zips the DYMO Connect log folder under the user's Library into
 * dymosupport.zip on the Desktop. A button press runs the zipping on a background task. ZipFile
 * progress events are passed to the main thread to move the progress bar. After success the same
 * button becomes Close, and _isComplete records which role it has.
 */
using AppKit;
using DYMO.ZipHelper;
using Foundation;
using MacSupportTool.Resources;
using System;
using System.IO;
using System.Threading.Tasks;

namespace MacSupportTool
{
	[Register ("ViewController")]
	public partial class ViewController : NSViewController
	{
		private bool _isComplete;
		private readonly string _logPath;

		public ViewController(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			_logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "DYMOConnect", "Logs");
		}

		public override void ViewWillAppear()
		{
			_descriptionTextField.StringValue = SupportLoc.Description;
			_button.Title = SupportLoc.Start;

			View.WantsLayer = true;
			if (View.Layer != null)
			{
				View.Layer.BackgroundColor = NSColor.FromCalibratedRgb(255, 255, 255).CGColor;
			}

			View.Window.Center();
			// The button stays disabled when the log folder is absent, so no zip is attempted.
			_button.Enabled = Directory.Exists(_logPath);
		}

		partial void onButtonPress(NSObject sender)
		{
			ButtonOnActivated();
		}

		private async void ButtonOnActivated()
		{
			if (_isComplete)
			{
				// On second button press close window
				View.Window.Close();
				return;
			}

			_button.Enabled = false;

			_progressBar.MinValue = 0;
			// time consuming work with progress
			string zipPath;
			try
			{
				// Runs off the main thread; any exception re-enables the button and shows its
				// message, so the user can try again.
				zipPath = await Task.Run(GatherAndZipLogs);
			}
			catch (Exception ex)
			{
				_button.Enabled = true;
				new NSAlert { MessageText = ex.Message }.RunModal();
				return;
			}

			_pathTextField.StringValue = zipPath;
			_pathTextField.Hidden = false;
			_button.Title = SupportLoc.Close;
			_button.Enabled = true;
			// Set last, so a later press closes the window instead of zipping again.
			_isComplete = true;
		}
		
		private async Task<string> GatherAndZipLogs()
		{
			string savePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "dymosupport.zip");
			ZipFile zipFile = new ZipFile();
			zipFile.AddDirectory(_logPath);
			zipFile.SaveProgress += ZipFile_SaveProgress;
			await zipFile.SaveAsync(savePath);
			return savePath;
		}

		private void ZipFile_SaveProgress(object sender, SaveProgressEventArgs e)
		{
			InvokeOnMainThread(() =>
			{
				// MaxValue is set on every event because the total byte count is only known once
				// saving begins.
				_progressBar.MaxValue = e.TotalBytesToTransfer;
				_progressBar.DoubleValue = e.BytesTransferred;
			});
		}
	}
}
