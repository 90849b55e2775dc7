/*
 * Carries the license record exchanged with the analyzer web service. The client fills the machine
 * fields and posts them as a form built by ToDictionaryWithoutId, and the JSON reply is read back
 * into this same type through its DataContract names. Each dictionary key is the same as the
 * DataMember name of its property, so the request and the reply use one set of names. The message
 * fields carry text from the server for the client to show, and CheckLicense treats an Allowed
 * value of 0 as failure.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IncomeAnalyzer
{
    [DataContract]
    public class IncomeLicense : IDatabaseItem
    {
        /// <summary>
        /// Sent to the server only through ToDictionaryWithId; ToDictionaryWithoutId leaves it out.
        /// </summary>
        [DataMember(Name = "analyzer_id")]
        public long Id { get; set; }
        [DataMember(Name = "analyzer_ip")]
        public string Ip { get; set; }
        [DataMember(Name = "analyzer_fqdn")]
        public string Fqdn { get; set; }
        [DataMember(Name = "analyzer_mac")]
        public string Mac { get; set; }
        [DataMember(Name = "analyzer_version")]
        public string Version { get; set; }
        [DataMember(Name = "analyzer_settingsversion")]
        public string SettingsVersion { get; set; }
        [DataMember(Name = "analyzer_osversion")]
        public string OsVersion { get; set; }
        [DataMember(Name = "analyzer_firsttime")]
        public string FirstTime { get; set; }
        [DataMember(Name = "analyzer_lasttime")]
        public string LastTime { get; set; }
        [DataMember(Name = "analyzer_totalcount")]
        public long TotalCount { get; set; }
        [DataMember(Name = "analyzer_name")]
        public string Name { get; set; }

        /// <summary>
        /// Numbered from 0, so Info matches a MessageType of 0. CheckLicense shows a message of
        /// type 0 only once and shows messages of the other types every time.
        /// </summary>
        public enum MessageTypes { Info, Warning, Error };

        [DataMember(Name = "analyzer_message")]
        public string Message { get; set; }
        [DataMember(Name = "analyzer_messtype")]
        public short MessageType { get; set; }
        /// <summary>
        /// CheckLicense sets this to 1 after showing the message and posts the record back, so the
        /// server can tell that it was shown.
        /// </summary>
        [DataMember(Name = "analyzer_messshown")]
        public short MessageShown { get; set; }
        /// <summary>
        /// Stays 0 in a license built locally, so a download that fails reads the same as a
        /// refusal.
        /// </summary>
        [DataMember(Name = "analyzer_allowed")]
        public short Allowed { get; set; }

        public IncomeLicense()
        {
        }

        /// <summary>
        /// Null string fields are kept as null values, and PostWebResponse sends them as empty.
        /// Numbers are formatted with the current culture's ToString.
        /// </summary>
        public Dictionary<string, string> ToDictionaryWithoutId()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("analyzer_ip", Ip);
            dictionary.Add("analyzer_fqdn", Fqdn);
            dictionary.Add("analyzer_mac", Mac);
            dictionary.Add("analyzer_version", Version);
            dictionary.Add("analyzer_settingsversion", SettingsVersion);
            dictionary.Add("analyzer_osversion", OsVersion);
            dictionary.Add("analyzer_firsttime", FirstTime);
            dictionary.Add("analyzer_lasttime", LastTime);
            dictionary.Add("analyzer_totalcount", TotalCount.ToString());
            dictionary.Add("analyzer_name", Name);
            dictionary.Add("analyzer_message", Message);
            dictionary.Add("analyzer_messtype", MessageType.ToString());
            dictionary.Add("analyzer_messshown", MessageShown.ToString());
            dictionary.Add("analyzer_allowed", Allowed.ToString());
            return dictionary;
        }

        public Dictionary<string, string> ToDictionaryWithId()
        {
            // The Id entry comes first and is joined with the other fields by
            // IncomeHelpers.AddDictionaries.
            var id = new Dictionary<string, string> { { "analyzer_id", Id.ToString() } };
            return IncomeHelpers.AddDictionaries(id, ToDictionaryWithoutId());
        }

        #region override IDatabaseItem members
        /// <summary>
        /// Returns true only when both objects are IncomeLicense instances with the same Id. A null
        /// argument or any other type returns false.
        /// </summary>
        public bool CompareIds(IDatabaseItem otherDatabaseItem)
        {
            if (otherDatabaseItem == null) return false;
            if (!(otherDatabaseItem is IncomeLicense)) return false;
            IncomeLicense otherLicense = otherDatabaseItem as IncomeLicense;
            return this.Id == otherLicense.Id;
        }
        #endregion

        /// <summary>
        /// The text form leaves out the Id.
        /// </summary>
        public override string ToString()
        {
            Dictionary<string, string> dict = ToDictionaryWithoutId();
            return IncomeHelpers.ConvertDictionaryToString(dict);
        }
    }
}
