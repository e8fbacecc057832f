/*
 * Tests a BaseVMViewController subclass loaded from the "PrintRange" scene. SetControlProperties
 * turns two outlets into radio buttons. InitializeBindings binds AllPages to one radio and the
 * print button to a command. Reading View loads the scene and runs both; Dispose stops the
 * bindings in both directions.
 */
using AppKit;
using DYMO.Application.Mac.MVVM.Binding.Converters;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using Foundation;
using Xunit;

namespace DYMO.Tests.Mac
{
    public class ControllerBindingTests
    {
        public class PrintRangeViewModel : BaseViewModel
        {
            bool _allPages = true;
            public bool AllPages { get => _allPages; set => SetField(ref _allPages, value); }
            public int Printed { get; private set; }
            /// <summary>
            /// Each execution adds one to Printed, which is how the test counts clicks that reach
            /// the command.
            /// </summary>
            public DelegateCommand PrintCommand => new DelegateCommand(() => Printed++);
        }

        // Built as 004's controllers are: outlets from the scene, styles in SetControlProperties,
        // bindings in InitializeBindings.
        class PrintRangeController : BaseVMViewController<PrintRangeViewModel>
        {
            public PrintRangeController() : base("PrintRange", NSBundle.MainBundle) { }

            [Outlet] public NSButton AllRadio { get; set; }
            [Outlet] public NSButton RangeRadio { get; set; }
            [Outlet] public NSButton PrintButton { get; set; }

            protected override void SetControlProperties()
            {
                AllRadio.SetButtonType(NSButtonType.Radio);
                RangeRadio.SetButtonType(NSButtonType.Radio);
            }

            protected override void InitializeBindings()
            {
                // The converter maps cell state to bool, so AllPages true shows On; the range
                // radio test shows that changes also flow back into the view model.
                Bindings.Add(Binding<NSCellStateValue>.Create()
                    .FromSource(ViewModel, nameof(ViewModel.AllPages))
                    .ToDestination(AllRadio, nameof(NSButton.State))
                    .WithConverter(ValueConverterFactory<NSCellStateValue>.CreateValueConverter(typeof(NSCellStateValue), typeof(bool)))
                    .Bind());
                Bindings.Add(CommandBinding.Create().WhenButtonPressed(PrintButton).Execute(ViewModel.PrintCommand).Bind());
            }
        }

        [Fact]
        public void LoadedControllerCarriesClicksIntoItsViewModelUntilDisposed()
        {
            var controller = new PrintRangeController();
            // Reading View loads the scene and its outlets and sets up the bindings, so AllRadio
            // shows On from AllPages' default of true.
            _ = controller.View;
            Assert.Equal(NSCellStateValue.On, controller.AllRadio.State);

            // Choosing the other radio button turns this one off; the group notification reports it.
            controller.RangeRadio.PerformClick(null);
            Assert.False(controller.ViewModel.AllPages);
            controller.PrintButton.PerformClick(null);
            Assert.Equal(1, controller.ViewModel.Printed);

            // After Dispose, a click no longer runs the command and a view model change no longer
            // reaches the radio: Printed stays 1 and AllRadio stays Off.
            controller.Dispose();
            controller.PrintButton.PerformClick(null);
            controller.ViewModel.AllPages = true;
            Assert.Equal(1, controller.ViewModel.Printed);
            Assert.Equal(NSCellStateValue.Off, controller.AllRadio.State);
        }
    }
}
