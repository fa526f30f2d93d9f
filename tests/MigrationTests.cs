/*
 * Checks how old template rows from BBLEvw_Verwaltung and BBLEih_Inhalt are migrated into the new
 * template tables and how ReportCollectionSetting rows are linked to them. Each test runs Migrate,
 * often changes old or migrated rows with raw SQL through Execute, runs Migrate again, and then
 * reads the result through a new Entities context. The tests cover a first run, a repeat run that
 * updates rows in place, and retiring templates whose old rows are gone, with or without a live
 * default left. Migrate gives a bool result and an out status, and the tests always assert the two
 * together.
 */
using System.Linq;
using Gartetix.GartetixX.Data;
using Xunit;

namespace Gartetix.GartetixX.Tests
{
    /// <summary>
    /// MigrateGartetix7Templates: first run, run again, retire (jobs 1 to 3).
    /// </summary>
    public class MigrationTests : DatabaseTest
    {
        [Fact]
        public void FirstRunMigratesInsertsDefaultsAndLinksCollections()
        {
            // A plain successful run pairs true with NoError; the last test shows that false pairs
            // with a failure status.
            Assert.True(Migrate(out Status_TemplateMigration lStatus));
            Assert.Equal(Status_TemplateMigration.NoError, lStatus);

            // A new context created after Migrate returns reads what the migration wrote to the
            // database, not entities tracked during the run.
            using (Entities lContext = CurrentState.GetDefaultEntities(false))
            {
                // Include loads the items and involved rows in the same query, so the counts below
                // come from the database rather than from lazy loading.
                TemplateReportItemChain lChain = lContext.TemplateReportItemChains.Include("TemplateReportItem").Include("TemplateInvolved").Single(s => s.Gartetix7TemplateID == 20);
                Assert.Contains("xrPanelReportItemPageHeader_HeaderPanel", lChain.TemplateXML);
                // Sorting by type makes the check independent of row order: the chain holds
                // exactly one CurrentOwner item and one HistoricOwner item.
                Assert.Equal(new[] { XRReportReportItemType.CurrentOwner, XRReportReportItemType.HistoricOwner }, lChain.TemplateReportItem.Select(s => s.Type).OrderBy(s => s));
                Assert.Equal(2, lChain.TemplateInvolved.Count);
                TemplateChapter lChapter = lContext.TemplateChapters.Single(s => s.Gartetix7TemplateID == 10);
                TemplateParticipant lParticipant = lContext.TemplateParticipants.Single(s => s.Gartetix7TemplateID == 30);
                TemplateReportCoreData lReport = lContext.TemplateReportCoreData.Single(s => s.Gartetix7TemplateID == 40);
                // The chapter, participant and report core data templates must all hold XML text
                // that starts with a declaration.
                Assert.All(new[] { lChapter.TemplateXML, lParticipant.TemplateXML, lReport.TemplateXML }, s => Assert.StartsWith("<?xml", s));
                // 7 is the user id the migration records here, and the same id appears later as
                // LastModifiedByID, DeletedByID and the work log UserID.
                Assert.Equal(7, lChapter.CreatedByID);

                // The built-in defaults have no old id.
                Assert.Equal(1, lContext.TemplateReportItemChains.Count(s => s.DefaultTemplate && s.Gartetix7TemplateID == null));
                // Single throws on zero or several matches, so exactly one built-in default
                // participant must exist.
                TemplateParticipant lDefaultParticipant = lContext.TemplateParticipants.Single(s => s.DefaultTemplate && s.Gartetix7TemplateID == null);
                Assert.Equal(1, lContext.TemplateChapters.Count(s => s.Gartetix7TemplateID == null));
                Assert.Equal(1, lContext.TemplateReportCoreData.Count(s => s.Gartetix7TemplateID == null));

                // Matched by old id, with the font of the migrated participant template.
                ReportCollectionSetting lMatched = lContext.ReportCollectionSettings.Find(1);
                // Collection 1 must point at each of the four migrated templates, not at the
                // built-in ones.
                Assert.Equal(lChain.TemplateReportItemChainID, lMatched.TemplateReportItemChainsID);
                Assert.Equal(lChapter.TemplateChapterID, lMatched.TemplateChapterID);
                Assert.Equal(lParticipant.TemplateParticipantID, lMatched.TemplateParticipantsID);
                Assert.Equal(lReport.TemplateReportCoreDataID, lMatched.TemplateReportCoreDataID);
                Assert.Equal("DejaVu Sans", lMatched.Font_ParticipantMailing_FontName);
                Assert.Equal(11, lMatched.Font_ParticipantMailing_Size);
                Assert.True(lMatched.Font_ShortAndCode_Bold);

                // Old ids that are gone fall back to the first default, with Calibri 9.
                ReportCollectionSetting lUnmatched = lContext.ReportCollectionSettings.Find(2);
                // The fallback chapter is the migrated chapter 10, but the fallback participant is
                // the built-in default, so which template counts as the first default differs by
                // template kind.
                Assert.Equal(lChapter.TemplateChapterID, lUnmatched.TemplateChapterID);
                Assert.Equal(lDefaultParticipant.TemplateParticipantID, lUnmatched.TemplateParticipantsID);
                Assert.Equal("Calibri", lUnmatched.Font_ParticipantMailing_FontName);
                Assert.Equal(9, lUnmatched.Font_ParticipantMailing_Size);

                // A deleted collection is left alone.
                Assert.Null(lContext.ReportCollectionSettings.Find(3).TemplateChapterID);
                // This key in the upgrade table marks that the run completed; the repeat test
                // checks that it is not written a second time.
                Assert.True(TableUpgrade.KeyExists("MigrationOfTemplatesCompleted_v3", null, lContext));
            }
        }

        [Fact]
        public void RunAgainUpdatesInPlaceAndKeepsUserFonts()
        {
            Assert.True(Migrate(out _));
            // Renames old chapter 10 and changes the code of old template 20, then clears every
            // link of collection 1 and gives it user font values.
            Execute("UPDATE BBLEvw_Verwaltung SET LEvw_Bezeichnung = 'Kapitel neu' WHERE LEvw_ID = 10;" +
                    "UPDATE BBLEvw_Verwaltung SET LEvw_Code = 'SP2' WHERE LEvw_ID = 20;" +
                    "UPDATE ReportCollectionSetting SET TemplateChapterID = NULL, TemplateReportItemChainsID = NULL, TemplateParticipantsID = NULL, TemplateReportCoreDataID = NULL," +
                    " Font_ParticipantMailing_FontName = 'User Font', Font_ParticipantMailing_Size = 20, Font_ShortAndCode_Bold = 0 WHERE ReportCollectionSettingID = 1;");

            Assert.True(Migrate(out Status_TemplateMigration lStatus));
            Assert.Equal(Status_TemplateMigration.NoError, lStatus);

            using (Entities lContext = CurrentState.GetDefaultEntities(false))
            {
                // The new name lands in TemplateLong of the chapter that already exists, and
                // Single would throw if the second run had inserted a copy.
                Assert.Equal("Kapitel neu", lContext.TemplateChapters.Single(s => s.Gartetix7TemplateID == 10).TemplateLong);
                TemplateReportItemChain lChain = lContext.TemplateReportItemChains.Include("TemplateReportItem").Include("TemplateInvolved").Single(s => s.Gartetix7TemplateID == 20);
                // The counts stay at two items and two involved rows, so the second run updated
                // these rows instead of adding new ones.
                Assert.Equal(2, lChain.TemplateReportItem.Count);
                Assert.Equal(2, lChain.TemplateInvolved.Count);
                // The changed code is copied into TemplateShort of every item, and
                // LastModifiedByID records the same user 7.
                Assert.All(lChain.TemplateReportItem, s => Assert.Equal("SP2", s.TemplateShort));
                Assert.All(lChain.TemplateReportItem, s => Assert.Equal(7, s.LastModifiedByID));
                Assert.Equal(1, lContext.TemplateParticipants.Count(s => s.Gartetix7TemplateID == 30));
                Assert.Equal(5, lContext.TemplateControlDependencies.Count());

                ReportCollectionSetting lCollection = lContext.ReportCollectionSettings.Find(1);
                // The links that were cleared are filled again from the old ids.
                Assert.Equal(lChain.TemplateReportItemChainID, lCollection.TemplateReportItemChainsID);
                // The user's font values survive the second run, while the links are reassigned.
                Assert.Equal("User Font", lCollection.Font_ParticipantMailing_FontName);
                Assert.Equal(20, lCollection.Font_ParticipantMailing_Size);
                Assert.False(lCollection.Font_ShortAndCode_Bold);
                // A single TableUpgrade row shows that the completion key was not inserted again.
                Assert.Equal(1, lContext.TableUpgrades.Count());
            }
        }

        [Fact]
        public void RetireMovesCollectionsToTheDefaultAndWritesTheWorkLog()
        {
            // Template 20 is no default, so the built-in default stays the one live default.
            Execute("UPDATE BBLEvw_Verwaltung SET LEvw_i02 = 0 WHERE LEvw_ID = 20;");
            Assert.True(Migrate(out _));
            // Removes old ids 20 to 23 from both old tables, so the migrated chain for id 20 has
            // no source left.
            Execute("DELETE FROM BBLEih_Inhalt WHERE LEih_LEvw_ID BETWEEN 20 AND 23; DELETE FROM BBLEvw_Verwaltung WHERE LEvw_ID BETWEEN 20 AND 23;");

            Assert.True(Migrate(out Status_TemplateMigration lStatus));
            Assert.Equal(Status_TemplateMigration.NoError, lStatus);

            using (Entities lContext = CurrentState.GetDefaultEntities(false))
            {
                // The retired chain is still in the table, marked as deleted together with its
                // items and involved rows instead of being removed.
                TemplateReportItemChain lRetired = lContext.TemplateReportItemChains.Include("TemplateReportItem").Include("TemplateInvolved").Single(s => s.Gartetix7TemplateID == 20);
                Assert.True(lRetired.IsDeleted);
                Assert.Equal(7, lRetired.DeletedByID);
                Assert.All(lRetired.TemplateReportItem, s => Assert.True(s.IsDeleted));
                Assert.All(lRetired.TemplateInvolved, s => Assert.True(s.IsDeleted));
                TemplateReportItemChain lDefault = lContext.TemplateReportItemChains.Single(s => s.Gartetix7TemplateID == null);
                Assert.False(lDefault.IsDeleted);
                // Collection 1 has moved from the retired chain to the built-in default chain.
                Assert.Equal(lDefault.TemplateReportItemChainID, lContext.ReportCollectionSettings.Find(1).TemplateReportItemChainsID);

                // The log entry is found through the retired chain id as ReferenceID and its text
                // prefix.
                WorkLog lLog = lContext.WorkLogs.Single(s => s.ReferenceID == lRetired.TemplateReportItemChainID && s.Text.StartsWith("ReportItemTemplate"));
                // The text lists the ids of the collections that used the template, here only
                // collection 1.
                Assert.Equal("ReportItemTemplate deleted - Template in use by CollectionIDs: 1", lLog.Text);
                Assert.Equal(7, lLog.UserID);
                Assert.Equal(Log.WorkLogMethod.Delete, lLog.Method);
            }
        }

        [Fact]
        public void RetireWithoutDefaultFallsBackToTheFirstLiveTemplate()
        {
            Assert.True(Migrate(out _));
            // The built-in default is gone too, so no live default is left.
            Execute("DELETE FROM BBLEih_Inhalt WHERE LEih_LEvw_ID = 10; DELETE FROM BBLEvw_Verwaltung WHERE LEvw_ID = 10;" +
                    "UPDATE TemplateChapter SET IsDeleted = 1 WHERE Gartetix7TemplateID IS NULL;");

            // The run still returns true, and the status ChapterTemplateNoDefault reports that no
            // live default chapter was found.
            Assert.True(Migrate(out Status_TemplateMigration lStatus));
            Assert.Equal(Status_TemplateMigration.ChapterTemplateNoDefault, lStatus);

            using (Entities lContext = CurrentState.GetDefaultEntities(false))
            {
                Assert.True(lContext.TemplateChapters.Single(s => s.Gartetix7TemplateID == 10).IsDeleted);
                // With no live default left, collection 1 falls back to the chapter migrated from
                // old id 11.
                Assert.Equal(lContext.TemplateChapters.Single(s => s.Gartetix7TemplateID == 11).TemplateChapterID, lContext.ReportCollectionSettings.Find(1).TemplateChapterID);
            }
        }

        [Fact]
        public void RetireWithNothingLeftReturnsFalseAndRollsBack()
        {
            Assert.True(Migrate(out _));
            // Deletes old id 40 and marks the built-in report core data as deleted, so no live
            // report template remains.
            Execute("DELETE FROM BBLEvw_Verwaltung WHERE LEvw_ID = 40; UPDATE TemplateReportCoreData SET IsDeleted = 1 WHERE Gartetix7TemplateID IS NULL;");

            // With nothing to fall back on, Migrate returns false and sets NoReportTemplate.
            Assert.False(Migrate(out Status_TemplateMigration lStatus));
            Assert.Equal(Status_TemplateMigration.NoReportTemplate, lStatus);

            using (Entities lContext = CurrentState.GetDefaultEntities(false))
            {
                // The migrated template 40 is still not marked as deleted, so the retire step was
                // rolled back along with the rest of the failed run.
                Assert.False(lContext.TemplateReportCoreData.Single(s => s.Gartetix7TemplateID == 40).IsDeleted);
            }
        }
    }
}
