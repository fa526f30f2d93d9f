using System;
using System.Collections.Generic;
using System.Linq;
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// The columns every template table has. EF maps them in each derived table; the base type
    /// itself is not mapped.
    /// </summary>
    public abstract class TemplateBase
    {
        public bool Gartetix7Template { get; set; }
        public bool DefaultTemplate { get; set; }
        public string TemplateShort { get; set; }
        public string TemplateLong { get; set; }
        public string TemplateDescription { get; set; }
        public string TemplateXML { get; set; }
        public DateTime CreationDate { get; set; } = DateTime.Now;
        public int CreatedByID { get; set; }
        public DateTime? LastModifiedDate { get; set; }
        public int? LastModifiedByID { get; set; }
        public bool IsDeleted { get; set; }
        public int? DeletedByID { get; set; }
    }

    /// <summary>
    /// A report-item chain template: the chain layout with its current and historic item and
    /// involved layouts.
    /// </summary>
    public class TemplateReportItemChain : TemplateBase
    {
        public TemplateReportItemChain()
        {
            TemplateReportItem = new HashSet<TemplateReportItem>();
            TemplateInvolved = new HashSet<TemplateInvolved>();
        }

        public int TemplateReportItemChainID { get; set; }
        public int? Gartetix7TemplateID { get; set; }
        public double ContentWidth { get; set; }
        public string DefaultFontName { get; set; }
        public double DefaultFontSize { get; set; } = 9;
        public double FirstColumnXLocation { get; set; }
        public double SecondColumnXLocation { get; set; }

        public virtual ICollection<TemplateReportItem> TemplateReportItem { get; set; }
        public virtual ICollection<TemplateInvolved> TemplateInvolved { get; set; }
    }

    /// <summary>
    /// The layout of a report item of a chain, current or historic.
    /// </summary>
    public class TemplateReportItem : TemplateBase
    {
        public int TemplateReportItemID { get; set; }
        public int TemplateReportItemChainID { get; set; }
        public XRReportReportItemType Type { get; set; }
    }

    /// <summary>
    /// The layout of the involved persons of a report item of a chain, current or historic.
    /// </summary>
    public class TemplateInvolved : TemplateBase
    {
        public int TemplateInvolvedID { get; set; }
        public int TemplateReportItemChainID { get; set; }
        public XRReportReportItemType Type { get; set; }
        public string Salutation_Female { get; set; }
        public string Salutation_Male { get; set; }
        public string Salutation_Neutral { get; set; }
        public string Salutation_Unknown { get; set; }
    }

    /// <summary>
    /// A chapter header template.
    /// </summary>
    public class TemplateChapter : TemplateBase
    {
        public int TemplateChapterID { get; set; }
        public int? Gartetix7TemplateID { get; set; }
    }

    /// <summary>
    /// A participant-list template.
    /// </summary>
    public class TemplateParticipant : TemplateBase
    {
        public int TemplateParticipantID { get; set; }
        public int? Gartetix7TemplateID { get; set; }
        public string Salutation_Female { get; set; }
        public string Salutation_Male { get; set; }
        public string Salutation_Neutral { get; set; }
        public string Salutation_Unknown { get; set; }
    }

    /// <summary>
    /// A report header (core data) template with the dependencies between its controls.
    /// </summary>
    public class TemplateReportCoreData : TemplateBase
    {
        public TemplateReportCoreData()
        {
            TemplateControlDependencies = new HashSet<TemplateControlDependency>();
        }

        public int TemplateReportCoreDataID { get; set; }
        public int? Gartetix7TemplateID { get; set; }

        public virtual ICollection<TemplateControlDependency> TemplateControlDependencies { get; set; }
    }

    /// <summary>
    /// Places the control named Dependant relative to the control named Dependee.
    /// </summary>
    public class TemplateControlDependency
    {
        public int TemplateControlDependencyID { get; set; }
        public int TemplateReportCoreDataID { get; set; }
        public string Dependant { get; set; }
        public string Dependee { get; set; }
        public Gartetix7TemplateControlDependencyType DependancyType { get; set; }
        public double? Distance { get; set; }
        public double? MinWidth { get; set; }
        public double? MaxWidth { get; set; }
        public DateTime CreationDate { get; set; }
    }

    /// <summary>
    /// The print settings of a report collection: the old template ids (Template_*) and the new
    /// template links.
    /// </summary>
    public class ReportCollectionSetting
    {
        public int ReportCollectionSettingID { get; set; }
        public bool IsDeleted { get; set; }
        public int? Template_ColumnWidthID { get; set; }
        public int? Template_ChapterHeaderID { get; set; }
        public int? Template_ParticipantsID { get; set; }
        public int? Template_ReportID { get; set; }
        public int? TemplateReportItemChainsID { get; set; }
        public int? TemplateChapterID { get; set; }
        public int? TemplateParticipantsID { get; set; }
        public int? TemplateReportCoreDataID { get; set; }
        public string Font_ParticipantMailing_FontName { get; set; }
        public double? Font_ParticipantMailing_Size { get; set; }
        public bool Font_ShortAndCode_Bold { get; set; }
    }

    /// <summary>
    /// An upgrade key: the mark that an upgrade step of the database has been done.
    /// </summary>
    public class TableUpgrade
    {
        public int TableUpgradeID { get; set; }
        public string UpgradeKey { get; set; }
        public string UpgradeValue { get; set; }
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// True when aKey is stored; aValue null matches any value.
        /// </summary>
        public static bool KeyExists(string aKey, string aValue, Entities aContext)
        {
            return aContext.TableUpgrades.Any(s => s.UpgradeKey == aKey && (aValue == null || s.UpgradeValue == aValue));
        }

        /// <summary>
        /// Adds aKey to aContext; it is saved at once when aSaveChanges is true, else with the
        /// context's next save.
        /// </summary>
        public static void AddKey(string aKey, string aValue, bool aSaveChanges, Entities aContext)
        {
            aContext.TableUpgrades.Add(new TableUpgrade() { UpgradeKey = aKey, UpgradeValue = aValue, CreationDate = DateTime.Now });
            if (aSaveChanges)
            {
                aContext.SaveChanges();
            }
        }
    }

    /// <summary>
    /// A row of the work log: what a user did to which record.
    /// </summary>
    public class WorkLog
    {
        public int WorkLogID { get; set; }
        public WorkLogModule Module { get; set; }
        public WorkLogMethod Method { get; set; }
        public string Text { get; set; }
        public int ReferenceID { get; set; }
        public int UserID { get; set; }
        public DateTime LogDate { get; set; }
    }
}
