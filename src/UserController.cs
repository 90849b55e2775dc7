/*
 * Passes user lookups and updates straight to a DatabaseConnector. The connector is chosen from
 * IncomeSettings.DbSource, or it is a SQLite connector for a given file.
 */
namespace IncomeAnalyzer
{
    public class UserController
    {
        DatabaseConnector databaseConnector;

        public UserController()
        {
            databaseConnector = DatabaseConnectorFactory.CreateDatabaseConnector(IncomeSettings.DbSource);
        }

        /// <summary>
        /// This constructor skips the settings and opens the named SQLite file directly.
        /// </summary>
        public UserController(string fileName)
        {
            databaseConnector = new SQLiteDbConnector(fileName);
        }

        public UserData GetUserData(string userName)
        {
            return databaseConnector.GetUserData(userName);
        }

        public void UpdateUserData(long userId, UserData userData)
        {
            databaseConnector.UpdateUserData(userId, userData);
        }
    }
}
