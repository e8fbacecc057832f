using Xunit;

namespace DYMO.Screens.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void TheDesignerStartsOnTheDesignPage()
        {
            var app = DesignerApp.Instance;
            Assert.Same(app.Main.ViewModel.LabelDesignVM, app.Main.ViewModel.ActiveViewModel);
        }
    }
}
