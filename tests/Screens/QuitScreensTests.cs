using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("DYMO.Screens.Tests.QuitLast", "DYMO.Screens.Tests")]

namespace DYMO.Screens.Tests
{
    /// <summary>The quit tests run after all others, which keep xunit's order: a quit ends the designer that they share.</summary>
    public class QuitLast : ITestCollectionOrderer
    {
        private readonly ITestCollectionOrderer _order = new Xunit.Sdk.DefaultTestCollectionOrderer();

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections) =>
            _order.OrderTestCollections(testCollections).OrderBy(c => c.DisplayName.EndsWith(nameof(QuitScreensTests)));
    }

    public class QuitScreensTests
    {
        [Fact]
        public void QuitOnAChangedLabelSavesItWhenAskedAndThenQuits()
        {
            var app = DesignerApp.Instance;
            var main = app.Main.ViewModel;
            void Change() => DesignerApp.OnMain(() =>
            {
                var actions = main.LabelDesignVM.ActionBarViewModel;
                actions.SelectedLabelObject = actions.LabelObjects.First();
            });
            void QuitAndSave()
            {
                DesignerApp.ChooseMenuItem("_quitDYMOMenuItem");
                DesignerApp.Click(DesignerApp.Dialog<YesNoCancelMessageBoxViewController>(), "_okButton");
            }

            // A label with no file: Save opens the save panel first, and a cancelled panel leaves the designer with the label changed.
            DesignerApp.Click(app.ShowPage<NewLabelViewController>(main.NewCommand), "_createButton");
            DesignerApp.Page<LabelDesignViewController>(app.Main, "MainViewSwap");
            Change();
            Console.SetIn(new StringReader("\n"));
            QuitAndSave();
            Assert.Equal(-1, Console.In.Peek());
            Assert.False(app.Ended);
            Assert.True(main.IsDirty);

            // Saved to a file and changed again: Save writes the file and the designer quits.
            var path = Path.Combine(app.Home, "Quit label");
            Console.SetIn(new StringReader(path));
            DesignerApp.ChooseMenuItem("_saveMenuItem");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(path + ".dymo"), 10000));
            var saved = File.ReadAllText(path + ".dymo");
            Change();
            QuitAndSave();
            Assert.True(SpinWait.SpinUntil(() => app.Ended, 10000));
            Assert.NotEqual(saved, File.ReadAllText(path + ".dymo"));
        }
    }
}
