using System;
using System.Diagnostics;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.Application.AllPlatforms.Helpers
{
    [DYMOExport(typeof(IProcessHelper))]
    public class ProcessHelper : IProcessHelper
    {
        /// <summary>
        /// A failure to start is logged, not thrown, as the callers are menu and button handlers.
        /// </summary>
        public void StartProcess(string path, bool isExecutable = false)
        {
            try
            {
                Process.Start(isExecutable && OperatingSystem.IsWindows() ? new ProcessStartInfo(path) : OpenerStartInfo(path))?.Dispose();
            }
            catch (Exception e) when (e is System.ComponentModel.Win32Exception || e is InvalidOperationException)
            {
                DYMOLog.Error(e);
            }
        }

        /// <summary>
        /// Windows opens the path through the shell; macOS and Linux through their opener command.
        /// </summary>
        private static ProcessStartInfo OpenerStartInfo(string path)
        {
            if (OperatingSystem.IsWindows())
                return new ProcessStartInfo(path) { UseShellExecute = true };

            var startInfo = new ProcessStartInfo(OperatingSystem.IsMacOS() ? "open" : "xdg-open");
            startInfo.ArgumentList.Add(path);
            return startInfo;
        }
    }
}
