/*
 * Passes an analytics consent flag and a persisted per-install user ID to the printer SDK, on
 * Windows only. The flag comes from a current-user registry value. The ID is read from a text file
 * in the working directory, or created as a new GUID and written there when the file is missing or
 * empty. Both values reach the printer only when the instance is a DymoPrinter, and any failure is
 * logged rather than thrown.
 */
using DymoSDK.Interfaces;
using DymoSDK.Implementations;
using System.Security.Cryptography;
using DymoSDK.Enums;

namespace DYMO.WebApi.Server.Extensions
{
    public static class CommonExtensions
    {
        private const string userRoot = "HKEY_CURRENT_USER";
        private const string subkey = "Software\\DYMO\\DYMOConnect";
        private const string keyName = userRoot + "\\" + subkey;
        
        public static bool IsWindows() => System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows);

        public static bool IsMacOS() => System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX);

        /// <summary>
        /// If the registry key itself is absent, GetValue returns null and nothing happens. If only
        /// the value is absent, the "False" default is used, and the ID file is still read or
        /// created.
        /// </summary>
        public static void SetAnalyticsData(this IDymoPrinter instance, AppTypeSDK appType)
        {
            string userID = string.Empty;
            string idFile = "WebServiceUserID.txt";
            bool dataCollectionAgreement = false;

            if (IsWindows())
            {
                try
                {
                    string valueDCA = (string)Microsoft.Win32.Registry.GetValue(keyName, "DataCollectionAgreement", "False");
                    if (!string.IsNullOrEmpty(valueDCA))
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any case and throws
                        // FormatException on other text. A non-string registry value fails the
                        // cast above instead. Both errors end in the catch below.
                        dataCollectionAgreement = Convert.ToBoolean(valueDCA);

                        if (File.Exists(idFile))
                        {
                            userID = File.ReadAllText(idFile);

                            if (string.IsNullOrEmpty(userID))
                            {
                                userID = Guid.NewGuid().ToString();
                                File.WriteAllText(idFile, userID);
                            }
                        }
                        else
                        {
                            userID = Guid.NewGuid().ToString();
                            File.WriteAllText(idFile, userID);
                        }

                        DymoPrinter? printer = instance as DymoPrinter;

                        if (printer != null)
                        {
                            printer.SetAppSDKName(appType);
                            printer.SetDataAnalytics(dataCollectionAgreement, userID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogException("SetAnalytics", ex);
                }
            }
        }
    }
}
