using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Gartetix.GartetixX.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gartetix.GartetixX.Tests
{
    /// <summary>
    /// Each test gets a database file of its own with the old templates of Data/OldTemplates.sql,
    /// opened through CurrentState, and user 7 signed in.
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the GUID gives every test a fresh file.
        /// </summary>
        protected readonly string gDatabaseFile = Path.Combine(Path.GetTempPath(), "gartetix-" + Guid.NewGuid() + ".db");

        protected DatabaseTest()
        {
            CurrentState.OpenDatabase(gDatabaseFile);
            // The old templates are written before ReloadTemplates, so the reload reads them.
            Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "OldTemplates.sql")));
            RightsManager.UserEnvironment = new CurrentUserEnvironment(7);
            TemplateManager.ReloadTemplates();
            Controls.ReportPaintingTools.ClearAllRememberedFontsAndBrushes();
        }

        protected void Execute(string aSql)
        {
            using (SQLiteConnection lConnection = new SQLiteConnection("Data Source=" + gDatabaseFile))
            {
                lConnection.Open();
                // One call runs every statement in aSql, so a whole script or several statements
                // split by semicolons can be passed.
                new SQLiteCommand(aSql, lConnection).ExecuteNonQuery();
            }
        }

        protected bool Migrate(out Status_TemplateMigration aStatus)
        {
            return Migration.MigrateGartetix7.MigrateGartetix7Templates(RightsManager.UserEnvironment, out aStatus);
        }

        /// <summary>
        /// The element of the control named aName in a layout saved by SaveLayoutToXml.
        /// </summary>
        protected static XElement Control(string aXml, string aName)
        {
            // DataSource elements are skipped even when their Name matches. Gives null when no
            // control has the name and throws when two do.
            return XDocument.Parse(aXml).Descendants().SingleOrDefault(s => (string)s.Attribute("Name") == aName && s.Name != "DataSource");
        }

        protected static string[] Bindings(XElement aControl)
        {
            return aControl.Elements("ExpressionBindings").Elements().Select(s => (string)s.Attribute("PropertyName") + "=" + (string)s.Attribute("Expression")).ToArray();
        }

        public void Dispose()
        {
            // Deleting the file here leaves nothing behind for the next test.
            File.Delete(gDatabaseFile);
        }
    }
}
