/*
 * A macOS panel for entering the email content of a QR code: address, subject and message.
 * SetControlProperties gives each of the three input controls a localized title and a character
 * limit. InitializeBindings links each control's text to a field of the view model's DataHolder
 * and shows that field's validity flag on the matching control.
 */
using AppKit;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using Foundation;
using ObjCRuntime;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers.QRObjectControllers
{
    [Register("QREmailEntryViewController")]
    public class QREmailEntryViewController : BaseVMNoNewViewController<QREmailEntryViewModel>
	{
        #region Constructors

        public QREmailEntryViewController (NativeHandle handle) : base (handle)
		{
        }

		[ExportAttribute("initWithCoder:")]
        public QREmailEntryViewController (NSCoder coder) : base (coder)
		{
        }

		public QREmailEntryViewController () : base ("QREmailEntryViewControllerView", NSBundle.MainBundle)
		{
        }

		#endregion Constructors

		#region Overrides

		protected override void SetControlProperties()
        {
			// set the proper strings after we created them
            _emailInputControl.Title = EditPropertiesLoc.Email;
            // Titles come from localized resources, so the subject and message labels follow the
            // app language.
            _subjectInputControl.Title = EditPropertiesLoc.Subject;
            _messageInputControl.Title = EditPropertiesLoc.Message;

            // set the maximum number of characters
            _emailInputControl.MaxChars = 78u;
            // The address and subject share the 78-character limit, while the message allows 1000.
            _subjectInputControl.MaxChars = 78u;
            _messageInputControl.MaxChars = 1000u;
		}
		
		protected override void InitializeBindings()
		{
			// The DataHolder field To feeds the email input control; Subject and Message below map
			// to controls of the same names.
			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel, "DataHolder.To")
				.ToDestination(_emailInputControl, "InputValue")
				.Quiet()
				.Bind()
			);

			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel, "DataHolder.Subject")
				.ToDestination(_subjectInputControl, "InputValue")
				.Quiet()
				.Bind()
			);

			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel, "DataHolder.Message")
				.ToDestination(_messageInputControl, "InputValue")
				.Quiet()
				.Bind()
			);

			// Each validity flag drives IndicateIsValid on its own control, so the email control
			// reflects IsToValid and not the subject or message state.
			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "DataHolder.IsToValid")
				.ToDestination(_emailInputControl, "IndicateIsValid")
				.Bind()
			);

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "DataHolder.IsSubjectValid")
				.ToDestination(_subjectInputControl, "IndicateIsValid")
				.Bind()
			);

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "DataHolder.IsMessageValid")
				.ToDestination(_messageInputControl, "IndicateIsValid")
				.Bind()
			);
		}

        #endregion Overrides

        #region Designer outlets and actions

        [Outlet]
        private ValidableInputControl _emailInputControl { get; set; }

        [Outlet]
        private ValidableInputControl _messageInputControl { get; set; }

        [Outlet]
        private ValidableInputControl _subjectInputControl { get; set; }

        /// <summary>
        /// Disposes each of the three input controls that is set and then nulls it, so a second
        /// call skips them.
        /// </summary>
        void ReleaseDesignerOutlets()
		{
            if (_emailInputControl != null) {
                _emailInputControl.Dispose();
                _emailInputControl = null;
            }

			if (_subjectInputControl != null)
			{
				_subjectInputControl.Dispose();
				_subjectInputControl = null;
			}

			if (_messageInputControl != null)
			{
				_messageInputControl.Dispose();
				_messageInputControl = null;
			}
		}

		#endregion Designer outlets and actions
	}
}
