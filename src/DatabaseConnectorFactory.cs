/*
 * Picks the database backend for a configured source type and returns a new SQLite or REST
 * connector.
 */
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    public static class DatabaseConnectorFactory
    {
        public static DatabaseConnector CreateDatabaseConnector(DbSourceType dbSource)
        {
            DatabaseConnector databaseConnector = null;

            switch (dbSource)
            {
                case DbSourceType.LocalSQLiteDb:
                    databaseConnector = new SQLiteDbConnector();
                    break;

                case DbSourceType.RestApiDb:
                    databaseConnector = new RestApiConnector();
                    break;

                // An unrecognized value only shows an error box, so callers receive null instead
                // of a connector.
                default:
                    MessageBox.Show("Internal Error: DatabaseConnectorFactory::CreateDatabaseConnector() Unknown dbSource type! dbSource: " + IncomeSettings.DbSource);
                    break;
            }

            return databaseConnector;
        }
    }
}
