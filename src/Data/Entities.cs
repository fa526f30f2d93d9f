/*
 * Defines the EF6 context over the SQLite database file and the configuration that registers
 * System.Data.SQLite as its provider. The tables come from the embedded schema script that
 * CurrentState.OpenDatabase runs, so the context itself never creates or changes them. Entities
 * map to tables named after their classes, and the abstract TemplateBase is left unmapped.
 * CurrentState.GetDefaultEntities hands out instances that own their connection.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// The GartetixX database (EF6 on SQLite). The tables come from Schema.sql, never from EF.
    /// </summary>
    public class Entities : DbContext
    {
        static Entities()
        {
            // A null initializer stops EF from checking or creating the database when the context
            // is first used.
            Database.SetInitializer<Entities>(null);
        }

        public Entities(DbConnection aConnection, bool aOwnsConnection)
            : base(aConnection, aOwnsConnection)
        {
        }

        public virtual DbSet<TemplateReportItemChain> TemplateReportItemChains { get; set; }
        public virtual DbSet<TemplateReportItem> TemplateReportItems { get; set; }
        public virtual DbSet<TemplateInvolved> TemplateInvolved { get; set; }
        public virtual DbSet<TemplateChapter> TemplateChapters { get; set; }
        public virtual DbSet<TemplateParticipant> TemplateParticipants { get; set; }
        public virtual DbSet<TemplateReportCoreData> TemplateReportCoreData { get; set; }
        public virtual DbSet<TemplateControlDependency> TemplateControlDependencies { get; set; }
        public virtual DbSet<ReportCollectionSetting> ReportCollectionSettings { get; set; }
        public virtual DbSet<TableUpgrade> TableUpgrades { get; set; }
        public virtual DbSet<WorkLog> WorkLogs { get; set; }

        protected override void OnModelCreating(DbModelBuilder aModelBuilder)
        {
            // Without this, EF would look for plural table names such as TemplateChapters instead
            // of TemplateChapter.
            aModelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // Ignoring the base type makes EF map its inherited columns into each derived entity's
            // own table.
            aModelBuilder.Ignore<TemplateBase>();
        }

        /// <summary>
        /// Saves what is pending, commits the transaction and disposes it.
        /// </summary>
        public void CommitAndDispose(DbContextTransaction aTransaction)
        {
            // Changes are saved inside the open transaction before it commits. If SaveChanges
            // throws, the commit and dispose are skipped and the transaction stays with the
            // caller.
            SaveChanges();
            aTransaction.Commit();
            aTransaction.Dispose();
        }
    }

    /// <summary>
    /// Registers System.Data.SQLite as the EF6 provider of <see cref="Entities"/>.
    /// </summary>
    public class EntitiesConfiguration : DbConfiguration
    {
        public EntitiesConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
        }
    }
}
