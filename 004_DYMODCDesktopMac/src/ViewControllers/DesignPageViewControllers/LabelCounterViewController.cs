/*
 * Shows a label count text and drives previous and next label buttons for a LabelCounterViewModel.
 * Bindings push the view model's LabelCountString into the text field and run PrevLabelCommand and
 * NextLabelCommand when the buttons are pressed. A subscription to DataTableChangedEvent refreshes
 * the next button's enabled state each time that event is published.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Services.Events;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers
{
    [Register("LabelCounterViewController")]
    public class LabelCounterViewController : BaseVMViewController<LabelCounterViewModel>
    {
        #region ctors

        public LabelCounterViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public LabelCounterViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public LabelCounterViewController() : base("LabelCounterView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// All three constructors call this, so the subscription is made once per instance
        /// whichever constructor creates it.
        /// </summary>
        private void Initialize()
        {
            EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
        }

        #endregion

        protected override void InitializeBindings()
        {
            // The binding is one-way, so text in the field is never written back to the view
            // model.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, "LabelCountString")
                .ToDestination(_counterLabelTextField, "StringValue")
                .OneWay()
                .Bind());

            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_prevLabelButton)
                .Execute(ViewModel.PrevLabelCommand)
                .Bind());

            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_nextLabelButton)
                .Execute(ViewModel.NextLabelCommand)
                .Bind());
        }

        protected override void SetControlProperties()
        {
            _counterLabelTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
        }

        #region private methods

        /// <summary>
        /// The table argument is ignored. The handler asks NextLabelCommand.CanExecute with a null
        /// parameter and copies the answer onto the button. Only the next button is touched here.
        /// It reads ViewModel, so a view model must be set by the time the event is published.
        /// </summary>
        private void OnDataTableChanged(DataTable dt)
        {
            _nextLabelButton.Enabled = ViewModel.NextLabelCommand.CanExecute(null);
        }

        #endregion

        #region outlets

        [Outlet]
        private NSTextField _counterLabelTextField { get; set; }

        [Outlet]
        private NSButton _nextLabelButton { get; set; }

        [Outlet]
        private NSButton _prevLabelButton { get; set; }

        /// <summary>
        /// Disposes each outlet that is still set and then nulls it, so a repeated call skips
        /// outlets that are already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_prevLabelButton != null)
            {
                _prevLabelButton.Dispose();
                _prevLabelButton = null;
            }

            if (_nextLabelButton != null)
            {
                _nextLabelButton.Dispose();
                _nextLabelButton = null;
            }

            if (_counterLabelTextField != null)
            {
                _counterLabelTextField.Dispose();
                _counterLabelTextField = null;
            }
        }

        #endregion
    }
}
