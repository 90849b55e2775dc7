/*
 * Keeps user settings for the whole process in static fields and saves them to, or loads them
 * from, a small XML file. SaveSettings writes the current time as plain text and stores the last
 * internet check time only in encrypted form. It passes that written time string as the second
 * argument to IncomeEncryptor.Encrypt, and ReadSettings hands the same string to Decrypt, so the
 * two elements must stay together in the file. The overloads without arguments use
 * IncomeConstants.SettingsFileName. Failures show a message box and return false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace IncomeAnalyzer
{
    public static class IncomeSettings
    {
        /// <summary>
        /// Starts from the default source in IncomeConstants and is neither saved nor read by this
        /// class.
        /// </summary>
        static DbSourceType dbSource = IncomeConstants.DefaultDbSource;

        public static DbSourceType DbSource
        {
            get { return IncomeSettings.dbSource; }
            set { IncomeSettings.dbSource = value; }
        }

        static string fileName = "";

        public static string FileName
        {
            get { return IncomeSettings.fileName; }
            set { IncomeSettings.fileName = value; }
        }

        /// <summary>
        /// A database counts as loaded as soon as FileName is non-empty; the file itself is not
        /// checked.
        /// </summary>
        public static bool DatabaseLoaded()
        {
            return ("" != fileName);
        }

        static bool showEmptyCategories = false;

        public static bool ShowEmptyCategories
        {
            get { return IncomeSettings.showEmptyCategories; }
            set { IncomeSettings.showEmptyCategories = value; }
        }

        /// <summary>
        /// MinValue stands for "not yet checked". It is kept whenever the stored value can't be
        /// decrypted or parsed.
        /// </summary>
        static DateTime lastInternetCheckTime = DateTime.MinValue;

        public static DateTime LastInternetCheckTime
        {
            get { return IncomeSettings.lastInternetCheckTime; }
            set { IncomeSettings.lastInternetCheckTime = value; }
        }

        public static bool SaveSettings()
        {
            return SaveSettings(IncomeConstants.SettingsFileName);
        }

        public static bool SaveSettings(string destFileName)
        {
            try
            {
                // XmlWriter.Create replaces any existing file. The using block flushes and closes
                // the file before true is returned.
                using (XmlWriter xmlWriter = XmlWriter.Create(destFileName))
                {
                    // The same timestamp string is written as LastUsedDateTime and used as the
                    // Encrypt key, so ReadSettings can pass it back to Decrypt.
                    string dtnow = DateTime.Now.ToString(IncomeConstants.HungarianTimeFormat);
                    string plain = lastInternetCheckTime.ToString(IncomeConstants.HungarianTimeFormat);

                    string encrypted = IncomeEncryptor.Encrypt(plain, dtnow);

                    xmlWriter.WriteStartDocument();

                    xmlWriter.WriteStartElement("Settings");
                    xmlWriter.WriteAttributeString("Version", IncomeConstants.SettingsVersion);
                    xmlWriter.WriteElementString("LastUsedDateTime", dtnow);
                    xmlWriter.WriteElementString("LastUsedFileName", FileName);
                    xmlWriter.WriteElementString("ShowEmptyCategories", ShowEmptyCategories.ToString());
                    xmlWriter.WriteElementString("EncryptedData", encrypted);

                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndDocument();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Internal Error: IncomeSettings::SaveSettings() Exception occured! " + ex.ToString());
                return false;
            }
            
            return true;
        }

        public static bool ReadSettings()
        {
            return ReadSettings(IncomeConstants.SettingsFileName );
        }

        public static bool ReadSettings(string sourceFileName)
        {
            // A missing file is not an error: nothing changes and false is returned without a
            // message box.
            if ("" == sourceFileName || !File.Exists(sourceFileName))
            {
                return false;
            }

            try
            {
                string encrypted = "";
                string plain = "";

                using (XmlReader xmlReader = XmlReader.Create(sourceFileName))
                    {
                        // Elements are matched by name wherever they appear, so a repeated element
                        // overwrites the value read from the earlier one.
                        while (xmlReader.Read())
                        {
                            if (xmlReader.IsStartElement())
                            {
                                switch (xmlReader.Name)
                                {
                                    case "Settings": break;
                                    case "LastUsedFileName":
                                        // Read moves to the element's text. A self-closing element
                                        // has none and clears FileName.
                                        if (xmlReader.IsEmptyElement)
                                        {
                                            FileName = "";
                                        }
                                        else if (xmlReader.Read())
                                        {
                                            FileName = xmlReader.Value.Trim();
                                        }
                                        break;
                                    case "LastUsedDateTime":
                                        // This text is the key for Decrypt below, just as
                                        // SaveSettings used it.
                                        if (xmlReader.Read())
                                        {
                                            plain = xmlReader.Value.Trim();
                                        }
                                        break;
                                    case "EncryptedData":
                                        if (xmlReader.Read())
                                        {
                                            encrypted = xmlReader.Value.Trim();
                                        }
                                        break;
                                    case "ShowEmptyCategories":
                                        if (xmlReader.Read())
                                        {
                                            // bool.Parse accepts the "True" and "False" that
                                            // SaveSettings writes. Any other text throws into the
                                            // outer catch, and ReadSettings returns false.
                                            ShowEmptyCategories = bool.Parse(xmlReader.Value);
                                        }
                                        break;
                                    default: break;
                                }
                            }
                        }
                    
                
                    // ------------------------------------------------------------
                    string result = IncomeEncryptor.Decrypt(encrypted, plain);
                    // A decrypted result that is not a valid Hungarian date leaves
                    // LastInternetCheckTime unchanged instead of failing the whole read.
                    try
                    {
                        LastInternetCheckTime = DateTime.Parse(result, IncomeConstants.HungarianCultureInfo);
                    }
                    catch (Exception)
                    {
                        // nothing in the decrypted message - or only garbage
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Internal Error: IncomeSettings::ReadSettings() Exception occured! " + ex.ToString());
                return false;
            }

            return true;
        }
    }
}
