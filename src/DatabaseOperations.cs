/*
 * Creates the income SQLite database and writes SQL export scripts for it. CreateEmptySQLiteDb and
 * CreateSampleSQLiteDb open a SQLiteDatabase and run the fixed statement arrays in order: tables
 * first, then the seeded user and category tree, and for the sample also dated expense and income
 * rows. ExportToMySQL and ExportToSQLite write a text script instead. It holds the CREATE TABLE
 * statements for the target dialect, then INSERTs built from the users, category nodes and items
 * the current connector returns. The two private generators turn any IDatabaseItem list into
 * INSERT text via ToDictionaryWithId, taking the first item's keys as the column list. Each public
 * method shows errors in a message box and returns false only when an exception escapes its
 * per-statement handlers.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;

namespace IncomeAnalyzer
{
   /// <summary>
   /// Holds no mutable state; the four statement arrays are read-only and shared by every call.
   /// </summary>
   public static class DatabaseOperations
   {
      /// <summary>
      /// Three CREATE TABLE statements in SQLite syntax, with bracketed names and AUTOINCREMENT
      /// keys. Both SQLite creators run them before any insert, and ExportToSQLite copies them
      /// verbatim to the top of its script. The exported INSERTs take their column names from
      /// ToDictionaryWithId keys, so those keys have to exist among the columns declared here for
      /// such a script to run.
      /// </summary>
      private static readonly string[] createSQLiteStructureCommands =
      {
         @" CREATE TABLE [categorynodes] ( 
            [categorynodeid] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL, 
            [parentid] INTEGER  NULL, 
            [categorynodename] NVARCHAR(50)  NULL 
         ); ",
         @" CREATE TABLE [items] ( 
            [itemid] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT, 
            [date] TEXT  NULL, 
            [source] INTEGER  NULL, 
            [gross] REAL  NULL, 
            [note] TEXT  NULL, 
            [enteredat] TEXT  NULL 
         ); ",
         @" CREATE TABLE [users] ( 
            [userid] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL, 
            [username] NVARCHAR(50)  UNIQUE NOT NULL, 
            [password] NVARCHAR(50)  NULL 
         ); "
      };

      /// <summary>
      /// The same three tables in MySQL syntax, with AUTO_INCREMENT and unbracketed names. The
      /// {tablePrefix} token is replaced only in ExportToMySQL. With prefix "inc" the first
      /// statement creates inc_categorynodes, the same prefix_table form that
      /// CreateInsertQueriesForMySQL uses.
      /// </summary>
      private static readonly string[] createMySQLStructureCommands =
      {
         @" CREATE TABLE {tablePrefix}_categorynodes ( 
            categorynodeid INTEGER  PRIMARY KEY AUTO_INCREMENT NOT NULL,  
            parentid INTEGER  NULL, 
            categorynodename NVARCHAR(50)  NULL 
         ); ",
         @" CREATE TABLE {tablePrefix}_items (  
            itemid INTEGER  NOT NULL PRIMARY KEY AUTO_INCREMENT,  
            date TEXT  NULL,  
            source INTEGER  NULL,  
            gross REAL  NULL,  
            note TEXT  NULL,  
            enteredat TEXT  NULL  
         ); ",
         @" CREATE TABLE {tablePrefix}_users (  
            userid INTEGER  PRIMARY KEY AUTO_INCREMENT NOT NULL,  
            username NVARCHAR(50)  UNIQUE NOT NULL,  
            password NVARCHAR(50)  NULL  
         ); "
      };

      /// <summary>
      /// One element holds the whole seed batch, so ExecuteNonQuery receives it as a single string
      /// and any error message quotes the entire batch. It adds user 1 and a three-level category
      /// tree with explicit ids: root 1 with parent 0, its children 2 and 3, nodes 101 to 113 under
      /// 2 or 3, and leaves numbered 2xx under those. The ids are explicit because the parentid
      /// values and the sample items' source column refer to them; for example leaf 241 hangs under
      /// 111, which hangs under 2.
      /// </summary>
      private static readonly string[] createSQLiteDefaultValuesCommands =
      {
         @" 
         INSERT INTO [users] ( userid, username, password ) VALUES ( '1', 'admin', '' ); 

         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '1', '0', 'Nettó' ); 

         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '2', '1', 'Kiadások' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '3', '1', 'Bevételek' ); 

         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '112', '3', 'Fiktív Kft.' );  
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '105', '2', 'Egészség' );  
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '106', '2', 'Háztartás' );  
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '113', '3', 'Más bevételek' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '101', '2', 'Rezsi' );  
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '104', '2', 'Szórakozás' );  
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '102', '2', 'Élelmiszer' );  
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '111', '2', 'Öltözködés' );  

         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '201', '101', 'Albérleti Díj' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '260', '113', 'Alkalmi munka' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '209', '102', 'Boltból' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '257', '111', 'Cipő' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '217', '105', 'Egészségmegőrzés' );
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '224', '104', 'Fesztivál' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '218', '105', 'Fogászat' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '210', '102', 'Gyorsétkezde' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '219', '105', 'Gyógyszer' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '203', '101', 'Gáz' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '207', '101', 'Internet' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '223', '106', 'Kellékek' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '214', '104', 'Koncert' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '222', '101', 'Közlekedés' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '204', '101', 'Közös Költség' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '244', '112', 'Munkabér' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '216', '104', 'Más' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '221', '105', 'Más' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '255', '106', 'Más' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '220', '105', 'Orvos' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '258', '112', 'Prémium' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '211', '102', 'Rendelés' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '241', '111', 'Ruha' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '256', '104', 'Színház' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '208', '101', 'TV' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '206', '101', 'Telefon' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '245', '112', 'Túlóra' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '205', '101', 'Víz' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '202', '101', 'Áram' ); 
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '259', '112', 'Étkezési utalv.' );
         INSERT INTO [categorynodes] ( categorynodeid, parentid, categorynodename ) VALUES ( '215', '104', 'Étterem' ); 
      "
      };

      /// <summary>
      /// Sample items, again as one element, whose source column holds leaf ids from the seed
      /// batch. Items in category 2's subtree have negative gross and those in 3's subtree
      /// positive. For example, item 718 has source 244, which is under 112 and then 3, and gross
      /// 153000. The three placeholders stand for the current month and the two before it, with
      /// fixed day parts appended, the highest being 28.
      /// </summary>
      private static readonly string[] createSQLiteSampleCommands =
      {
         @"
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '707', '{yearAndMonth}.17', '241', '-19000', 'h&m telikabat', '{yearAndMonth}.17 23:12:56' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '705', '{yearAndMonth}.15', '223', '-350', '4x wcpapir', '{yearAndMonth}.17 23:11:56' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '706', '{yearAndMonth}.15', '215', '-4500', 'la pampa argentin etterem', '{yearAndMonth}.17 23:12:27' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '711', '{yearAndMonth}.15', '201', '-40000', '', '{yearAndMonth}.28 00:04:58' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '704', '{yearAndMonth}.13', '210', '-1520', 'gyros', '{yearAndMonth}.17 23:11:38' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '703', '{yearAndMonth}.12', '217', '-620', '2x fogkrem', '{yearAndMonth}.17 23:11:16' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '725', '{yearAndMonth}.12', '209', '-2105', 'tesco', '{yearAndMonth}.28 00:19:00' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '701', '{yearAndMonth}.09', '209', '-2620', 'cba', '{yearAndMonth}.17 23:10:15' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '700', '{yearAndMonth}.07', '207', '-3500', 'upc', '{yearAndMonth}.17 22:49:38' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '699', '{yearAndMonth}.06', '206', '-4750', 'tmobile', '{yearAndMonth}.17 22:47:18' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '718', '{yearAndMonth}.06', '244', '153000', '', '{yearAndMonth}.28 00:14:11' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '719', '{yearAndMonth}.06', '259', '10000', '', '{yearAndMonth}.28 00:14:14' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '717', '{prevYearAndMonth}.27', '210', '-825', 'kinai', '{yearAndMonth}.28 00:07:17' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '698', '{prevYearAndMonth}.15', '201', '-40000', '', '{yearAndMonth}.17 22:46:46' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '714', '{prevYearAndMonth}.13', '217', '-2350', 'multivitamin', '{yearAndMonth}.28 00:06:55' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '727', '{prevYearAndMonth}.12', '209', '-560', 'sarki kisbolt', '{yearAndMonth}.28 10:49:43' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '722', '{prevYearAndMonth}.10', '207', '-3500', 'upc december', '{yearAndMonth}.28 00:17:09' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '696', '{prevYearAndMonth}.06', '244', '153000', '', '{yearAndMonth}.17 22:45:33' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '709', '{prevYearAndMonth}.06', '259', '10000', '', '{yearAndMonth}.28 23:59:43' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '720', '{prevYearAndMonth}.06', '258', '23000', 'projekt befejezési prémium', '{yearAndMonth}.28 00:15:53' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '713', '{prevYearAndMonth}.05', '206', '-4750', 'tmobile december', '{yearAndMonth}.28 00:05:21' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '716', '{prevYearAndMonth}.05', '209', '-1750', 'cba', '{yearAndMonth}.28 00:07:14' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '715', '{prevYearAndMonth}.03', '209', '-3560', 'match', '{yearAndMonth}.28 00:07:12' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '724', '{prevprevYearAndMonth}.28', '223', '-150', 'villanykörte', '{yearAndMonth}.28 00:17:45' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '702', '{prevprevYearAndMonth}.21', '209', '-7320', 'tesco', '{yearAndMonth}.17 23:11:00' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '710', '{prevprevYearAndMonth}.20', '260', '4500', 'Segítség egy barátnak', '{yearAndMonth}.28 00:01:47' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '721', '{prevprevYearAndMonth}.14', '201', '-40000', 'novemberi alberlet', '{yearAndMonth}.18 00:16:52' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '726', '{prevprevYearAndMonth}.13', '209', '-3560', 'aldi', '{yearAndMonth}.28 00:19:19' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '712', '{prevprevYearAndMonth}.08', '207', '-3500', 'upc november', '{yearAndMonth}.28 00:05:20' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '723', '{prevprevYearAndMonth}.08', '206', '-4750', 'tmobile november', '{yearAndMonth}.28 00:17:26' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '697', '{prevprevYearAndMonth}.06', '259', '10000', '', '{yearAndMonth}.17 22:46:02' ); 
         INSERT INTO [items] ( itemid, date, source, gross, note, enteredat ) VALUES ( '708', '{prevprevYearAndMonth}.06', '244', '153000', '', '{yearAndMonth}.28 23:59:41' ); 
      "
      };

      /// <summary>
      /// Creates the tables and seed rows in the named SQLite database. Each statement has its own
      /// try, so a failing CREATE (for instance when the table already exists) is shown and the
      /// loop moves on, and the method still returns true. False comes only when the SQLiteDatabase
      /// constructor or something outside the inner handlers throws.
      /// </summary>
      public static bool CreateEmptySQLiteDb(string dbName)
      {
         try
         {
            SQLiteDatabase cDb = new SQLiteDatabase(dbName);
            // Tables are created in array order: categorynodes, items, users.
            foreach (string queryString in createSQLiteStructureCommands)
            {
               try
               {
                  cDb.ExecuteNonQuery( queryString );
               }
               catch (Exception ex)
               {
                  // The message includes the full statement text, so the user sees which CREATE
                  // failed before the next one is tried.
                  MessageBox.Show( 
                     "Internal Error: DatabaseOperations::CreateEmptySQLiteDb() Exception appeared when creating tables. Table query: " + 
                     queryString + 
                     " Exception text: " +
                     ex.Message 
                     );
               }
            }
            // Seeding runs only after every CREATE attempt, because the inserts need the tables.
            // If a table could not be created, the seed batch fails as well and is reported
            // separately.
            foreach (string queryString in createSQLiteDefaultValuesCommands)
            {
               try
               {
                  cDb.ExecuteNonQuery( queryString );
               }
               catch (Exception ex)
               {
                  MessageBox.Show( 
                     "Internal Error: DatabaseOperations::CreateEmptySQLiteDb() Exception appeared when creating default values. Table query: " +
                     queryString + 
                     " Exception text: " +
                     ex.Message 
                     );
               }
            }
         }
         catch (Exception ex)
         {
            // Reached only for failures outside the per-statement handlers, such as opening the
            // database.
            MessageBox.Show( 
               "Internal Error: DatabaseOperations::CreateEmptySQLiteDb() Exception appeared when creating database with name: " +
               dbName + 
               " Exception text: " +
               ex.Message 
               );
            return false;
         }
         return true;
      }

      /// <summary>
      /// Same steps as CreateEmptySQLiteDb, followed by the sample items, so the result holds the
      /// seeded tree plus entries spread over the current and two previous months. Errors in single
      /// batches are shown but leave the result true.
      /// </summary>
      public static bool CreateSampleSQLiteDb(string dbName)
      {
         try
         {
            SQLiteDatabase cDb = new SQLiteDatabase(dbName);
            foreach (string queryString in createSQLiteStructureCommands)
            {
               try
               {
                  cDb.ExecuteNonQuery( queryString );
               }
               catch (Exception ex)
               {
                  MessageBox.Show( 
                     "Internal Error: DatabaseOperations::CreateSampleSQLiteDb() Exception appeared when creating tables. Table query: " + 
                     queryString + 
                     " Exception text: " +
                     ex.Message 
                     );
               }
            }
            foreach (string queryString in createSQLiteDefaultValuesCommands)
            {
               try
               {
                  cDb.ExecuteNonQuery( queryString );
               }
               catch (Exception ex)
               {
                  MessageBox.Show( 
                     "Internal Error: DatabaseOperations::CreateSampleSQLiteDb() Exception appeared when creating default values. Table query: " +
                     queryString + 
                     " Exception text: " +
                     ex.Message 
                     );
               }
            }
            // All three month strings are read from the clock at call time. AddMonths crosses year
            // boundaries, so in January prevDate is the previous year's December and prevprevDate
            // its November.
            string curDate = DateTime.Now.ToString( IncomeConstants.HungarianYearMonthFormat );
            string prevDate = DateTime.Now.AddMonths(-1).ToString( IncomeConstants.HungarianYearMonthFormat );
            string prevprevDate = DateTime.Now.AddMonths(-2).ToString( IncomeConstants.HungarianYearMonthFormat );
            
            // Samples go in last, after the categories their source ids point to.
            foreach (string queryString in createSQLiteSampleCommands)
            {
               try
               {
                  // Placeholders are replaced on a per-batch copy, so '{yearAndMonth}.17' becomes
                  // curDate followed by '.17'. The order of the three Replace calls doesn't
                  // matter, because no token contains another. The error message below shows
                  // queryString, the template with placeholders still in it.
                  string finalString = queryString.Replace("{yearAndMonth}", curDate);
                  finalString = finalString.Replace("{prevYearAndMonth}", prevDate);
                  finalString = finalString.Replace("{prevprevYearAndMonth}", prevprevDate);
                  cDb.ExecuteNonQuery( finalString );
               }
               catch (Exception ex)
               {
                  MessageBox.Show( 
                     "Internal Error: DatabaseOperations::CreateSampleSQLiteDb() Exception appeared when creating sample values. Table query: " +
                     queryString + 
                     " Exception text: " +
                     ex.Message 
                     );
               }
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show( 
               "Internal Error: DatabaseOperations::CreateSampleSQLiteDb() Exception appeared when creating database with name: " +
               IncomeConstants.SampleDatabaseName + 
               " Exception text: " +
               ex.Message 
               );
            return false;
         }
         return true;
      }

      /// <summary>
      /// Writes a MySQL script to destFileName without changing any database. The script holds the
      /// prefixed CREATE TABLE statements, then one multi-row INSERT each for users, category nodes
      /// and items, read through the connector built from IncomeSettings.DbSource. Structure comes
      /// before data, so the script can run top to bottom.
      /// </summary>
      public static bool ExportToMySQL(string tablePrefix, string destFileName)
      {
         try
         {
            // The data is read from whichever source the settings select; a failure to connect
            // lands in the outer catch and returns false.
            DatabaseConnector cDbCon = DatabaseConnectorFactory.CreateDatabaseConnector( IncomeSettings.DbSource );
            // File.CreateText creates the file or overwrites an existing one, and the using block
            // flushes and closes it even when a later step throws.
            using (TextWriter tw = File.CreateText(destFileName))
            {
               foreach (string queryString in createMySQLStructureCommands)
               {
                  try
                  {
                     // With prefix "inc", {tablePrefix}_items becomes inc_items, the name the
                     // insert generator also builds from the same prefix.
                     string finalString = queryString.Replace("{tablePrefix}", tablePrefix);
                     tw.WriteLine(finalString);
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show( 
                        "Internal Error: DatabaseOperations::ExportToMySQL() Exception appeared when exporting tables. Table query: " +
                        queryString + 
                        " Exception text: " +
                        ex.Message);
                  }
               }
               // Users, then categories, then items. If a list is empty the generator returns an
               // empty string, so only a blank line is written and that table gets no INSERT.
               List<UserData> userList = cDbCon.SelectUsers();
               string userInsertQuery = CreateInsertQueriesForMySQL<UserData>(
                  tablePrefix, 
                  "users", 
                  userList);
               tw.WriteLine( userInsertQuery );
               List<CategoryNodeItem> catList = cDbCon.GetCategoryList();
               string catInsertQuery = CreateInsertQueriesForMySQL<CategoryNodeItem>(
                  tablePrefix, 
                  "categorynodes", 
                  catList);
               tw.WriteLine( catInsertQuery );
               // SelectItems is called with two empty strings, and whatever rows it returns are
               // written unchanged.
               List<IncomeItem> itemList = cDbCon.SelectItems("", "");
               string itemInsertQuery = CreateInsertQueriesForMySQL<IncomeItem>(
                  tablePrefix, 
                  "items", 
                  itemList);
               tw.WriteLine( itemInsertQuery );
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show( 
               "Internal Error: DatabaseOperations::ExportToMySQL() Exception appeared when exporting database to file: " +
               destFileName + 
               " Exception text: " +
               ex.Message 
               );
            return false;
         }
         return true;
      }
      /// <summary>
      /// Same flow as ExportToMySQL but for SQLite. The structure statements are copied unchanged,
      /// and each row becomes its own INSERT into a bracketed table name without a prefix.
      /// Exceptions from the connector, the selects or file creation end in a message box and
      /// false.
      /// </summary>
      public static bool ExportToSQLite(string destFileName)
      {
         try
         {
            DatabaseConnector cDbCon = DatabaseConnectorFactory.CreateDatabaseConnector( IncomeSettings.DbSource );
            using (TextWriter tw = File.CreateText(destFileName))
            {
               foreach (string queryString in createSQLiteStructureCommands)
               {
                  try
                  {
                     // No placeholders exist in the SQLite statements, so they are written as they
                     // are.
                     tw.WriteLine(queryString);
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show( 
                        "Internal Error: DatabaseOperations::ExportToSQLite() Exception appeared when exporting tables. Table query: " +
                        queryString + 
                        " Exception text: " +
                        ex.Message);
                  }
               }
               // Written in the same order as the MySQL export, so categories precede the items
               // that refer to them.
               List<UserData> userList = cDbCon.SelectUsers();
               string userInsertQuery = CreateInsertQueriesForSQLite<UserData>(
                  "users", 
                  userList);
               tw.WriteLine( userInsertQuery );
               List<CategoryNodeItem> catList = cDbCon.GetCategoryList();
               string catInsertQuery = CreateInsertQueriesForSQLite<CategoryNodeItem>(
                  "categorynodes", 
                  catList);
               tw.WriteLine( catInsertQuery );
               List<IncomeItem> itemList = cDbCon.SelectItems("", "");
               string itemInsertQuery = CreateInsertQueriesForSQLite<IncomeItem>(
                  "items", 
                  itemList);
               tw.WriteLine( itemInsertQuery );
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show( 
               "Internal Error: DatabaseOperations::ExportToSQLite() Exception appeared when exporting database to file: " +
               destFileName + 
               " Exception text: " +
               ex.Message 
               );
            return false;
         }
         return true;
      }

      /// <summary>
      /// Builds one multi-row INSERT for tablePrefix_tableName. The column list comes from the
      /// first item's keys and values are placed by position, so every item must yield the same
      /// number of entries in the same key order. A longer dictionary throws
      /// IndexOutOfRangeException, which the caller's outer handler reports. An empty list gives an
      /// empty string.
      /// </summary>
      private static string CreateInsertQueriesForMySQL<T>(string tablePrefix, string tableName, List<T> itemList)
         where T : IDatabaseItem
      {
         StringBuilder sb = new StringBuilder("");
         if( itemList.Count > 0 )
         {
            // Create the col name header from the object:
            IDatabaseItem item = itemList.First();
            sb.Append( " INSERT INTO " + tablePrefix + "_" + tableName + " ( ");
            // ToDictionaryWithId is called twice for the first item, once for the count and once
            // for the keys, and both calls must enumerate in the same order for allKeys to line up
            // with later rows.
            int count = item.ToDictionaryWithId().Count;
            string[] allKeys = new string[count];
            int currIndex = 0;
            foreach (KeyValuePair<string, string> pair in item.ToDictionaryWithId() )
            {
               allKeys[currIndex] = pair.Key;
               currIndex++;
            }
            sb.Append( String.Join(", ", allKeys) );
            sb.Append( " ) VALUES \n" );

            // Go through the items
            string[] allValues  = new string[count];
            // allValues is created once and overwritten position by position for each row.
            foreach (T itm in itemList)
            {
               currIndex = 0;
               foreach (KeyValuePair<string, string> pair in itm.ToDictionaryWithId() )
               {
                  // Every value becomes a quoted string literal, numbers included. Null becomes ''
                  // and embedded single quotes are doubled, so the text it's is written as
                  // 'it''s'.
                  allValues[currIndex] = "'" + (pair.Value ?? "").Replace("'", "''") + "'";
                  currIndex++;
               }
               sb.Append( "   ( " );
               sb.Append( String.Join(", ", allValues) );
               // Each row ends with ' ), ' and a newline, so after the loop the last comma sits
               // three characters from the end. With two rows the tail reads ( ... ), then a
               // newline, then ( ... ); and a newline.
               sb.Append( " ), \n" );
            }
            // Replace the last comma and newline with ; and a newline too
            sb[ sb.Length - 3 ] = ';';
         }
         return sb.ToString();
      }

      /// <summary>
      /// Builds SQLite inserts as one complete INSERT per row, repeating a header made once from
      /// the first item's keys. The positional rule is the same as in the MySQL generator: each
      /// item must give the same keys in the same order as the first. An empty list gives an empty
      /// string.
      /// </summary>
      private static string CreateInsertQueriesForSQLite<T>(string tableName, List<T> itemList)
         where T : IDatabaseItem
      {
         StringBuilder sb = new StringBuilder("");
         StringBuilder sbHeader = new StringBuilder("");
         if( itemList.Count > 0 )
         {
            // Create the col name header from the object:
            IDatabaseItem item = itemList.First();
            // The table name is bracketed, matching the SQLite CREATE statements written before
            // it.
            sbHeader.Append( " INSERT INTO [" + tableName + "] ( ");
            int count = item.ToDictionaryWithId().Count;
            string[] allKeys = new string[count];
            int currIndex = 0;
            foreach (KeyValuePair<string, string> pair in item.ToDictionaryWithId() )
            {
               allKeys[currIndex] = pair.Key;
               currIndex++;
            }
            sbHeader.Append( String.Join(", ", allKeys) );
            // The header ends with the opening parenthesis of VALUES, so each row only appends its
            // values and the closing '); '.
            sbHeader.Append( " ) VALUES ( " );

            // Go through the items
            string[] allValues  = new string[count];
            foreach (T itm in itemList)
            {
               currIndex = 0;
               foreach (KeyValuePair<string, string> pair in itm.ToDictionaryWithId() )
               {
                  // Quoting is the same as in the MySQL generator: null becomes '' and single
                  // quotes are doubled.
                  allValues[currIndex] = "'" + (pair.Value ?? "").Replace("'", "''") + "'";
                  currIndex++;
               }
               // Appending sbHeader for each row produces lines of the form INSERT INTO [items] (
               // keys ) VALUES ( 'v1', 'v2', ... ); each closed by its own semicolon.
               sb.Append( sbHeader );
               sb.Append( String.Join(", ", allValues) );
               sb.Append( " ); \n" );
            }
         }
         return sb.ToString();
      }

   }
}
