using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI.Helpers;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// The platform's shared settings (kept by the Mac program in its shared defaults), in memory.
    /// </summary>

    public class MemorySharedSettings : ISharedSettingHelper
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public string GetSharedString(string name, string defaultValue) => Values.TryGetValue(name, out string value) ? value : defaultValue;

        public void SetSharedString(string name, string value) => Values[name] = value;
    }

    /// <summary>
    /// The platform's offered languages (the Mac program lists its translations).
    /// </summary>

    public class TestLanguages : ILanguageHelper
    {
        public List<CultureInfo> GetLanguages() => new[] { "en", "de", "fr" }.Select(CultureInfo.GetCultureInfo).ToList();

        public string GetDefaultLanguage() => "en";
    }

    /// <summary>
    /// The platform's print queues (the Mac program makes them with its queue tool), recorded.
    /// </summary>

    public class RecordedPrintQueues : INetworkPrinterHelper
    {
        public static List<(DiscoveredNetworkPrinter Printer, string Name)> Added { get; } = new List<(DiscoveredNetworkPrinter, string)>();

        public IEnumerable<string> GetInstalledPrinterNames() => new[] { "LW 550" };

        public Task<bool> AddPrinterFromHost(DiscoveredNetworkPrinter printer, string optionalName = null)
        {
            Added.Add((printer, optionalName));
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// The platform's wait cursor, not shown.
    /// </summary>

    public class NoWaitCursor : IWaitCursor
    {
        public void ShowWaitCursor() { }

        public void HiedeWaitCursor() { }
    }

    public static class Wait
    {
        public static void Until(Func<bool> done, int milliseconds = 8000)
        {
            for (int i = 0; i < milliseconds / 20 && !done(); i++)
                Thread.Sleep(20);
            Assert.True(done());
        }
    }
}
