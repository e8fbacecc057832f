/*
 * Mac-side command hub: it turns enum parameters into calls on the shared ApplicationCommands
 * singleton and handles closing the app. Each command is created on first access and cached in its
 * field, so repeated reads return the same instance. Alignment to the label and alignment between
 * objects both take EAlignToLabel and map its six values onto matching commands. The close command
 * accepts only a MacMainWindowViewModel. When there are unsaved changes it asks the user whether
 * to save before terminating the application.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	[SuppressMessage("ReSharper", "UnusedMember.Global")]
	[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
	public class ApplicationCommandsViewModel : BaseViewModelWithServices
	{
		#region private fields

		private DelegateCommand<EAlignToLabel> _alignToLabelCommand;
		private DelegateCommand<EAlignToLabel> _alignToObjectCommand;
		private DelegateCommand<object> _closeCommand;
		private DelegateCommand<EObjectArrange> _arrangeObjectCommand;

		#endregion	

		#region public properties

		public System.Windows.Input.ICommand AlignToLabelCommand
		{
			get
			{
				// The command is created lazily on first read and reused afterwards.
				return _alignToLabelCommand ?? (_alignToLabelCommand = new DelegateCommand<EAlignToLabel>(AlignToLabel));
			}
		}

		#endregion

		#region private functions

		private void AlignToLabel(EAlignToLabel alignment)
		{
			// Each case runs the matching label-alignment command with a null parameter. Enum
			// values not listed here do nothing.
			switch (alignment)
			{
				case EAlignToLabel.Right:
					ApplicationCommands.Instance.AlignLabelRightCommand.Execute(null);
					break;
				case EAlignToLabel.Center:
					ApplicationCommands.Instance.AlignLabelCenterCommand.Execute(null);
					break;
				case EAlignToLabel.Left:
					ApplicationCommands.Instance.AlignLabelLeftCommand.Execute(null);
					break;
				case EAlignToLabel.Middle:
					ApplicationCommands.Instance.AlignLabelMiddleCommand.Execute(null);
					break;
				case EAlignToLabel.Top:
					ApplicationCommands.Instance.AlignLabelTopCommand.Execute(null);
					break;
				case EAlignToLabel.Bottom:
					ApplicationCommands.Instance.AlignLabelBottomCommand.Execute(null);
					break;
			}
		}
		#endregion

		#region public properties

		public System.Windows.Input.ICommand AlignToObjectCommand
		{
			get
			{
				// Object alignment reuses the EAlignToLabel enum for its parameter.
				return _alignToObjectCommand ?? (_alignToObjectCommand = new DelegateCommand<EAlignToLabel>(AlignToObject));
			}
		}
		#endregion

		#region private functions

		private void AlignToObject(EAlignToLabel alignment)
		{
			// The mapping matches AlignToLabel, but targets the AlignObjects commands.
			switch (alignment)
			{
				case EAlignToLabel.Right:
					ApplicationCommands.Instance.AlignObjectsRightCommand.Execute(null);
					break;
				case EAlignToLabel.Center:
					ApplicationCommands.Instance.AlignObjectsCenterCommand.Execute(null);
					break;
				case EAlignToLabel.Left:
					ApplicationCommands.Instance.AlignObjectsLeftCommand.Execute(null);
					break;
				case EAlignToLabel.Middle:
					ApplicationCommands.Instance.AlignObjectsMiddleCommand.Execute(null);
					break;
				case EAlignToLabel.Top:
					ApplicationCommands.Instance.AlignObjectsTopCommand.Execute(null);
					break;
				case EAlignToLabel.Bottom:
					ApplicationCommands.Instance.AlignObjectsBottomCommand.Execute(null);
					break;
			}
		}
		#endregion

		#region public properties

		/// <summary>
		/// The command is created once and can execute only when CanClose accepts the argument.
		/// </summary>
		public System.Windows.Input.ICommand CloseCommand => _closeCommand = _closeCommand ?? new DelegateCommand<object>(OnClose, CanClose);

		#endregion

		#region construct and destruct

		public ApplicationCommandsViewModel()
		{
		}
		#endregion

		#region private functions

		private bool CanClose(object arg)
		{
			// Any other argument type, including null, disables the command.
			return arg is MacMainWindowViewModel;
		}

		private async void OnClose(object prm)
		{
			if (prm is MacMainWindowViewModel vm)
			{
				// A clean document terminates at once; a dirty one asks first.
				if (vm.IsDirty)
				{
					// The three buttons are Save, Don't Save and Cancel. OK is treated as Save, No
					// as Don't Save, and any other result, such as Cancel, leaves the app running.
					DYMOMessageBoxResult result = await UserInteractionService.ShowYesNoCancelBox(DCDesktop.Resources.Localization.MainWindowLoc.CloseHeader, DCDesktop.Resources.Localization.MainWindowLoc.CloseText,
													 DCDesktop.Resources.Localization.MainWindowLoc.Save, DCDesktop.Resources.Localization.MainWindowLoc.DontSave, DCDesktop.Resources.Localization.MainWindowLoc.Cancel, null);

					if (result == DYMOMessageBoxResult.OK)
					{
						// The flag is set before saving, so the save path knows a close was
						// requested.
						vm.MustCallCloseApp = true;
						vm.SaveCommand.Execute(null);
						// The app terminates here only if the document is clean once Execute
						// returns. If it is still dirty, nothing further happens in this method.
						if (!vm.IsDirty)
							NSApplication.SharedApplication.Terminate(NSApplication.SharedApplication);

					}
					else if (result == DYMOMessageBoxResult.No)
					{
						// Don't Save terminates without saving.
						NSApplication.SharedApplication.Terminate(NSApplication.SharedApplication);
					}

				}
				else
				{
					NSApplication.SharedApplication.Terminate(NSApplication.SharedApplication);
				}
			}
		}

		#endregion

		#region public properties

		public System.Windows.Input.ICommand ArrangeObjectCommand
		{
			get
			{
				return _arrangeObjectCommand ?? (_arrangeObjectCommand = new DelegateCommand<EObjectArrange>(ArrangeObject));
			}
		}

		#endregion

		#region private functions

		private void ArrangeObject(EObjectArrange arrange)
		{
			// Each case runs the matching z-order command with a null parameter; unlisted values
			// are ignored.
			switch (arrange)
			{
				case EObjectArrange.BringForward:
					ApplicationCommands.Instance.BringForwardCommand.Execute(null);
					break;
				case EObjectArrange.BringToFront:
					ApplicationCommands.Instance.BringToFrontCommand.Execute(null);
					break;
				case EObjectArrange.SendBackward:
					ApplicationCommands.Instance.SendBackwardCommand.Execute(null);
					break;
				case EObjectArrange.SendToBack:
					ApplicationCommands.Instance.SendToBackCommand.Execute(null);
					break;
			}
		}
		#endregion
	}

}
