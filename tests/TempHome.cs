using System;
using System.IO;

namespace DYMO.Tests
{
    /// <summary>Points HOME at a new empty folder for one test, and puts it back afterwards.</summary>
    public sealed class TempHome : IDisposable
    {
        private readonly string _previous = Environment.GetEnvironmentVariable("HOME");

        public TempHome()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dymo-home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable("HOME", Path);
        }

        public string Path { get; }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _previous);
            Directory.Delete(Path, true);
        }
    }
}
