/*
 * Checks the binding layer against real AppKit controls. A check box is bound to a bool through a
 * converter, both two-way and one-way. A property path is also checked to follow an intermediate
 * object after it is replaced. Bindings are set up fluently with source, destination, converter
 * and direction, and take effect only when Bind is called.
 */
using AppKit;
using DYMO.Application.Mac.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using Xunit;

namespace DYMO.Tests.Common
{
    public class BindingTests
    {
        /// <summary>
        /// Both properties set through SetField, and the bindings below rely on it to report
        /// changes.
        /// </summary>
        class LayoutViewModel : BaseViewModel
        {
            bool _lockLayout;
            public bool LockLayout { get => _lockLayout; set => SetField(ref _lockLayout, value); }

            LayoutViewModel _inner;
            public LayoutViewModel Inner { get => _inner; set => SetField(ref _inner, value); }
        }

        // A check box bound to a bool as in AppDelegate's menu state bindings: converter from
        // ValueConverterFactory, change notification from ControlChangedNotificationFactory.
        static (LayoutViewModel, NSButton, Binding<NSCellStateValue>) BindCheckBox(bool oneWay)
        {
            var vm = new LayoutViewModel();
            var checkBox = new NSButton();
            checkBox.SetButtonType(NSButtonType.Switch);
            new NSView().AddSubview(checkBox);
            var binding = Binding<NSCellStateValue>.Create()
                .FromSource(vm, nameof(vm.LockLayout))
                .ToDestination(checkBox, "State")
                .WithConverter(ValueConverterFactory<NSCellStateValue>.CreateValueConverter(typeof(NSCellStateValue), typeof(bool)));
            if (oneWay)
                binding.OneWay();
            return (vm, checkBox, binding.Bind());
        }

        [Fact]
        public void TwoWayBindingCarriesChangesBothWaysThroughTheConverter()
        {
            var (vm, checkBox, binding) = BindCheckBox(oneWay: false);

            vm.LockLayout = true;
            Assert.Equal(NSCellStateValue.On, checkBox.State);

            // The click toggles the box from On to Off, and the two-way binding writes false back
            // through the converter.
            checkBox.PerformClick(null);
            Assert.False(vm.LockLayout);

            // After Dispose, source changes no longer reach the control, so the box stays Off from
            // the earlier click.
            binding.Dispose();
            vm.LockLayout = true;
            Assert.Equal(NSCellStateValue.Off, checkBox.State);
        }

        [Fact]
        public void OneWayBindingDoesNotCarryBack()
        {
            var (vm, checkBox, _) = BindCheckBox(oneWay: true);
            vm.LockLayout = true;

            // The click turns the box from On to Off, but one-way binding leaves LockLayout true.
            checkBox.PerformClick(null);

            Assert.Equal(NSCellStateValue.Off, checkBox.State);
            Assert.True(vm.LockLayout);
        }

        [Fact]
        public void SourcePathFollowsAReplacedIntermediateObject()
        {
            var vm = new LayoutViewModel { Inner = new LayoutViewModel() };
            var view = new NSView();
            Binding<bool>.Create().FromSource(vm, x => x.Inner.LockLayout).ToDestination(view, x => x.Hidden).OneWay().Bind();

            // Replacing Inner moves the binding onto the new object's LockLayout, so a later
            // change on it still reaches Hidden.
            vm.Inner = new LayoutViewModel { LockLayout = true };
            Assert.True(view.Hidden);

            vm.Inner.LockLayout = false;
            Assert.False(view.Hidden);
        }
    }
}
