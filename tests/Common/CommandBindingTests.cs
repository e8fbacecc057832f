/*
 * Checks a button bound to a command: Enabled follows CanExecute, and a click runs the command.
 */
using AppKit;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using Xunit;

namespace DYMO.Tests.Common
{
    public class CommandBindingTests
    {
        [Fact]
        public void ButtonFollowsCanExecuteAndRunsTheCommand()
        {
            bool canPrint = false;
            int printed = 0;
            var command = new DelegateCommand(() => printed++, () => canPrint);
            var button = new NSButton();
            using var binding = CommandBinding.Create().WhenButtonPressed(button).Execute(command).Bind();

            Assert.False(button.Enabled);
            canPrint = true;
            // Enabled is only requeried when notified, either by the command's
            // RaiseCanExecuteChanged or by the command manager's InvalidateRequerySuggested.
            command.RaiseCanExecuteChanged();
            Assert.True(button.Enabled);

            button.PerformClick(null);
            Assert.Equal(1, printed);

            canPrint = false;
            DYMOCommandManager.Instance.InvalidateRequerySuggested();
            Assert.False(button.Enabled);
        }
    }
}
