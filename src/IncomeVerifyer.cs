/*
 * Checks with the analyzer web service whether this machine's license allows use. DownloadLicense
 * fills an IncomeLicense with the program version, settings version, MAC address, OS description
 * and host name, posts it, and returns the server's reply. CheckLicense builds on that: it asks
 * for the user's full name when the server has none, shows any server message, and posts the
 * changed record back through SaveLicense. Failures go into the static lastError, which
 * DownloadLicense and CheckLicense clear when they start, and callers read it through
 * GetLastError.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using Modules;
using System.Net;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;

namespace IncomeAnalyzer
{
    public class IncomeVerifyer
    {
        /// <summary>
        /// One static value shared by every call, so it holds only the result of the most recent
        /// operation.
        /// </summary>
        static string lastError = "";

        public static string GetLastError()
        {
            return lastError;
        }

        /// <summary>
        /// Builds a description such as "Windows 7 Service Pack 1 64-bit" from
        /// Environment.OSVersion; an NT version 6.1 maps to "7". Platforms other than the two
        /// handled below return an empty string with no suffix.
        /// </summary>
        public static string GetOSVersion()
        {
            var os = Environment.OSVersion;
            var v = os.Version;
            string osy = "";

            if (os.Platform == PlatformID.Win32Windows)
            {
                switch (v.Minor)
                {
                    case 0: osy = "95"; break;
                    case 10:
                        if (v.Revision.ToString() == "2222A")
                            osy = "98SE";
                        else
                            osy = "98";
                        break;
                    case 90: osy = "Me"; break;
                    default: break;
                }
            }
            else if (os.Platform == PlatformID.Win32NT)
            {
                switch (v.Major)
                {
                    case 3: osy = "NT 3.51"; break;
                    case 4: osy = "NT 4.0"; break;
                    case 5:
                        if (0 == v.Minor)
                            osy = "2000";
                        else
                            osy = "XP";
                        break;
                    // Major version 6 with minor 2 or higher maps to "8 or Later", and any major
                    // version not listed falls to the default case.
                    case 6:
                        if (0 == v.Minor)
                            osy = "Vista";
                        else if (1 == v.Minor)
                            osy = "7";
                        else
                            osy = "8 or Later";
                        break;
                    default:
                        osy = "8 or Unknown";
                        break;
                }                
            }
            if ("" != osy)
            {
                osy = "Windows " + osy;
                if ("" != os.ServicePack) osy += " " + os.ServicePack;
                // The bitness comes from the operating system, not from the current process.
                osy += " " + (Environment.Is64BitOperatingSystem ? "64" : "32").ToString() + "-bit";
            }
            return osy;
        }

        public static IncomeLicense DownloadLicense()
        {
            lastError = "";

            IncomeLicense result = new IncomeLicense();
            // Admin mode adds " Admin" to the reported version.
            result.Version = IncomeConstants.ProgramVersion + (IncomeConstants.AdminMode ? " Admin" : "");
            result.SettingsVersion = IncomeConstants.SettingsVersion;
            result.Mac = GetMacAddress();
            result.OsVersion = GetOSVersion();
            result.Fqdn = GetFQDN();

            var dict = result.ToDictionaryWithoutId();

            string address = IncomeConstants.AnalyzerWebAddress + IncomeConstants.LicenseAddress;

            // When PostWebResponse fails it returns null. In that case the locally built license
            // is returned with Allowed still 0, and CheckLicense treats that as a lost connection.
            object tmp = IncomeWebConnector.PostWebResponse(address, dict, typeof(IncomeLicense));

            if (tmp != null)
            {
                IncomeLicense license = tmp as IncomeLicense;
                result = license;
            }
            else
            {
                lastError = IncomeWebConnector.GetLastError();
            }
            return result;
        }

        public static bool CheckLicense()
        {
            lastError = "";
            bool result = false;
            try
            {
                IncomeLicense license = DownloadLicense();
                // Allowed is 0 both when the server refuses and when the download failed, and both
                // cases get the same fixed message.
                if (license.Allowed == 0)
                {
                    lastError = "Nem létesíthető kapcsolat a szerverrel vagy megszakadt!";
                    result = false;
                }
                else
                {
                    bool changed = false;

                    // Új ügyfél vagyunk?
                    if (null == license.Name || "" == license.Name)
                    {
                        string inputText = "";
                        DialogResult dlgResult = DialogResult.Cancel;
                        // The prompt repeats until the user confirms with OK a text of at least
                        // four characters that contains a space. "Ann Lee" is accepted, "Ann" is
                        // not, and Cancel just reopens the box.
                        do
                        {
                            dlgResult = TextInputBox.Show("Azonosítás", 
                                "Az Ön teljes neve:", ref inputText);
                        }
                        while (inputText.Length < 4 || dlgResult != DialogResult.OK
                        || -1 == inputText.IndexOf(' '));
                        license.Name = inputText;

                        changed = true;
                    }

                    // Megnézzük mi a szervertől érkezett?
                    if (null != license.Message && "" != license.Message)
                    {
                        // A type 0 message is shown only while MessageShown is 0, and messages of
                        // any other type are shown every time. In both cases MessageShown becomes
                        // 1 and the record is posted back.
                        if ((license.MessageType == 0 && license.MessageShown == 0) || (license.MessageType != 0) )
                        {
                            IncomeMessage incomeMessage = new IncomeMessage(license.Message);
                            incomeMessage.ShowDialog();
                            license.MessageShown = 1;
                            changed = true;
                        }
                    }

                    // The result of SaveLicense is not checked, so CheckLicense returns true even
                    // when the save fails.
                    if (changed)
                    {
                        // Mentés a szerverre
                        SaveLicense(license);
                    }

                    result = true;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception, including one raised while a dialog is open, is stored as full
                // text, and false is returned.
                lastError = ex.ToString();
            }
            return result;
        }

        private static string GetFQDN()
        {
            // If the host name already contains the domain name, it is used as it is; otherwise
            // the domain is appended. An empty domain name is contained in every host name, so a
            // machine outside a domain reports only its host name.
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string hostName = Dns.GetHostName();
            string fqdn = "";
            if (!hostName.Contains(domainName))
            {
                fqdn = hostName + "." + domainName;
            }
            else
            {
                fqdn = hostName;
            }
            return fqdn;
        }

        /// <summary>
        /// Reports only the first interface that is up, followed by a space. The result is empty
        /// when no interface is up.
        /// </summary>
        private static string GetMacAddress()
        {
            string macAddress = "";
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    macAddress += nic.GetPhysicalAddress().ToString() + " ";
                    break;
                }
            }
            return macAddress;
        }

        /// <summary>
        /// Posts the whole record without Id to the save address. Returns true when the server
        /// replies with a license and false otherwise.
        /// </summary>
        private static bool SaveLicense(IncomeLicense incomeLicense)
        {
            bool result = false;
            var dict = incomeLicense.ToDictionaryWithoutId();
            string address = IncomeConstants.AnalyzerWebAddress + IncomeConstants.SaveLicenseAddress;
            object tmp = IncomeWebConnector.PostWebResponse(address, dict, typeof(IncomeLicense));
            if (tmp != null)
            {
                IncomeLicense license = tmp as IncomeLicense;
                incomeLicense = license;
                result = true;
            }
            return result;
        }
    }
}
