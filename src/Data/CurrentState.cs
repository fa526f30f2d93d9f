using System.Data.SQLite;
using System.IO;

namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// The database the program works on.
    /// </summary>
    public static class CurrentState
    {
        /// <summary>
        /// The SQLite database file, set by <see cref="OpenDatabase"/>.
        /// </summary>
        public static string DatabaseFile { get; private set; }

        /// <summary>
        /// Makes aDatabaseFile the database of the program and creates the tables it lacks.
        /// </summary>
        public static void OpenDatabase(string aDatabaseFile)
        {
            string lSchema;
            using (Stream lStream = typeof(CurrentState).Assembly.GetManifestResourceStream("Gartetix.GartetixX.Data.Schema.sql"))
            using (StreamReader lReader = new StreamReader(lStream))
            {
                lSchema = lReader.ReadToEnd();
            }
            using (SQLiteConnection lConnection = new SQLiteConnection("Data Source=" + aDatabaseFile))
            {
                lConnection.Open();
                using (SQLiteCommand lCommand = new SQLiteCommand(lSchema, lConnection))
                {
                    lCommand.ExecuteNonQuery();
                }
            }
            DatabaseFile = aDatabaseFile;
        }

        /// <summary>
        /// A new context on the database file; aLazyLoading switches lazy loading of navigation
        /// properties.
        /// </summary>
        public static Entities GetDefaultEntities(bool aLazyLoading)
        {
            Entities lContext = new Entities(new SQLiteConnection("Data Source=" + DatabaseFile), true);
            lContext.Configuration.LazyLoadingEnabled = aLazyLoading;
            return lContext;
        }
    }
}
