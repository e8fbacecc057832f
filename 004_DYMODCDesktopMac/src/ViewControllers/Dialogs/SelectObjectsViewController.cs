/*
 * Builds a dialog with one checkbox per entry in the view model's ObjectsOnLabel, plus a
 * select-all checkbox and an OK button. SetControlProperties gives the view rounded corners and
 * sets the fixed texts. InitializeBindings ties OK to OKCommand, two-way binds select-all to
 * SelectAllChecked, and adds one checkbox per object to the stack view, two-way bound to that
 * object's IsSelected. Every toggle of an object checkbox is also reported to the view model by
 * the object's name through checkBox_IsCheckedChanged.
 */
using System;
using AppKit;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Wrappers;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    /// <summary>
    /// Maps an int to a bool that is true only above 1: 2 gives true, while 1 or 0 gives false. The
    /// set direction returns the bool unchanged. obj must be a boxed int, or the cast throws.
    /// </summary>
    class IntOneToBoolConverter : IValueConverter<bool>
    {
        public Func<object, bool> PropertyGetConverter => obj => (int)obj > 1;
        public Func<bool, object> PropertySetConverter => b => b;
    }

    [Register(nameof(SelectObjectsViewController))]
    public partial class SelectObjectsViewController : BaseVMViewController<SelectObjectsViewModel>
    {
        public SelectObjectsViewController()
           : base("SelectObjects", NSBundle.MainBundle)
        { }

        public SelectObjectsViewController(NativeHandle handle) : base(handle) { }

        [Export("initWithCoder:")]
        public SelectObjectsViewController(NSCoder coder) : base(coder) { }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            View.Window.MakeTransparent();
        }

        protected override void SetControlProperties()
        {
            // WantsLayer must come first, because View.Layer does not exist until the view is
            // layer-backed.
            View.WantsLayer = true;
            View.Layer.CornerRadius = 5;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _selectObjectsTitle.StringValue = MainWindowLoc.SelectObjects;
            _selectObjectsTitle.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);

            _selectAllCheckBox.Text = MainWindowLoc.SelectAll;
            _okButton.Text = MainWindowLoc.OK;
            _okButton.Style = DYMOButton.EDYMOButtonStyle.Primary;
        }

        protected override void InitializeBindings()
        {
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_okButton).Execute(ViewModel.OKCommand).Bind());

            // Select All CheckBox
            Bindings.Add(
                    Binding<bool>
                        .Create()
                        .FromSource(ViewModel, nameof(ViewModel.SelectAllChecked))
                        .ToDestination(_selectAllCheckBox, nameof(_selectAllCheckBox.IsChecked))
                        .OnDestinationEvent(_selectAllCheckBox, nameof(_selectAllCheckBox.IsCheckedChanged))
                        .TwoWay()
                        .Bind());

            // Each checkbox is fixed at 171 by 20 points and added in ObjectsOnLabel order. The
            // loop only sees the objects present at this call.
            foreach (LabelObjectSelectionWrapper obj in ViewModel.ObjectsOnLabel)
            {
                var checkBox = new DYMOCheckBox();
                checkBox.WidthAnchor.ConstraintEqualTo(171).Active = true;
                checkBox.HeightAnchor.ConstraintEqualTo(20).Active = true;
                checkBox.Image = NSImage.ImageNamed(obj.IconName);
                checkBox.Text = obj.LabelObject.Name;

                _stackView.AddArrangedSubview(checkBox);

                // Besides the binding, this handler reports each toggle to the view model by name.
                checkBox.IsCheckedChanged += checkBox_IsCheckedChanged;

                Bindings.Add(
                    Binding<bool>
                        .Create()
                        .FromSource(obj, nameof(obj.IsSelected))
                        .ToDestination(checkBox, nameof(checkBox.IsChecked))
                        .OnDestinationEvent(checkBox, nameof(checkBox.IsCheckedChanged))
                        .TwoWay()
                        .Bind());
            }
        }

        /// <summary>
        /// The checkbox Text, which was set from the object's Name, is the only key passed to the
        /// view model, so two objects with the same name can't be told apart here.
        /// ChangeSelectionFromSelectDialog runs first, then OnItemChecked or OnItemUnchecked
        /// according to the new state.
        /// </summary>
        void checkBox_IsCheckedChanged(object sender, EventArgs e)
        {
            DYMOCheckBox checkBox = (DYMOCheckBox)sender;
            if (checkBox != null)
            {
                ViewModel.ChangeSelectionFromSelectDialog(checkBox.Text, checkBox.IsChecked);
                if (checkBox.IsChecked)
                {
                    ViewModel.OnItemChecked(checkBox.Text);
                }
                else
                {
                    ViewModel.OnItemUnchecked(checkBox.Text);
                }
            }
        }
    }
}
