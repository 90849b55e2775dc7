using System.Globalization;

namespace IncomeAnalyzer
{
    /// <summary>
    /// Fixed values of the program: formats, cultures, file names and the web service addresses.
    /// </summary>
    public static class IncomeConstants
    {
        /// <summary>
        /// Days the program may run since the last licence check that succeeded.
        /// </summary>
        public const int GracePeriod = 30;

        public const DbSourceType DefaultDbSource = DbSourceType.LocalSQLiteDb;

        public const string SettingsFileName = "IncomeAnalyzer.settings.xml";
        public const string SettingsVersion = "1.0";
        public const string ProgramVersion = "1.0";
        public const bool AdminMode = false;

        public static readonly CultureInfo HungarianCultureInfo = new CultureInfo("hu-HU");
        public static readonly CultureInfo AmericanCultureInfo = new CultureInfo("en-US");

        public const string HungarianDateFormat = "yyyy'.'MM'.'dd";
        public const string HungarianTimeFormat = "yyyy'.'MM'.'dd HH':'mm':'ss";
        public const string HungarianYearMonthFormat = "yyyy'.'MM";

        /// <summary>
        /// Gross is written with the American number format, whatever the machine's culture, so
        /// that parsing with AmericanCultureInfo reads it back.
        /// </summary>
        public static readonly NumberFormatInfo DoubleFormat = AmericanCultureInfo.NumberFormat;

        public const string SummaryFormat = "#,##0.##";

        public const string SampleDatabaseName = "minta.db";

        /// <summary>
        /// The analyzer web service, on this machine.
        /// </summary>
        public static string AnalyzerWebAddress = "http://localhost:8580";
        public const string LicenseAddress = "/license";
        public const string SaveLicenseAddress = "/license/save";
        public const string ItemsAddress = "/items";
        public const string CategoryNodesAddress = "/categorynodes";
        public const string UsersAddress = "/users";
        public const string SummariesAddress = "/summaries";
        public const string TotalNetAddress = "/totalnet";
        public const string AddAddress = "/add";
        public const string EditAddress = "/edit";
        public const string DeleteAddress = "/delete";
    }
}
