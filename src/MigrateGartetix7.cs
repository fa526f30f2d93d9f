/*
 * Copies the Gartetix7 template records into the four GartetixX template tables and then points
 * report collection settings at them, all inside one database transaction. The single static
 * method first reads the Gartetix7 template ids by type from TemplateManager's loaded data. It
 * then upserts one row per id into TemplateReportItemChains, TemplateChapters,
 * TemplateParticipants and TemplateReportCoreData, keyed by Gartetix7TemplateID, saves, and
 * inserts the default templates. If some live setting has none of its four new template ids, it
 * maps the old ids to the new rows, stores a completion key and commits, which ends the call.
 * Otherwise it flags rows whose old id has vanished as deleted, moves the settings that used them
 * to a surviving template, and commits.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Gartetix.GartetixX.Migration
{
    /// <summary>
    /// Holds only the static migration entry point and has no state of its own. Every value shared
    /// between the upsert, mapping and retire phases lives in locals of that method.
    /// </summary>
    public class MigrateGartetix7
    {
        /// <summary>
        /// Migrates all Gartetix7 Template-Data into TemplateClasses.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="lStatus">Returns the reason for the method returning false</param>
        /// <returns>true if successful, else false</returns>
        public static bool MigrateGartetix7Templates(CurrentUserEnvironment aEnvironment, out Status_TemplateMigration lStatus)
        {
            // Starts at NoError, and only the retire phase changes it. A false return from the
            // upsert, default-insert or mapping phase therefore still leaves NoError. A true
            // return can carry a ...NoDefault value when a fallback template was used.
            lStatus = Status_TemplateMigration.NoError;

            // The start entry is logged before the context is opened, so it appears even if
            // opening the context or the transaction fails.
            aEnvironment.Log(ErrorLogLevel.Success, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", "Start Migration of Templates");

            // The context and the transaction are owned by these using blocks. The early false
            // returns in the retire phase call no Rollback and leave disposal of both to these
            // blocks.
            using (Entities lContext = CurrentState.GetDefaultEntities(false))
            {
                // One transaction spans the upserts, the default insertion, the mapping and the
                // retiring. The SaveChanges calls inside it write rows that later queries in this
                // call can read, but nothing is final until CommitAndDispose.
                using (var lTransaction = lContext.Database.BeginTransaction())
                {
                    // Collects (Gartetix7 template id, row font) pairs in the participant loop,
                    // and the mapping phase reads them to copy a font onto settings. Pairs are
                    // added only for ids whose migration object built a template. An id listed
                    // twice yields two pairs, and FirstOrDefault later takes the first.
                    List<Tuple<int, System.Drawing.Font>> lParticipantFonts = new List<Tuple<int, System.Drawing.Font>>();

                    // The template data is reloaded and the remembered fonts and brushes are
                    // cleared before the four id lists below read
                    // TemplateManager.TemplateData.Templates.
                    TemplateManager.ReloadTemplates();
                    Controls.ReportPaintingTools.ClearAllRememberedFontsAndBrushes();

                    //collect Gartetix7 template ids
                    List<int> lColumnTemplateIds = TemplateManager.TemplateData.Templates.Where(s => s.LEvw_i15 == (int)BBLEvw_Verwaltung.Enum.BBLEvw_i15_Type.ReportItemTemplate && s.LEvw_ID.HasValue).Select(s => s.LEvw_ID.Value).ToList();
                    List<int> lChapterTemplateIds = TemplateManager.TemplateData.Templates.Where(s => s.LEvw_i15 == (int)BBLEvw_Verwaltung.Enum.BBLEvw_i15_Type.ChapterHeaderTemplate && s.LEvw_ID.HasValue).Select(s => s.LEvw_ID.Value).ToList();
                    List<int> lParticipantTemplateIds = TemplateManager.TemplateData.Templates.Where(s => s.LEvw_i15 == (int)BBLEvw_Verwaltung.Enum.BBLEvw_i15_Type.ParticipantTemplate && s.LEvw_ID.HasValue).Select(s => s.LEvw_ID.Value).ToList();
                    List<int> lReportTemplateIds = TemplateManager.TemplateData.Templates.Where(s => s.LEvw_i15 == (int)BBLEvw_Verwaltung.Enum.BBLEvw_i15_Type.ReportTemplate && s.LEvw_ID.HasValue).Select(s => s.LEvw_ID.Value).ToList();
                    // Keyed by Gartetix7 template id, it holds the gHeaderBold flag of each column
                    // template that built a chain. When an id comes twice, the first value is
                    // kept.
                    Dictionary<int, bool> lHeaderFontIsBold = new Dictionary<int, bool>();

                    try
                    {
                        // A null template list triggers a second reload and a second font and
                        // brush reset. Because this is inside the try, an exception thrown there
                        // is logged and rolled back like any other upsert failure.
                        if (TemplateManager.TemplateData.Templates == null)
                        {
                            TemplateManager.ReloadTemplates();
                            Controls.ReportPaintingTools.ClearAllRememberedFontsAndBrushes();
                        }

                        // The column loop is an upsert keyed on Gartetix7TemplateID. Example: id
                        // 12 with a built chain and no row yet adds that chain. The same id on a
                        // later call finds the row and overwrites its fields. Id 12 with no chain
                        // adds a bare marker row, but only if no row with that id exists.
                        Gartetix7Migrate_ReportItemChain lChain = null;
                        foreach (int lTemplateId in lColumnTemplateIds)
                        {
                            lChain = new Gartetix7Migrate_ReportItemChain(lTemplateId);
                            // A null gTemplateReportItemChain means nothing was built for this id.
                            // The else-if branch then decides whether a marker row is needed.
                            if (lChain.gTemplateReportItemChain != null)
                            {
                                // Any checks existence in the database, and FirstOrDefault then
                                // fetches a single row, so when several rows share the id only the
                                // first one returned is updated. IsDeleted is not filtered, so a
                                // soft-deleted row with this id is updated in place and stays
                                // deleted.
                                if (lContext.TemplateReportItemChains.Any(s => s.Gartetix7TemplateID == lTemplateId))
                                {
                                    TemplateReportItemChain lExisting = lContext.TemplateReportItemChains.FirstOrDefault(s => s.Gartetix7TemplateID == lTemplateId);
                                    lExisting.ContentWidth = lChain.gTemplateReportItemChain.ContentWidth;
                                    lExisting.DefaultFontName = lChain.gTemplateReportItemChain.DefaultFontName;
                                    lExisting.DefaultFontSize = lChain.gTemplateReportItemChain.DefaultFontSize;
                                    lExisting.DefaultTemplate = lChain.gTemplateReportItemChain.DefaultTemplate;
                                    lExisting.FirstColumnXLocation = lChain.gTemplateReportItemChain.FirstColumnXLocation;
                                    lExisting.SecondColumnXLocation = lChain.gTemplateReportItemChain.SecondColumnXLocation;
                                    lExisting.TemplateDescription = lChain.gTemplateReportItemChain.TemplateDescription;
                                    lExisting.TemplateLong = lChain.gTemplateReportItemChain.TemplateLong;
                                    lExisting.TemplateShort = lChain.gTemplateReportItemChain.TemplateShort;
                                    lExisting.TemplateXML = lChain.gTemplateReportItemChain.TemplateXML;
                                    // The audit fields take the current user and the local time.
                                    // Gartetix7TemplateID and Gartetix7Template keep their stored
                                    // values.
                                    lExisting.LastModifiedByID = aEnvironment.CurrentUser.UserID;
                                    lExisting.LastModifiedDate = DateTime.Now;
                                    // Both child collections are loaded explicitly, so the Type
                                    // checks below run against the children stored for this chain.
                                    // Without the load, a stored child could look absent and the
                                    // built child would be added next to it.
                                    lContext.Entry(lExisting).Collection(r => r.TemplateReportItem).Load();
                                    lContext.Entry(lExisting).Collection(r => r.TemplateInvolved).Load();
                                    // All four child slots follow one rule. If the built chain has
                                    // that child, the first stored child of the same Type
                                    // (CurrentOwner or HistoricOwner) is updated, and otherwise
                                    // the built child is added. A slot the chain left null keeps
                                    // whatever is stored.
                                    if (lChain.gTemplateReportItemCurrent != null)
                                    {
                                        if (lExisting.TemplateReportItem.Any(s => s.Type == XRReportReportItemType.CurrentOwner))
                                        {
                                            var lItem = lExisting.TemplateReportItem.FirstOrDefault(s => s.Type == XRReportReportItemType.CurrentOwner);
                                            // The header fields come from lExisting, which was
                                            // just overwritten from the chain, so the child
                                            // mirrors its parent. Only TemplateXML comes from the
                                            // built child.
                                            lItem.DefaultTemplate = lExisting.DefaultTemplate;
                                            lItem.TemplateDescription = lExisting.TemplateDescription;
                                            lItem.TemplateLong = lExisting.TemplateLong;
                                            lItem.TemplateShort = lExisting.TemplateShort;
                                            lItem.TemplateXML = lChain.gTemplateReportItemCurrent.TemplateXML;
                                            lItem.LastModifiedByID = aEnvironment.CurrentUser.UserID;
                                            lItem.LastModifiedDate = DateTime.Now;
                                        }
                                        else
                                        {
                                            // The built child is added to the tracked chain's
                                            // collection, so SaveChanges inserts it under this
                                            // chain.
                                            lExisting.TemplateReportItem.Add(lChain.gTemplateReportItemCurrent);
                                        }
                                    }
                                    // HistoricOwner report item, handled by the same update-or-add
                                    // rule as the CurrentOwner slot above.
                                    if (lChain.gTemplateReportItemHistoric != null)
                                    {
                                        if (lExisting.TemplateReportItem.Any(s => s.Type == XRReportReportItemType.HistoricOwner))
                                        {
                                            var lItem = lExisting.TemplateReportItem.FirstOrDefault(s => s.Type == XRReportReportItemType.HistoricOwner);
                                            lItem.DefaultTemplate = lExisting.DefaultTemplate;
                                            lItem.TemplateDescription = lExisting.TemplateDescription;
                                            lItem.TemplateLong = lExisting.TemplateLong;
                                            lItem.TemplateShort = lExisting.TemplateShort;
                                            lItem.TemplateXML = lChain.gTemplateReportItemHistoric.TemplateXML;
                                            lItem.LastModifiedByID = aEnvironment.CurrentUser.UserID;
                                            lItem.LastModifiedDate = DateTime.Now;
                                        }
                                        else
                                        {
                                            lExisting.TemplateReportItem.Add(lChain.gTemplateReportItemHistoric);
                                        }
                                    }
                                    // Involved children also carry the four salutation texts,
                                    // which are copied from the built child together with its XML.
                                    if (lChain.gTemplateInvolvedCurrent != null)
                                    {
                                        if (lExisting.TemplateInvolved.Any(s => s.Type == XRReportReportItemType.CurrentOwner))
                                        {
                                            var lItem = lExisting.TemplateInvolved.FirstOrDefault(s => s.Type == XRReportReportItemType.CurrentOwner);
                                            lItem.DefaultTemplate = lExisting.DefaultTemplate;
                                            lItem.TemplateDescription = lExisting.TemplateDescription;
                                            lItem.TemplateLong = lExisting.TemplateLong;
                                            lItem.TemplateShort = lExisting.TemplateShort;
                                            lItem.Salutation_Female = lChain.gTemplateInvolvedCurrent.Salutation_Female;
                                            lItem.Salutation_Male = lChain.gTemplateInvolvedCurrent.Salutation_Male;
                                            lItem.Salutation_Neutral = lChain.gTemplateInvolvedCurrent.Salutation_Neutral;
                                            lItem.Salutation_Unknown = lChain.gTemplateInvolvedCurrent.Salutation_Unknown;
                                            lItem.TemplateXML = lChain.gTemplateInvolvedCurrent.TemplateXML;
                                            lItem.LastModifiedByID = aEnvironment.CurrentUser.UserID;
                                            lItem.LastModifiedDate = DateTime.Now;
                                        }
                                        else
                                        {
                                            lExisting.TemplateInvolved.Add(lChain.gTemplateInvolvedCurrent);
                                        }
                                    }
                                    // HistoricOwner involved child, with the same update-or-add
                                    // rule and salutation copy as the CurrentOwner slot above.
                                    if (lChain.gTemplateInvolvedHistoric != null)
                                    {
                                        if (lExisting.TemplateInvolved.Any(s => s.Type == XRReportReportItemType.HistoricOwner))
                                        {
                                            var lItem = lExisting.TemplateInvolved.FirstOrDefault(s => s.Type == XRReportReportItemType.HistoricOwner);
                                            lItem.DefaultTemplate = lExisting.DefaultTemplate;
                                            lItem.TemplateDescription = lExisting.TemplateDescription;
                                            lItem.TemplateLong = lExisting.TemplateLong;
                                            lItem.TemplateShort = lExisting.TemplateShort;
                                            lItem.Salutation_Female = lChain.gTemplateInvolvedHistoric.Salutation_Female;
                                            lItem.Salutation_Male = lChain.gTemplateInvolvedHistoric.Salutation_Male;
                                            lItem.Salutation_Neutral = lChain.gTemplateInvolvedHistoric.Salutation_Neutral;
                                            lItem.Salutation_Unknown = lChain.gTemplateInvolvedHistoric.Salutation_Unknown;
                                            lItem.TemplateXML = lChain.gTemplateInvolvedHistoric.TemplateXML;
                                            lItem.LastModifiedByID = aEnvironment.CurrentUser.UserID;
                                            lItem.LastModifiedDate = DateTime.Now;
                                        }
                                        else
                                        {
                                            lExisting.TemplateInvolved.Add(lChain.gTemplateInvolvedHistoric);
                                        }
                                    }
                                }
                                else
                                {
                                    // Adding the chain also adds any related entities reachable
                                    // from it, such as children the migration object attached. No
                                    // audit fields are set on this path.
                                    lContext.TemplateReportItemChains.Add(lChain.gTemplateReportItemChain);
                                }
                                // TryGetValue guards Add, which throws on a duplicate key, so an
                                // id listed twice keeps the first chain's gHeaderBold.
                                if (!lHeaderFontIsBold.TryGetValue(lTemplateId, out _))
                                {
                                    lHeaderFontIsBold.Add(lTemplateId, lChain.gHeaderBold);
                                }
                            }
                            else if (!lContext.TemplateReportItemChains.Any(s => s.Gartetix7TemplateID == lTemplateId))
                            {
                                // The marker row flags the id as a Gartetix7 template with no
                                // migrated content. Because of it, a setting whose old column id
                                // equals this id still finds a row during mapping. It is inserted
                                // only when no row with this id exists, deleted or not.
                                lContext.TemplateReportItemChains.Add(new TemplateReportItemChain()
                                {
                                    Gartetix7Template = true,
                                    Gartetix7TemplateID = lTemplateId
                                });
                            }
                        }

                        // The chapter upsert follows the column rule without child collections. On
                        // a match the header fields and TemplateXML are overwritten, otherwise the
                        // built chapter is added, and a marker row is added when nothing was
                        // built.
                        Gartetix7Migrate_Chapter lChapter = null;
                        foreach (int lTemplateId in lChapterTemplateIds)
                        {
                            lChapter = new Gartetix7Migrate_Chapter(lTemplateId);
                            if (lChapter.gTemplateChapter != null)
                            {
                                // This existence check also ignores IsDeleted, so a soft-deleted
                                // chapter with this id is updated but stays flagged as deleted.
                                if (lContext.TemplateChapters.Any(s => s.Gartetix7TemplateID == lTemplateId))
                                {
                                    TemplateChapter lExisting = lContext.TemplateChapters.FirstOrDefault(s => s.Gartetix7TemplateID == lTemplateId);
                                    lExisting.DefaultTemplate = lChapter.gTemplateChapter.DefaultTemplate;
                                    lExisting.TemplateDescription = lChapter.gTemplateChapter.TemplateDescription;
                                    lExisting.TemplateLong = lChapter.gTemplateChapter.TemplateLong;
                                    lExisting.TemplateShort = lChapter.gTemplateChapter.TemplateShort;
                                    lExisting.TemplateXML = lChapter.gTemplateChapter.TemplateXML;
                                    lExisting.LastModifiedByID = aEnvironment.CurrentUser.UserID;
                                    lExisting.LastModifiedDate = DateTime.Now;
                                }
                                else
                                {
                                    lContext.TemplateChapters.Add(lChapter.gTemplateChapter);
                                }
                            }
                            else if (!lContext.TemplateChapters.Any(s => s.Gartetix7TemplateID == lTemplateId))
                            {
                                lContext.TemplateChapters.Add(new TemplateChapter()
                                {
                                    Gartetix7Template = true,
                                    Gartetix7TemplateID = lTemplateId
                                });
                            }
                        }

                        // The participant upsert follows the same rule and also records the built
                        // row font for each id that produced a template, whether it was updated or
                        // added.
                        Gartetix7Migrate_ParticipantTemplate lParticipant = null;
                        foreach (int lTemplateId in lParticipantTemplateIds)
                        {
                            lParticipant = new Gartetix7Migrate_ParticipantTemplate(lTemplateId);
                            if (lParticipant.gTemplateParticipant != null)
                            {
                                if (lContext.TemplateParticipants.Any(s => s.Gartetix7TemplateID == lTemplateId))
                                {
                                    // Participant rows get their four salutation texts overwritten
                                    // in addition to the header fields and the XML.
                                    TemplateParticipant lExisting = lContext.TemplateParticipants.FirstOrDefault(s => s.Gartetix7TemplateID == lTemplateId);
                                    lExisting.DefaultTemplate = lParticipant.gTemplateParticipant.DefaultTemplate;
                                    lExisting.TemplateDescription = lParticipant.gTemplateParticipant.TemplateDescription;
                                    lExisting.TemplateLong = lParticipant.gTemplateParticipant.TemplateLong;
                                    lExisting.TemplateShort = lParticipant.gTemplateParticipant.TemplateShort;
                                    lExisting.Salutation_Female = lParticipant.gTemplateParticipant.Salutation_Female;
                                    lExisting.Salutation_Male = lParticipant.gTemplateParticipant.Salutation_Male;
                                    lExisting.Salutation_Neutral = lParticipant.gTemplateParticipant.Salutation_Neutral;
                                    lExisting.Salutation_Unknown = lParticipant.gTemplateParticipant.Salutation_Unknown;
                                    lExisting.TemplateXML = lParticipant.gTemplateParticipant.TemplateXML;
                                    lExisting.LastModifiedByID = aEnvironment.CurrentUser.UserID;
                                    lExisting.LastModifiedDate = DateTime.Now;
                                    // The pair is keyed by lParticipant.Gartetix7TemplateId, not
                                    // by the loop variable. The mapping phase matches this key
                                    // against each setting's Template_ParticipantsID.
                                    lParticipantFonts.Add(new Tuple<int, System.Drawing.Font>(lParticipant.Gartetix7TemplateId, lParticipant.ParticipantRowFont));
                                }
                                else
                                {
                                    lContext.TemplateParticipants.Add(lParticipant.gTemplateParticipant);
                                    lParticipantFonts.Add(new Tuple<int, System.Drawing.Font>(lParticipant.Gartetix7TemplateId, lParticipant.ParticipantRowFont));
                                }
                            }
                            else if (!lContext.TemplateParticipants.Any(s => s.Gartetix7TemplateID == lTemplateId))
                            {
                                lContext.TemplateParticipants.Add(new TemplateParticipant()
                                {
                                    Gartetix7Template = true,
                                    Gartetix7TemplateID = lTemplateId
                                });
                            }
                        }

                        // The report upsert is the only one that replaces a child collection as a
                        // whole instead of matching children by Type.
                        Gartetix7Migrate_ReportCoreData lReport = null;
                        foreach (int lTemplateId in lReportTemplateIds)
                        {
                            lReport = new Gartetix7Migrate_ReportCoreData(lTemplateId);
                            // A null gTemplateCoreData leads to the marker-row branch, as in the
                            // other three loops.
                            if (lReport.gTemplateCoreData != null)
                            {
                                if (lContext.TemplateReportCoreData.Any(s => s.Gartetix7TemplateID == lTemplateId))
                                {
                                    // Include loads the stored control dependencies with the row,
                                    // so they can be marked for deletion just below.
                                    TemplateReportCoreData lExisting = lContext.TemplateReportCoreData.Include(s => s.TemplateControlDependencies).FirstOrDefault(s => s.Gartetix7TemplateID == lTemplateId);
                                    lExisting.DefaultTemplate = lReport.gTemplateCoreData.DefaultTemplate;
                                    lExisting.TemplateDescription = lReport.gTemplateCoreData.TemplateDescription;
                                    lExisting.TemplateLong = lReport.gTemplateCoreData.TemplateLong;
                                    lExisting.TemplateShort = lReport.gTemplateCoreData.TemplateShort;
                                    if (lExisting.TemplateControlDependencies.Any())
                                    {
                                        // Enumerable.Reverse buffers the items before it yields
                                        // them, so changing entry states does not disturb the
                                        // loop. Entries marked Deleted are removed from the
                                        // database at SaveChanges, not soft-deleted like the
                                        // templates.
                                        foreach (var item in lExisting.TemplateControlDependencies.Reverse())
                                        {
                                            lContext.Entry(item).State = EntityState.Deleted;
                                        }
                                    }
                                    // The built dependency collection takes the place of the old
                                    // one, so after SaveChanges the row holds only dependencies
                                    // from this call.
                                    lExisting.TemplateControlDependencies = lReport.gTemplateCoreData.TemplateControlDependencies;
                                    lExisting.TemplateXML = lReport.gTemplateCoreData.TemplateXML;
                                    lExisting.LastModifiedByID = aEnvironment.CurrentUser.UserID;
                                    lExisting.LastModifiedDate = DateTime.Now;
                                }
                                else
                                {
                                    lContext.TemplateReportCoreData.Add(lReport.gTemplateCoreData);
                                }
                            }
                            else if (!lContext.TemplateReportCoreData.Any(s => s.Gartetix7TemplateID == lTemplateId))
                            {
                                // Marker row for a report id that built nothing, inserted only
                                // when no row with this id exists.
                                lContext.TemplateReportCoreData.Add(new TemplateReportCoreData()
                                {
                                    Gartetix7Template = true,
                                    Gartetix7TemplateID = lTemplateId
                                });
                            }
                        }

                        // The upserted rows are saved before the defaults are inserted and before
                        // the default and Gartetix7 id lookups below. Those later queries run
                        // against the database, so they would not see rows that were only added to
                        // the context.
                        lContext.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the four upsert loops or in their SaveChanges ends the
                        // call. The transaction is rolled back and false is returned, with lStatus
                        // still NoError.
                        aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", "Error during migration of Gartetix7-Templates.", ex);
                        lTransaction.Rollback();
                        lTransaction.Dispose();
                        return false;
                    }

                    try
                    {
                        // The mapping phase looks up DefaultTemplate rows in each table, so the
                        // default templates are inserted before it. The context's saved upserts
                        // are already in the database at this point.
                        TemplateManager.InsertDefaultTemplates(lContext, false);
                    }
                    catch (Exception ex)
                    {
                        // A failure here also undoes the upserts saved just before, because both
                        // share the open transaction.
                        aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", "Error during inserting of default tamplates.", ex);
                        lTransaction.Rollback();
                        lTransaction.Dispose();
                        return false;
                    }

                    // This is a deferred query, run again by the Any check and by the foreach
                    // below. It covers every setting whose IsDeleted is false.
                    var lCollections = lContext.ReportCollectionSettings.Where(s => !s.IsDeleted);

                    // The mapping branch runs when at least one live setting has all four new
                    // template ids null. It always returns, true or false, so the retire phase
                    // below runs only on a call where no live setting has all four ids null.
                    if (lCollections.Any(s => !s.TemplateReportItemChainsID.HasValue && !s.TemplateChapterID.HasValue && !s.TemplateParticipantsID.HasValue && !s.TemplateReportCoreDataID.HasValue))
                    {
                        try
                        {
                            // lIsNewFont becomes true when any completion key from v1 to v3 is
                            // already stored. It then keeps the mapping from touching the font
                            // fields.
                            bool lIsNewFont = false;
                            string lUpgradeKey = "MigrationOfTemplatesCompleted_v";
                            // Trace: lVersion 1 builds and checks key _v1, 2 checks _v2, and 3
                            // checks _v3. If none exists, lVersion becomes 4, but the key now
                            // equals _v3 and the loop stops. So exactly v1 to v3 are checked, and
                            // the bound of 100 is never reached.
                            for (int lVersion = 1; lUpgradeKey != "MigrationOfTemplatesCompleted_v3" && lVersion < 100; lVersion++)
                            {
                                lUpgradeKey = "MigrationOfTemplatesCompleted_v" + lVersion.ToString();
                                if (TableUpgrade.KeyExists(lUpgradeKey, null, lContext))
                                {
                                    lIsNewFont = true;
                                    break;
                                }
                            }

                            // A default id stays null when its table has no DefaultTemplate row.
                            // IsDeleted is not filtered here, and if several defaults exist the
                            // first one returned is used.
                            int? lDefaultItemTemplateId = null;
                            int? lDefaultChapterTemplateId = null;
                            int? lDefaultParticipantTemplateId = null;
                            int? lDefaultReportTemplateId = null;
                            if (lContext.TemplateReportItemChains.Any(s => s.DefaultTemplate)) { lDefaultItemTemplateId = lContext.TemplateReportItemChains.FirstOrDefault(s => s.DefaultTemplate).TemplateReportItemChainID; }
                            if (lContext.TemplateChapters.Any(s => s.DefaultTemplate)) { lDefaultChapterTemplateId = lContext.TemplateChapters.FirstOrDefault(s => s.DefaultTemplate).TemplateChapterID; }
                            if (lContext.TemplateParticipants.Any(s => s.DefaultTemplate)) { lDefaultParticipantTemplateId = lContext.TemplateParticipants.FirstOrDefault(s => s.DefaultTemplate).TemplateParticipantID; }
                            if (lContext.TemplateReportCoreData.Any(s => s.DefaultTemplate)) { lDefaultReportTemplateId = lContext.TemplateReportCoreData.FirstOrDefault(s => s.DefaultTemplate).TemplateReportCoreDataID; }

                            // For each of the four kinds, a setting's new id is filled only while
                            // it is null. The old id is looked up by Gartetix7TemplateID, and the
                            // table default is used when the old id is missing or matches no row.
                            // Example: Template_ColumnWidthID 12 matching a chain with
                            // TemplateReportItemChainID 40 yields 40. Old id 99 with no row yields
                            // the default, which may be null.
                            foreach (var lSetting in lCollections)
                            {
                                //column
                                if (!lSetting.TemplateReportItemChainsID.HasValue)
                                {
                                    if (lSetting.Template_ColumnWidthID.HasValue)
                                    {
                                        // This lookup does not filter IsDeleted, so a soft-deleted
                                        // row with this old id is still chosen.
                                        var lTemplate = lContext.TemplateReportItemChains.FirstOrDefault(s => s.Gartetix7TemplateID == lSetting.Template_ColumnWidthID);
                                        if (lTemplate != null)
                                        {
                                            lSetting.TemplateReportItemChainsID = lTemplate.TemplateReportItemChainID;
                                        }
                                        else
                                        {
                                            lSetting.TemplateReportItemChainsID = lDefaultItemTemplateId;
                                        }
                                    }
                                    else
                                    {
                                        lSetting.TemplateReportItemChainsID = lDefaultItemTemplateId;
                                    }
                                }

                                //chapterheader
                                if (!lSetting.TemplateChapterID.HasValue)
                                {
                                    if (lSetting.Template_ChapterHeaderID.HasValue)
                                    {
                                        var lTemplate = lContext.TemplateChapters.FirstOrDefault(s => s.Gartetix7TemplateID == lSetting.Template_ChapterHeaderID);
                                        if (lTemplate != null)
                                        {
                                            lSetting.TemplateChapterID = lTemplate.TemplateChapterID;
                                        }
                                        else
                                        {
                                            lSetting.TemplateChapterID = lDefaultChapterTemplateId;
                                        }
                                    }
                                    else
                                    {
                                        lSetting.TemplateChapterID = lDefaultChapterTemplateId;
                                    }
                                }

                                //participant
                                if (!lSetting.TemplateParticipantsID.HasValue)
                                {
                                    // Matched participant settings also get their mailing font
                                    // here. The branches below differ only in where that font
                                    // comes from.
                                    if (lSetting.Template_ParticipantsID.HasValue)
                                    {
                                        var lTemplate = lContext.TemplateParticipants.FirstOrDefault(s => s.Gartetix7TemplateID == lSetting.Template_ParticipantsID);
                                        if (lTemplate != null)
                                        {
                                            lSetting.TemplateParticipantsID = lTemplate.TemplateParticipantID;

                                            // Fonts are written only while no completion key
                                            // exists. A recorded pair for the old id supplies the
                                            // font name and size. With no such pair, or no pairs
                                            // at all, the setting gets Calibri at size 9.
                                            if (!lIsNewFont)
                                            {
                                                if (lParticipantFonts.Any())
                                                {
                                                    // Item1 is an int and Template_ParticipantsID is a
                                                    // nullable int. Equality holds only when the
                                                    // nullable has a value equal to Item1, which the
                                                    // HasValue check above guarantees here.
                                                    var lItem = lParticipantFonts.FirstOrDefault(s => s.Item1 == lSetting.Template_ParticipantsID);
                                                    if (lItem != null)
                                                    {
                                                        var lFont = lItem.Item2;
                                                        lSetting.Font_ParticipantMailing_FontName = lFont.Name;
                                                        lSetting.Font_ParticipantMailing_Size = lFont.Size;
                                                    }
                                                    else
                                                    {
                                                        lSetting.Font_ParticipantMailing_FontName = "Calibri";
                                                        lSetting.Font_ParticipantMailing_Size = 9;
                                                    }
                                                }
                                                else
                                                {
                                                    lSetting.Font_ParticipantMailing_FontName = "Calibri";
                                                    lSetting.Font_ParticipantMailing_Size = 9;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // When the old participant id matches no row, the
                                            // setting gets the participant default, and the font
                                            // is reset to Calibri 9 unless a completion key
                                            // exists.
                                            lSetting.TemplateParticipantsID = lDefaultParticipantTemplateId;
                                            if (!lIsNewFont)
                                            {
                                                lSetting.Font_ParticipantMailing_FontName = "Calibri";
                                                lSetting.Font_ParticipantMailing_Size = 9;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        lSetting.TemplateParticipantsID = lDefaultParticipantTemplateId;
                                        if (!lIsNewFont)
                                        {
                                            lSetting.Font_ParticipantMailing_FontName = "Calibri";
                                            lSetting.Font_ParticipantMailing_Size = 9;
                                        }
                                    }
                                }

                                //report
                                if (!lSetting.TemplateReportCoreDataID.HasValue)
                                {
                                    // The report mapping uses the same lookup-then-default rule as
                                    // the column and chapter kinds.
                                    if (lSetting.Template_ReportID.HasValue)
                                    {
                                        var lTemplate = lContext.TemplateReportCoreData.FirstOrDefault(s => s.Gartetix7TemplateID == lSetting.Template_ReportID);
                                        if (lTemplate != null)
                                        {
                                            lSetting.TemplateReportCoreDataID = lTemplate.TemplateReportCoreDataID;
                                        }
                                        else
                                        {
                                            lSetting.TemplateReportCoreDataID = lDefaultReportTemplateId;
                                        }
                                    }
                                    else
                                    {
                                        lSetting.TemplateReportCoreDataID = lDefaultReportTemplateId;
                                    }
                                }

                                // Without a completion key, this flag is set on every live setting
                                // the loop visits, including settings whose four ids were all
                                // filled already.
                                if (!lIsNewFont)
                                {
                                    lSetting.Font_ShortAndCode_Bold = true;
                                }
                            }

                            // The mapped ids are saved first, then the v3 key is stored once. The
                            // next call finds that key, so lIsNewFont is true and the fonts and
                            // the bold flag are left alone.
                            lContext.SaveChanges();
                            string lCompletedKey = "MigrationOfTemplatesCompleted_v3";
                            if (!TableUpgrade.KeyExists(lCompletedKey, null, lContext))
                            {
                                TableUpgrade.AddKey(lCompletedKey, null, false, lContext);
                            }
                            // Commits the whole call here and returns; the retire phase is not
                            // reached in this call.
                            lContext.CommitAndDispose(lTransaction);
                            return true;
                        }
                        catch (Exception ex)
                        {
                            // A mapping failure rolls back everything done in this call, including
                            // the saved upserts and the default templates.
                            aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", "Error during matching of Gartetix7-TemplateIDs to GartetixX-TemplateIDs for ReportCollection.", ex);
                            lTransaction.Rollback();
                            lTransaction.Dispose();
                            return false;
                        }
                    }

                    // The retire phase handles the four tables in turn. It flags rows as deleted,
                    // repoints the settings that used them and queues one work log entry per row.
                    // All of it is saved and committed at the end.
                    try
                    {
                        //delete templates which no longer exist in Gartetix7
                        //ReportItemTemplates
                        var lItems = lContext.TemplateReportItemChains.Include(s => s.TemplateReportItem).Include(s => s.TemplateInvolved);
                        // A live row is retired in either of two cases. The first is that its
                        // old-system id is no longer among the ids collected at the start. The
                        // second is that it has no old-system id while more than one live default
                        // exists in the table. That count covers the whole table, so when it is
                        // above one, every row without an old-system id is selected, including
                        // inserted defaults.
                        var lItemList = lItems.Where(s => !s.IsDeleted && ((s.Gartetix7TemplateID.HasValue && !lColumnTemplateIds.Contains(s.Gartetix7TemplateID.Value)) || (!s.Gartetix7TemplateID.HasValue && lContext.TemplateReportItemChains.Where(x => x.DefaultTemplate && !x.IsDeleted).Count() > 1))).ToList();
                        // lDeletedIds holds the ids being retired in the current table. The
                        // IsDeleted flags set below are not saved yet, so database queries for a
                        // replacement still see these rows as live and must exclude them through
                        // this list.
                        List<int> lDeletedIds = new List<int>();
                        if (lItemList.Any())
                        {
                            lDeletedIds = lItemList.Select(s => s.TemplateReportItemChainID).ToList();
                        }

                        // Children of a retired chain are soft-deleted along with it, through the
                        // collections that Include loaded. DeletedByID records the current user.
                        foreach (var lTemplate in lItemList)
                        {
                            if (lTemplate.TemplateReportItem != null)
                            {
                                foreach (var item in lTemplate.TemplateReportItem)
                                {
                                    item.IsDeleted = true;
                                    item.DeletedByID = aEnvironment.CurrentUser.UserID;
                                }
                            }

                            if (lTemplate.TemplateInvolved != null)
                            {
                                foreach (var item in lTemplate.TemplateInvolved)
                                {
                                    item.IsDeleted = true;
                                    item.DeletedByID = aEnvironment.CurrentUser.UserID;
                                }
                            }

                            lTemplate.IsDeleted = true;
                            lTemplate.DeletedByID = aEnvironment.CurrentUser.UserID;

                            //replace deleted templates in CollectionSettings
                            var lUpdatedCollections = new List<int>();
                            // A replacement is sought only when some setting in the database,
                            // deleted or not, still points at this chain.
                            if (lContext.ReportCollectionSettings.Any(s => s.TemplateReportItemChainsID == lTemplate.TemplateReportItemChainID))
                            {
                                int lTemplateId = 0;
                                // The replacement order is first a live default that is not being
                                // retired, then any live row that is not being retired. Using the
                                // fallback sets lStatus to ReportItemTemplateNoDefault, yet the
                                // call can still return true.
                                var lDefaultTemplate = lContext.TemplateReportItemChains.FirstOrDefault(s => s.DefaultTemplate == true && s.IsDeleted == false && !lDeletedIds.Contains(s.TemplateReportItemChainID));
                                if (lDefaultTemplate == null)
                                {
                                    aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", ErrorLogger.ErrorCode(ErrorCodes.TEMPLATE_MIGRATION_NO_DEFAULT_ITEMTEMPLATE) + " No Default ReportItem-Template found. Fallback to FirstOrDefault.");
                                    lStatus = Status_TemplateMigration.ReportItemTemplateNoDefault;
                                    var lAnyTemplate = lContext.TemplateReportItemChains.FirstOrDefault(s => s.IsDeleted == false && !lDeletedIds.Contains(s.TemplateReportItemChainID));
                                    // When no usable row is left, the call returns false without
                                    // calling Rollback. The flags and reassignments made in this
                                    // phase are never saved, and the using blocks dispose the
                                    // transaction and the context.
                                    if (lAnyTemplate == null)
                                    {
                                        aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", ErrorLogger.ErrorCode(ErrorCodes.TEMPLATE_MIGRATION_NO_ITEMTEMPLATES) + " No ReportItem-Templates found.");
                                        lStatus = Status_TemplateMigration.NoReportItemTemplate;
                                        return false;
                                    }
                                    lTemplateId = lAnyTemplate.TemplateReportItemChainID;
                                }
                                else
                                {
                                    lTemplateId = lDefaultTemplate.TemplateReportItemChainID;
                                }
                                // Every setting that points at the retired chain moves to the
                                // chosen id, and its setting id is collected for the work log
                                // text.
                                foreach (var item in lContext.ReportCollectionSettings.Where(s => s.TemplateReportItemChainsID == lTemplate.TemplateReportItemChainID))
                                {
                                    item.TemplateReportItemChainsID = lTemplateId;
                                    lUpdatedCollections.Add(item.ReportCollectionSettingID);
                                }
                            }

                            // One work log entry is queued per retired chain with LogBulkAppend
                            // and written later by LogBulkCommit. Its text lists the moved
                            // settings or says the chain was unused.
                            if (lUpdatedCollections.Any())
                            {
                                WorkLogger.Instance.LogBulkAppend(WorkLogModule.Template, WorkLogMethod.Delete, "ReportItemTemplate deleted - Template in use by CollectionIDs: " + String.Join(",", lUpdatedCollections), lTemplate.TemplateReportItemChainID);
                            }
                            else
                            {
                                WorkLogger.Instance.LogBulkAppend(WorkLogModule.Template, WorkLogMethod.Delete, "ReportItemTemplate deleted - Template not in use", lTemplate.TemplateReportItemChainID);
                            }
                        }

                        //ChapterTemplates
                        var lChapters = lContext.TemplateChapters;
                        // Chapters use the same retire rule as chains: live rows whose old id is
                        // gone, plus every live row without an old id while more than one live
                        // default chapter exists. Chapters have no child collections to flag.
                        var lChapterList = lChapters.Where(s => !s.IsDeleted && ((s.Gartetix7TemplateID.HasValue && !lChapterTemplateIds.Contains(s.Gartetix7TemplateID.Value)) || (!s.Gartetix7TemplateID.HasValue && lContext.TemplateChapters.Where(x => x.DefaultTemplate && !x.IsDeleted).Count() > 1))).ToList();
                        if (lChapterList.Any())
                        {
                            // lDeletedIds is replaced only when chapters are retired. If the list
                            // is empty, it still holds chain ids, but the loop below does not run,
                            // so those ids are never read.
                            lDeletedIds = lChapterList.Select(s => s.TemplateChapterID).ToList();
                        }
                        foreach (var lTemplate in lChapterList)
                        {
                            lTemplate.IsDeleted = true;
                            lTemplate.DeletedByID = aEnvironment.CurrentUser.UserID;

                            //replace deleted templates in CollectionSettings
                            var lUpdatedCollections = new List<int>();
                            if (lContext.ReportCollectionSettings.Any(s => s.TemplateChapterID == lTemplate.TemplateChapterID))
                            {
                                int lTemplateId = 0;
                                // Same replacement order as for chains. The fallback sets
                                // ChapterTemplateNoDefault, and an empty table returns false with
                                // NoChapterTemplate.
                                var lDefaultTemplate = lContext.TemplateChapters.FirstOrDefault(s => s.DefaultTemplate == true && s.IsDeleted == false && !lDeletedIds.Contains(s.TemplateChapterID));
                                if (lDefaultTemplate == null)
                                {
                                    aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", ErrorLogger.ErrorCode(ErrorCodes.TEMPLATE_MIGRATION_NO_DEFAULT_CHAPTERTEMPLATE) + " No Default Chapter-Template found. Fallback to FirstOrDefault.");
                                    lStatus = Status_TemplateMigration.ChapterTemplateNoDefault;
                                    var lAnyTemplate = lContext.TemplateChapters.FirstOrDefault(s => s.IsDeleted == false && !lDeletedIds.Contains(s.TemplateChapterID));
                                    if (lAnyTemplate == null)
                                    {
                                        aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", ErrorLogger.ErrorCode(ErrorCodes.TEMPLATE_MIGRATION_NO_CHAPTERTEMPLATES) + " No Chapter-Templates found.");
                                        lStatus = Status_TemplateMigration.NoChapterTemplate;
                                        return false;
                                    }
                                    lTemplateId = lAnyTemplate.TemplateChapterID;
                                }
                                else
                                {
                                    lTemplateId = lDefaultTemplate.TemplateChapterID;
                                }
                                foreach (var item in lContext.ReportCollectionSettings.Where(s => s.TemplateChapterID == lTemplate.TemplateChapterID))
                                {
                                    item.TemplateChapterID = lTemplateId;
                                    lUpdatedCollections.Add(item.ReportCollectionSettingID);
                                }
                            }

                            if (lUpdatedCollections.Any())
                            {
                                WorkLogger.Instance.LogBulkAppend(WorkLogModule.Template, WorkLogMethod.Delete, "ChapterTemplate deleted - Template in use by CollectionIDs: " + String.Join(",", lUpdatedCollections), lTemplate.TemplateChapterID);
                            }
                            else
                            {
                                WorkLogger.Instance.LogBulkAppend(WorkLogModule.Template, WorkLogMethod.Delete, "ChapterTemplate deleted - Template not in use", lTemplate.TemplateChapterID);
                            }
                        }

                        //ParticipantTemplates
                        var lParticipants = lContext.TemplateParticipants;
                        // Participants use the same retire rule. Marker rows added earlier are
                        // kept, because their old ids are still in lParticipantTemplateIds.
                        var lParticipantList = lParticipants.Where(s => !s.IsDeleted && ((s.Gartetix7TemplateID.HasValue && !lParticipantTemplateIds.Contains(s.Gartetix7TemplateID.Value)) || (!s.Gartetix7TemplateID.HasValue && lContext.TemplateParticipants.Where(x => x.DefaultTemplate && !x.IsDeleted).Count() > 1))).ToList();
                        if (lParticipantList.Any())
                        {
                            lDeletedIds = lParticipantList.Select(s => s.TemplateParticipantID).ToList();
                        }
                        foreach (var lTemplate in lParticipantList)
                        {
                            lTemplate.IsDeleted = true;
                            lTemplate.DeletedByID = aEnvironment.CurrentUser.UserID;

                            //replace deleted templates in CollectionSettings
                            var lUpdatedCollections = new List<int>();
                            if (lContext.ReportCollectionSettings.Any(s => s.TemplateParticipantsID == lTemplate.TemplateParticipantID))
                            {
                                int lTemplateId = 0;
                                // Same replacement order again. The fallback sets
                                // ParticipantTemplateNoDefault, and an empty table returns false
                                // with NoParticipantTemplate.
                                var lDefaultTemplate = lContext.TemplateParticipants.FirstOrDefault(s => s.DefaultTemplate == true && s.IsDeleted == false && !lDeletedIds.Contains(s.TemplateParticipantID));
                                if (lDefaultTemplate == null)
                                {
                                    aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", ErrorLogger.ErrorCode(ErrorCodes.TEMPLATE_MIGRATION_NO_DEFAULT_PARTICIPANTTEMPLATE) + " No Default Participant-Template found. Fallback to FirstOrDefault.");
                                    lStatus = Status_TemplateMigration.ParticipantTemplateNoDefault;
                                    var lAnyTemplate = lContext.TemplateParticipants.FirstOrDefault(s => s.IsDeleted == false && !lDeletedIds.Contains(s.TemplateParticipantID));
                                    if (lAnyTemplate == null)
                                    {
                                        aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", ErrorLogger.ErrorCode(ErrorCodes.TEMPLATE_MIGRATION_NO_PARTICIPANTTEMPLATES) + " No Participant-Templates found.");
                                        lStatus = Status_TemplateMigration.NoParticipantTemplate;
                                        return false;
                                    }
                                    lTemplateId = lAnyTemplate.TemplateParticipantID;
                                }
                                else
                                {
                                    lTemplateId = lDefaultTemplate.TemplateParticipantID;
                                }
                                foreach (var item in lContext.ReportCollectionSettings.Where(s => s.TemplateParticipantsID == lTemplate.TemplateParticipantID))
                                {
                                    item.TemplateParticipantsID = lTemplateId;
                                    lUpdatedCollections.Add(item.ReportCollectionSettingID);
                                }
                            }

                            if (lUpdatedCollections.Any())
                            {
                                WorkLogger.Instance.LogBulkAppend(WorkLogModule.Template, WorkLogMethod.Delete, "ParticipantTemplate deleted - Template in use by CollectionIDs: " + String.Join(",", lUpdatedCollections), lTemplate.TemplateParticipantID);
                            }
                            else
                            {
                                WorkLogger.Instance.LogBulkAppend(WorkLogModule.Template, WorkLogMethod.Delete, "ParticipantTemplate deleted - Template not in use", lTemplate.TemplateParticipantID);
                            }
                        }

                        //ReportTemplates
                        var lReports = lContext.TemplateReportCoreData.Include(s => s.TemplateControlDependencies);
                        // Report rows are loaded with their control dependencies, and the retire
                        // rule matches the other three tables.
                        var lReportList = lReports.Where(s => !s.IsDeleted && ((s.Gartetix7TemplateID.HasValue && !lReportTemplateIds.Contains(s.Gartetix7TemplateID.Value)) || (!s.Gartetix7TemplateID.HasValue && lContext.TemplateReportCoreData.Where(x => x.DefaultTemplate && !x.IsDeleted).Count() > 1))).ToList();
                        if (lReportList.Any())
                        {
                            lDeletedIds = lReportList.Select(s => s.TemplateReportCoreDataID).ToList();
                        }
                        foreach (var lTemplate in lReportList)
                        {
                            if (lTemplate.TemplateControlDependencies != null)
                            {
                                if (lTemplate.TemplateControlDependencies.Any())
                                {
                                    // Control dependencies of a retired report are deleted
                                    // outright, while the report row itself is only flagged.
                                    foreach (var item in lTemplate.TemplateControlDependencies.Reverse())
                                    {
                                        lContext.Entry(item).State = EntityState.Deleted;
                                    }
                                }
                            }

                            lTemplate.IsDeleted = true;
                            lTemplate.DeletedByID = aEnvironment.CurrentUser.UserID;

                            //replace deleted templates in CollectionSettings
                            var lUpdatedCollections = new List<int>();
                            if (lContext.ReportCollectionSettings.Any(s => s.TemplateReportCoreDataID == lTemplate.TemplateReportCoreDataID))
                            {
                                int lTemplateId = 0;
                                // The fallback sets ReportTemplateNoDefault, and an empty table
                                // returns false with NoReportTemplate, as in the other tables.
                                var lDefaultTemplate = lContext.TemplateReportCoreData.FirstOrDefault(s => s.DefaultTemplate == true && s.IsDeleted == false && !lDeletedIds.Contains(s.TemplateReportCoreDataID));
                                if (lDefaultTemplate == null)
                                {
                                    aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", ErrorLogger.ErrorCode(ErrorCodes.TEMPLATE_MIGRATION_NO_DEFAULT_REPORTTEMPLATE) + " No Default ReportCoreData-Template found. Fallback to FirstOrDefault.");
                                    lStatus = Status_TemplateMigration.ReportTemplateNoDefault;
                                    var lAnyTemplate = lContext.TemplateReportCoreData.FirstOrDefault(s => s.IsDeleted == false && !lDeletedIds.Contains(s.TemplateReportCoreDataID));
                                    if (lAnyTemplate == null)
                                    {
                                        aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", ErrorLogger.ErrorCode(ErrorCodes.TEMPLATE_MIGRATION_NO_REPORTTEMPLATES) + " No ReportCoreData-Templates found.");
                                        lStatus = Status_TemplateMigration.NoReportTemplate;
                                        return false;
                                    }
                                    lTemplateId = lAnyTemplate.TemplateReportCoreDataID;
                                }
                                else
                                {
                                    lTemplateId = lDefaultTemplate.TemplateReportCoreDataID;
                                }
                                foreach (var item in lContext.ReportCollectionSettings.Where(s => s.TemplateReportCoreDataID == lTemplate.TemplateReportCoreDataID))
                                {
                                    item.TemplateReportCoreDataID = lTemplateId;
                                    lUpdatedCollections.Add(item.ReportCollectionSettingID);
                                }
                            }

                            if (lUpdatedCollections.Any())
                            {
                                WorkLogger.Instance.LogBulkAppend(WorkLogModule.Template, WorkLogMethod.Delete, "ReportCoreDataTemplate deleted - Template in use by CollectionIDs: " + String.Join(",", lUpdatedCollections), lTemplate.TemplateReportCoreDataID);
                            }
                            else
                            {
                                WorkLogger.Instance.LogBulkAppend(WorkLogModule.Template, WorkLogMethod.Delete, "ReportCoreDataTemplate deleted", lTemplate.TemplateReportCoreDataID);
                            }
                        }

                        // One SaveChanges writes the flags, reassignments and dependency deletions
                        // of all four tables. LogBulkCommit then receives the same context before
                        // the transaction commits.
                        lContext.SaveChanges();
                        WorkLogger.Instance.LogBulkCommit(aEnvironment, lContext);
                        lContext.CommitAndDispose(lTransaction);
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the retire phase rolls back this call's upserts and
                        // default insertions as well.
                        aEnvironment.Log(ErrorLogLevel.Error, "MigrateGartetix7Templates.MigrateAllGartetix7Templates", "Error during deleting of Templates which were deleted in Gartetix7.", ex);
                        lTransaction.Rollback();
                        lTransaction.Dispose();
                        return false;
                    }

                    // Reached only after the retire phase has committed; lStatus may still hold a
                    // ...NoDefault value from a fallback.
                    return true;
                }
            }
        }
    }
}
