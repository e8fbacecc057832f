/*
 * Checks that a combo box's chosen item reaches the view model only while the view's bindings are
 * active. ContactView supplies its bindings to BindingsExtension through InitializeBindings. The
 * test brackets the view's life with OnViewAppear and OnViewDisappear. ComboBoxDataSourceBinding
 * feeds the names to the box and tracks the chosen value.
 */
using AppKit;
using DYMO.Application.Mac.MVVM.Binding;
using DYMO.Application.Mac.MVVM.Binding.Converters;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using Foundation;
using System;
using System.Collections.Generic;
using Xunit;

namespace DYMO.Tests.Mac
{
    public class ComboBoxBindingTests
    {
        class ContactViewModel : BaseViewModel
        {
            string _name;
            public string Name { get => _name; set => SetField(ref _name, value); }
        }

        // A view that binds while it is shown, through BindingsExtension, as 004's bindable views do.
        class ContactView : NSView, IBindingsExtension
        {
            public readonly NSComboBox NameBox = new NSComboBox();
            public readonly BindingsExtension Extension;
            public ContactViewModel ViewModel;

            public ContactView() => Extension = new BindingsExtension(this);

            public void SetControlProperties() { }

            public void InitializeBindings(ICollection<IDisposable> bindings)
            {
                // Name is bound to the combo box's StringValue; the test shows this binding is in
                // effect only between appear and disappear.
                bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.Name)).ToDestination(NameBox, nameof(NSComboBox.StringValue)).Bind());
            }
        }

        [Fact]
        public void ChosenItemTextReachesTheViewModelWhileTheViewIsShown()
        {
            var view = new ContactView { ViewModel = new ContactViewModel() };
            var names = new EnumerableCollection<string> { "Ann", "Bob" };
            using var source = new ComboBoxDataSourceBinding<string>(view.NameBox, names, ValueConverterFactory<string>.CreateValueConverter(typeof(string), typeof(NSString)));

            // Before the view appears nothing is chosen, so Value is null.
            Assert.Null(source.Value);
            view.Extension.OnViewAppear();
            // Index 1 is "Bob", and its text reaches both the view model and the source.
            view.NameBox.SelectItem(1);
            Assert.Equal("Bob", view.ViewModel.Name);
            Assert.Equal("Bob", source.Value);

            view.Extension.OnViewDisappear();
            // After the view disappears, choosing "Ann" no longer reaches the view model, which
            // keeps "Bob".
            view.NameBox.SelectItem(0);
            Assert.Equal("Bob", view.ViewModel.Name);
            // The source's Value can still be set directly while the view is hidden.
            source.Value = "Bob";
            Assert.Equal("Bob", source.Value);
        }
    }
}
