/*
 * Prepares an installed Firefox to trust a local root certificate, and undoes that. Setup writes
 * the enterprise-roots pref into each profile's user.js. For versions below 62, read from the app
 * bundle's Info.plist, it also writes an autoconfig script and a prefs file into the bundle that
 * import the certificate when Firefox starts. Cleanup runs the certutil shipped in this app's
 * Resources/Firefox folder against each profile to delete two certificate nicknames, deletes the
 * autoconfig files and strips the pref line again. GetProfiles supplies the profile directories
 * that the certutil and user.js paths are built from.
 */
using Foundation;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

namespace DYMO.WebApi.Mac.Host
{
    class Firefox
    {
        /// <summary>
        /// The exact pref line added to and removed from user.js. It contains no spaces, because
        /// the matching code compares it with file lines after stripping spaces and tabs.
        /// </summary>
        const string EnterpriseRootsPref = "user_pref(\"security.enterprise_roots.enabled\",true/*REQUIRED_BY_DLS*/);";
        const string FirefoxPath = "/Applications/Firefox.app";

        /// <summary>
        /// Returns the full path of each directory under the Firefox Profiles folder, whether or
        /// not Firefox still uses it. The list is empty when that folder does not exist.
        /// </summary>
        internal static IEnumerable<string> GetProfiles()
        {
            List<string> profiles = new List<string>();
            // ~/Library/Application Support/Firefox/Profiles, under the home folder.
            string profilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "Application Support", "Firefox", "Profiles");
            if (!Directory.Exists(profilesPath))
            {
                return profiles;
            }

            foreach (var profile in Directory.GetDirectories(profilesPath))
            {
                profiles.Add(profile);
            }
            return profiles;
        }

        /// <summary>
        /// Exports the certificate as DER to a temporary file, then runs the bundled certutil once
        /// per profile to import it under its simple name with trust flags TCu,,. A failed launch
        /// for one profile is logged and the loop moves on; certutil's exit code is not read. The
        /// finally block deletes the temp file even when export or writing throws.
        /// </summary>
        internal static void AddCerficate(X509Certificate2 rootCert)
        {
            string certutilPath = Path.Combine(Path.Combine(NSBundle.MainBundle.ResourcePath, "Firefox"), "certutil");
            string tempCertFile = Path.Combine(Path.GetTempPath(), "dymolocal");
            string args = "";
            try
            {
                //write Root cert to temp file
                string rootCertName = rootCert.GetNameInfo(X509NameType.SimpleName, false);
                File.WriteAllBytes(tempCertFile, rootCert.Export(X509ContentType.Cert));
                //foreach profile add the certificate //-A adds the certificate to the database, -n is nice name, -t is trust flags  -i is input file, -d is profile
                foreach (var profile in GetProfiles())
                {
                    args = String.Format("-A -n \"{0}\" -t \"TCu,,\" -i \"{1}\" -d \"{2}\"", rootCertName, tempCertFile, profile);
                    try
                    {
                        var proc = new Process();
                        proc.StartInfo.FileName = certutilPath;
                        proc.StartInfo.Arguments = args;
                        Console.WriteLine(string.Format("Add Firefox certificate ({0} {1})", certutilPath, args));
                        Trace.TraceInformation("Add Firefox certificate ({0} {1})", certutilPath, args);
                        proc.Start();
                        proc.WaitForExit();
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("Failed to add Firefox certificate: " + ex.Message);
                    }
                }
            }
            finally
            {
                try
                {
                    if (File.Exists(tempCertFile))
                    {
                        File.Delete(tempCertFile);
                    }
                }
                catch (Exception)
                {
                    //ignore exception
                }
            }
        }

        /// <summary>
        /// Install path for Firefox before 62. It writes dymo.cfg into the bundle's Resources
        /// folder: an autoconfig script that adds the Base64 DER certificate to the cert database
        /// with trust TCu,, under its simple name and alerts on error. It also writes a
        /// default-prefs file that names that script, with obscure_value 0 so the script is read as
        /// plain text. Returns at once when /Applications/Firefox.app is absent; a write failure,
        /// such as no permission on the bundle, is only logged.
        /// </summary>
        internal static void AddCerficate2(X509Certificate2 rootCert)
        {
            if (!Directory.Exists(FirefoxPath))
            {
                return;
            }

            try
            {
                string rootCertName = rootCert.GetNameInfo(X509NameType.SimpleName, false);
                // Base64FormattingOptions.None keeps the text on one line so it fits inside the
                // single JavaScript string literal below.
                string rootCertInBase64 = Convert.ToBase64String(rootCert.Export(X509ContentType.Cert), Base64FormattingOptions.None);
                string cfgPath = Path.Combine(FirefoxPath, "Contents/Resources/dymo.cfg");
                string prefsPath = Path.Combine(FirefoxPath, "Contents/Resources/defaults/pref/dymo-prefs.js");

                string cfg = "// Config for DYMO Web Service\n" +
                "var promptService = Components.classes[\"@mozilla.org/embedcomp/prompt-service;1\"].getService(Components.interfaces.nsIPromptService);\n" +
                "try {\n" +
                "    var certdb = Components.classes[\"@mozilla.org/security/x509certdb;1\"].getService(Components.interfaces.nsIX509CertDB);\n" +
                "    var cert = \"" + rootCertInBase64 + "\";\n" +
                "    certdb.addCertFromBase64(cert, \"TCu,,\", \"" + rootCertName + "\");\n" +
                "}\n" +
                "catch (e) {\n" +
                "    promptService.alert(null, \"DYMO Web Service\", e.message);\n" +
                "}";

                File.WriteAllText(cfgPath, cfg);

                string pref = "// Prefs for DYMO Web Service\n" +
                 "pref(\"general.config.filename\", \"dymo.cfg\");\n" +
                 "pref(\"general.config.obscure_value\", 0);";

                File.WriteAllText(prefsPath, pref);

            }
            catch (Exception ex)
            {
                Trace.TraceError("Failed to add Firefox certificate: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the nickname from every profile database with the bundled certutil, logging each
        /// failure. When Firefox is installed, it then deletes both autoconfig files. File.Delete
        /// ignores a missing file, but other errors from these two calls are not caught here and
        /// reach the caller.
        /// </summary>
        internal static void RemoveCerficate(string certName)
        {
            string certutilPath = Path.Combine(Path.Combine(NSBundle.MainBundle.ResourcePath, "Firefox"), "certutil");
            //remove certificate from all profiles. -D deletes the certificate with the nickname in -n for the profile specified in -d
            foreach (var profile in GetProfiles())
            {
                string args = String.Format("-D -n \"{0}\" -t \"TCu,,\" -d \"{1}\"", certName, profile);
                try
                {
                    var proc = new Process();
                    proc.StartInfo.FileName = certutilPath;
                    proc.StartInfo.Arguments = args;
                    Console.WriteLine(string.Format("Delete Firefox certificate ({0} {1})", certutilPath, args));
                    Trace.TraceInformation("Delete Firefox certificate ({0} {1})", certutilPath, args);
                    proc.Start();
                    proc.WaitForExit();
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Failed to delete Firefox certificate: " + ex.Message);
                }
            }

            if (!Directory.Exists(FirefoxPath))
            {
                return;
            }

            string cfgPath = Path.Combine(FirefoxPath, "Contents/Resources/dymo.cfg");
            string prefsPath = Path.Combine(FirefoxPath, "Contents/Resources/defaults/pref/dymo-prefs.js");
            File.Delete(cfgPath);
            File.Delete(prefsPath);
        }

        /// <summary>
        /// Adds the pref to user.js in each profile, creating the file where it is missing.
        /// AddSettingLine's result is ignored, so a failing profile is skipped silently.
        /// </summary>
        internal static void EnableEnterpriseRoots()
        {
            var enterpriseRootPrefs = GetProfiles().Select(p => Path.Combine(p, "user.js"));
            foreach (var pref in enterpriseRootPrefs)
            {
                AddSettingLine(pref, EnterpriseRootsPref);
            }
        }

        /// <summary>
        /// Removes the pref from each profile's user.js; a profile without that file is left as it
        /// is.
        /// </summary>
        internal static void DisableEnterpriseRoots()
        {
            var enterpriseRootPrefs = GetProfiles().Select(p => Path.Combine(p, "user.js"));
            foreach (var pref in enterpriseRootPrefs)
            {
                RemoveSettingLine(pref, EnterpriseRootsPref);
            }
        }

        /// <summary>
        /// Returns true when the setting is already present or was appended, and false on any I/O
        /// error. A line matches when, after trimming and removing every space and tab, it equals
        /// the setting ignoring case, so a hand-spaced copy of the pref counts as present and is
        /// not added twice.
        /// </summary>
        private static bool AddSettingLine(string fileName, string setting)
        {
            bool retVal;
            try
            {
                IEnumerable<string> lines;
                if (File.Exists(fileName))
                {
                    string[] prefs = File.ReadAllLines(fileName);
                    int linesCnt = prefs.Length;
                    for (int i = 0; i < linesCnt; ++i)
                    {
                        var line = prefs[i];
                        if ((line.Length >= setting.Length) && (string.Compare(setting, line.Trim().Replace(" ", "").Replace("\t", ""), true) == 0))
                        {
                            return true;
                        }
                    }

                    // delete empty lines
                    for (int i = linesCnt - 1; (i >= 0) && (string.IsNullOrWhiteSpace(prefs[i])); --i, --linesCnt);

                    // linesCnt now excludes trailing blank lines, e.g. 5 lines whose last two are
                    // blank give 3, so the setting is written straight after the last non-blank
                    // line.
                    lines = prefs.Take(linesCnt).Concat(new string[] { setting });
                }
                else
                {
                    lines = new string[] { setting };
                }
                File.WriteAllLines(fileName, lines);
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Blanks every matching line, then trims trailing blank lines and rewrites the file. A
        /// match in the middle of the file therefore leaves an empty line behind. Returns false
        /// when the file is missing, nothing matched or I/O fails.
        /// </summary>
        private static bool RemoveSettingLine(string fileName, string setting)
        {
            bool retVal;
            try
            {
                if (!File.Exists(fileName))
                {
                    return false;
                }

                string[] prefs = File.ReadAllLines(fileName);
                int linesCnt = prefs.Length;
                bool found = false;
                for (int i = 0; i < linesCnt; ++i)
                {
                    var line = prefs[i];
                    if ((line.Length >= setting.Length) && (string.Compare(setting, line.Trim().Replace(" ", "").Replace("\t", ""), true) == 0))
                    {
                        found = true;
                        prefs[i] = string.Empty;
                    }
                }

                if (!found)
                {
                    return false;
                }

                // delete empty lines
                for (int i = linesCnt - 1; (i >= 0) && (string.IsNullOrWhiteSpace(prefs[i])); --i, --linesCnt) ;

                // If the pref was the file's only content, linesCnt reaches 0 and the file is
                // rewritten empty, not deleted.
                File.WriteAllLines(fileName, prefs.Take(linesCnt));
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// The enterprise-roots pref is written whatever the version. Versions below 62 then get
        /// the autoconfig install, and 62 only gets a notice. When Firefox is absent or its version
        /// can't be read, GetVersion yields 0.0, which counts as below 62, but AddCerficate2 then
        /// returns without writing because the bundle is missing.
        /// </summary>
        internal static void Setup(X509Certificate2 rootCert)
        {
            EnableEnterpriseRoots();
            int version = GetVersion().Major;
            if (version < 62)
            {
                AddCerficate2(rootCert);
            }
            if (version == 62)
            {
                Console.WriteLine("Firefox v62.x is not supported");
                Trace.TraceInformation("Firefox v62.x is not supported");
            }
        }

        /// <summary>
        /// Deletes both nicknames the certificate may be stored under, then removes the pref line
        /// from every profile.
        /// </summary>
        internal static void Cleanup()
        {
            RemoveCerficate("DYMO Root CA (for localhost)");
            RemoveCerficate("DYMO Root CA (for localhost) - DYMO");
            DisableEnterpriseRoots();
        }

        /// <summary>
        /// Reads CFBundleShortVersionString from the bundle's Info.plist, e.g. "61.0.2" parses to
        /// Major 61. A missing bundle, a missing key or text that Version.Parse rejects gives
        /// Version 0.0.
        /// </summary>
        private static Version GetVersion()
        {
            if (!Directory.Exists(FirefoxPath))
                return new Version();
            try
            {
                var firefoxInfo = new NSMutableDictionary(Path.Combine(FirefoxPath, "Contents/Info.plist"));
                var version = firefoxInfo["CFBundleShortVersionString"].ToString();
                return Version.Parse(version);
            }
            catch (Exception)
            {
                return new Version();
            }
        }
    }
}
