/*
 * Handles the certificate work in the macOS keychain. AddCerficate and AddCertificateFromFile only
 * export certificates to fixed paths under /tmp. The two removal methods delete a certificate from
 * the System keychain by running security delete-certificate through osascript with an
 * administrator prompt. A non-null name or serial must match a character pattern before it is put
 * into the quoted shell command.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace DYMO.WebApi.Mac.Host
{
    internal class Keychain
    {
        /// <summary>
        /// Letters, digits, space, underscore, dot, parentheses and hyphen, so no quote character
        /// can get into the command; e.g. "DYMO Root CA (for localhost)" passes.
        /// </summary>
        static readonly Regex SafeCertName = new Regex(@"^[A-Za-z0-9 _\.\(\)\-]*$");
        /// <summary>
        /// Hex digits only; the * also lets an empty string pass.
        /// </summary>
        static readonly Regex SafeSerialNumber = new Regex(@"^[0-9A-Fa-f]*$");

        /// <summary>
        /// Writes the DER export to /tmp/dymolocal.cer and does not call security itself; errors
        /// are only logged.
        /// </summary>
        internal static void AddCerficate(X509Certificate2 rootCert)
        {
            //write rootCert to file
            string tempCertFile = Path.Combine(Path.GetFullPath("/tmp"), "dymolocal.cer");
            try
            {
                File.WriteAllBytes(tempCertFile, rootCert.Export(X509ContentType.Cert));
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }

        }

        internal static void AddCertificateFromFile(X509Certificate2 exchangeCert)
        {
            try
            {
                // The file holds the private key: it is made anew, readable by its owner alone (the
                // install script reads it with administrator rights).
                string pfxFile = Path.Combine(Path.GetFullPath("/tmp"), "DYMOService.pfx");
                // Deleting first lets CreateNew succeed. UnixCreateMode applies only when a file
                // is created, so the owner-only mode always takes effect.
                File.Delete(pfxFile);
                using (var stream = new FileStream(pfxFile, new FileStreamOptions { Mode = FileMode.CreateNew, Access = FileAccess.Write, UnixCreateMode = UnixFileMode.UserRead | UnixFileMode.UserWrite }))
                    stream.Write(exchangeCert.Export(X509ContentType.Pfx, "LabelWriter"));
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        internal static void RemoveCerficate(string certName)
        {
            if (certName != null && !SafeCertName.IsMatch(certName))
            {
                Trace.TraceError("Invalid certificate name");
                return;
            }

            const string processName = "/usr/bin/osascript";
            // security delete-certificate -c picks a certificate in the System keychain by name.
            // The "with administrator privileges" clause makes macOS ask for an admin password.
            string strOSaScriptArgs = "-e 'do shell script \"security delete-certificate -c '" + certName + "' /Library/Keychains/System.keychain\" with administrator privileges'";

            ProcessStartInfo info = new ProcessStartInfo
            {
                FileName = processName,
                Arguments = strOSaScriptArgs,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };

            Trace.TraceInformation("Delete certificate from keychain ({0} {1})", processName, strOSaScriptArgs);
            Process p = Process.Start(info);

            // Standard output is read to the end into the trace before WaitForExit, so the child
            // cannot stall on a full pipe.
            while (!p.StandardOutput.EndOfStream)
            {
                string line = p.StandardOutput.ReadLine();
                Trace.TraceInformation("Command result: " + line);
            }
            p.WaitForExit();
        }

        /// <summary>
        /// Same flow as RemoveCerficate, but selects the certificate with security's -Z option,
        /// which matches a certificate's SHA-1 hash, using the hex text passed in.
        /// </summary>
        internal static void RemoveCerficateBySerial(string serialNumber)
        {
            if (serialNumber != null && !SafeSerialNumber.IsMatch(serialNumber))
            {
                Trace.TraceError("Invalid certificate serial number");
                return;
            }

            const string processName = "/usr/bin/osascript";
            string strOSaScriptArgs = "-e 'do shell script \"security delete-certificate -Z " + serialNumber + " /Library/Keychains/System.keychain\" with administrator privileges'";

            ProcessStartInfo info = new ProcessStartInfo
            {
                FileName = processName,
                Arguments = strOSaScriptArgs,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };

            Trace.TraceInformation("Delete certificate from keychain ({0} {1})", processName, strOSaScriptArgs);
            Process p = Process.Start(info);

            while (!p.StandardOutput.EndOfStream)
            {
                string line = p.StandardOutput.ReadLine();
                Trace.TraceInformation("Command result: " + line);
            }
            p.WaitForExit();
        }
    }
}
