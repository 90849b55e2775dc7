/*
 * Holds one user record with id, name and password. Its DataMember names match the column keys
 * read from a DataRow and written to the dictionaries. It can be built from a row and turned into
 * key/value maps with or without the id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Data;

namespace IncomeAnalyzer
{
    [DataContract]
    public class UserData : IDatabaseItem
    {
        [DataMember(Name = "userid")]
        public long Id { get; set; }

        [DataMember(Name = "username")]
        public string Name { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }

        public UserData() {}

        /// <summary>
        /// The fields are read in order. If the id is missing or fails to parse, a message box is
        /// shown and Name and Password stay null.
        /// </summary>
        public UserData(DataRow dataRow)
        {
            try
            {
                Id = long.Parse(dataRow["userid"].ToString());
                Name = dataRow["username"].ToString();
                Password = dataRow["password"].ToString();
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: UserData::UserData(DataRow dataRow) Exception occured! " + e.ToString());
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public Dictionary<string, string> ToDictionaryWithoutId()
        {
            Dictionary<string, string> userData = new Dictionary<string, string>();

            userData.Add("username", Name);
            userData.Add("password", Password);
            return userData;
        }

        /// <summary>
        /// The id map is merged with the name and password entries, giving the userid, username and
        /// password keys.
        /// </summary>
        public Dictionary<string, string> ToDictionaryWithId()
        {
            Dictionary<string, string> idDictionary = new Dictionary<string, string> 
            {
                { "userid",  Id.ToString() },
            };

            return IncomeHelpers.AddDictionaries(idDictionary, ToDictionaryWithoutId());
        }

        /// <summary>
        /// Matches only another UserData with the same Id. A null item or any other type gives
        /// false.
        /// </summary>
        public bool CompareIds(IDatabaseItem otherDatabaseItem)
        {
            if (otherDatabaseItem == null) return false;
            if (!(otherDatabaseItem is UserData)) return false;

            UserData otherUserData = (otherDatabaseItem as UserData);
            return Id == otherUserData.Id;
        }
    }
}
