/*
 * Checks that settings survive a save and read through the settings file, that damaged encrypted
 * data leaves the check time unset, and that an item round-trips through an SQLite file under a
 * Hungarian culture. IncomeSettings is static and shared, so each test sets the values it needs
 * first, and Dispose puts back the culture and the check time afterwards.
 */
using System;
using System.Globalization;
using System.Threading;
using System.IO;
using Xunit;

namespace IncomeAnalyzer.Tests
{
    public class SettingsAndStorageTests : TestBase
    {
        /// <summary>
        /// Captured when the test class is built, so Dispose can restore the culture after the
        /// SQLite test switches it to hu-HU.
        /// </summary>
        private readonly CultureInfo machineCulture = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// A fixed time with non-zero seconds, so the equality check after reading proves the value
        /// keeps full second precision.
        /// </summary>
        private readonly DateTime checkTime = new DateTime(2026, 3, 4, 5, 6, 7);

        [Fact]
        public void SavedSettingsAreReadBackThroughTheCipher()
        {
            string settingsFile = PathOf("settings.xml");
            IncomeSettings.FileName = "adatok.db";
            IncomeSettings.ShowEmptyCategories = true;
            IncomeSettings.LastInternetCheckTime = checkTime;
            Assert.True(IncomeSettings.SaveSettings(settingsFile));
            // The check time must not appear in the file as plain dotted date text.
            Assert.DoesNotContain("2026.03.04", File.ReadAllText(settingsFile));

            // These values differ from the saved ones, so the assertions below can only pass if
            // ReadSettings restored the saved values.
            IncomeSettings.FileName = "";
            IncomeSettings.ShowEmptyCategories = false;
            IncomeSettings.LastInternetCheckTime = DateTime.MinValue;
            Assert.True(IncomeSettings.ReadSettings(settingsFile));

            Assert.Equal("adatok.db", IncomeSettings.FileName);
            Assert.True(IncomeSettings.ShowEmptyCategories);
            Assert.Equal(checkTime, IncomeSettings.LastInternetCheckTime);

            // An empty file name must also round-trip, rather than the read keeping the current
            // "adatok.db". ShowEmptyCategories is still true from the earlier read, so it is saved
            // as true.
            IncomeSettings.FileName = "";
            Assert.True(IncomeSettings.SaveSettings(settingsFile));
            IncomeSettings.FileName = "adatok.db";
            IncomeSettings.ShowEmptyCategories = false;
            Assert.True(IncomeSettings.ReadSettings(settingsFile));
            Assert.Equal("", IncomeSettings.FileName);
            Assert.True(IncomeSettings.ShowEmptyCategories);
        }

        [Fact]
        public void DamagedEncryptedDataLeavesTheLastCheckTime()
        {
            string settingsFile = PathOf("settings.xml");
            IncomeSettings.LastInternetCheckTime = checkTime;
            IncomeSettings.SaveSettings(settingsFile);
            string text = File.ReadAllText(settingsFile);
            int start = text.IndexOf("<EncryptedData>") + "<EncryptedData>".Length;
            // Replaces the first four characters of the encrypted payload with "AAAA", leaving the
            // rest of the file intact.
            File.WriteAllText(settingsFile, text.Substring(0, start) + "AAAA" + text.Substring(start + 4));

            IncomeSettings.LastInternetCheckTime = DateTime.MinValue;
            // ReadSettings still reports success, but the check time stays at MinValue.
            Assert.True(IncomeSettings.ReadSettings(settingsFile));
            Assert.Equal(DateTime.MinValue, IncomeSettings.LastInternetCheckTime);
        }

        [Fact]
        public void AnItemWrittenToAnSQLiteFileIsReadBackWhateverTheCulture()
        {
            // hu-HU writes decimals with a comma, so storing -1234.56 must not depend on the
            // current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("hu-HU");
            string databaseFile = PathOf("items.db");
            Assert.True(DatabaseOperations.CreateEmptySQLiteDb(databaseFile));
            SQLiteDbConnector connector = new SQLiteDbConnector(databaseFile);
            // The apostrophe in the note checks that quotes inside text survive the insert.
            IncomeItem item = new IncomeItem { Date = new DateTime(2026, 2, 28), Gross = -1234.56, Note = "it's a note", CategoryNodeId = 209 };

            long id = connector.AddItem(item);
            IncomeItem stored = connector.GetItem(id);

            Assert.NotEqual(0, id);
            Assert.Equal(new DateTime(2026, 2, 28), stored.Date);
            Assert.Equal(-1234.56, stored.Gross);
            Assert.Equal("it's a note", stored.Note);
            Assert.Equal(209, stored.CategoryNodeId);

            stored.Note = null;
            // No message box may open while a null note is saved, and it then reads back as an
            // empty string.
            Assert.Empty(TestHelpers.AnswerDialogs(() => connector.UpdateItem(id, stored)));
            Assert.Equal("", connector.GetItem(id).Note);
        }

        /// <summary>
        /// Resets the static settings this class changes. The base class then resets FileName and
        /// DbSource.
        /// </summary>
        public override void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = machineCulture;
            IncomeSettings.LastInternetCheckTime = DateTime.MinValue;
            base.Dispose();
        }
    }
}
