using System.Linq;
using System.Xml.Linq;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Migration;
using Xunit;

namespace Gartetix.GartetixX.Tests
{
    /// <summary>
    /// The layouts that the Gartetix7Migrate_* reports build from old templates (jobs 4 to 8).
    /// </summary>
    public class LayoutTests : DatabaseTest
    {
        /// <summary>
        /// Invariant culture, so "12.5" parses the same on any machine.
        /// </summary>
        private static float Number(XElement aControl, string aAttribute)
        {
            return float.Parse((string)aControl.Attribute(aAttribute), System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string[] Names(XElement aParent)
        {
            // The names come back in document order, so the comparisons also check the order of
            // the controls.
            return aParent.Element("Controls").Elements().Select(s => (string)s.Attribute("Name")).ToArray();
        }

        [Fact]
        public void ReportItemChainLayout()
        {
            Gartetix7Migrate_ReportItemChain lChain = new Gartetix7Migrate_ReportItemChain(20);
            TemplateReportItemChain lTemplate = lChain.gTemplateReportItemChain;
            string lXml = lTemplate.TemplateXML;

            // The column of width 1 gets no control; the last header label is right-aligned.
            XElement lPanel = Control(lXml, "xrPanelReportItemPageHeader_HeaderPanel");
            // The labels follow the column order.
            Assert.Equal(new[] { "xrLabelReportItemPageHeader_LabelVersion", "xrLabelReportItemPageHeader_LabelShort", "xrLabelReportItemPageHeader_LabelDueDate" }, Names(lPanel));
            Assert.Null(Control(lXml, "xrLabelReportItemPageHeader_LabelAttributeShort"));
            Assert.Equal("TopRight", (string)Control(lXml, "xrLabelReportItemPageHeader_LabelDueDate").Attribute("TextAlignment"));
            Assert.Equal("#FFC0C0C0", (string)lPanel.Attribute("BackColor"));
            Assert.True(Number(lPanel, "Height") > 0);

            // One localization binding per language with a text (the English short caption is blank).
            Assert.Equal(new[] { "gartetixX_German=Nr.", "gartetixX_English=No." }, Bindings(Control(lXml, "xrLabelReportItemPageHeader_LabelVersion")));
            Assert.Equal(new[] { "gartetixX_German=Punkt" }, Bindings(Control(lXml, "xrLabelReportItemPageHeader_LabelShort")));

            // Content labels, then the status label from the summed widths (300 + 500) to 1760.
            Assert.Equal(new[] { "Text=[ReportItemShort]" }, Bindings(Control(lXml, "xrLabelReportItem_LabelShort")));
            XElement lStatus = Control(lXml, "xrLabelReportItem_LabelStatus");
            // 800 is the sum of the two column widths before it, 300 + 500.
            Assert.Equal(800, Number(lStatus, "X"));
            // 960 = 1760 - 800, so the label ends at the right edge of 1760.
            Assert.Equal(960, Number(lStatus, "Width"));
            Assert.NotNull(Control(lXml, "xrSubreport_ReportItemCurrentContent"));

            Assert.Equal(0, lTemplate.FirstColumnXLocation);
            Assert.Equal(350, lTemplate.SecondColumnXLocation);
            Assert.Equal(1200, lTemplate.ContentWidth);
            Assert.Equal("DejaVu Sans", lTemplate.DefaultFontName);
            Assert.Equal(10, lTemplate.DefaultFontSize);
            Assert.Equal("Spalten Inhalt", lTemplate.TemplateLong);
            Assert.True(lTemplate.DefaultTemplate);
            // Assert.Equal compares the sequences in order, so the current owner must come first.
            Assert.Equal(new[] { XRReportReportItemType.CurrentOwner, XRReportReportItemType.HistoricOwner }, lTemplate.TemplateReportItem.Select(s => s.Type));
            Assert.Equal(new[] { XRReportReportItemType.CurrentOwner, XRReportReportItemType.HistoricOwner }, lTemplate.TemplateInvolved.Select(s => s.Type));
        }

        [Fact]
        public void ReportItemChainSecondColumnFallsBackToTheFirstColumnWidth()
        {
            // Every change to the old tables is followed by ReloadTemplates before a layout is
            // built again.
            Execute("UPDATE BBLEih_Inhalt SET LEih_d08 = 1 WHERE LEih_ID = 201;");
            TemplateManager.ReloadTemplates();

            // The second column now starts at 300, the first column's width, instead of 350.
            Assert.Equal(300, new Gartetix7Migrate_ReportItemChain(20).gTemplateReportItemChain.SecondColumnXLocation);
        }

        [Fact]
        public void ReportItemAndInvolvedLayout()
        {
            Gartetix7Migrate_ReportItem lItem = new Gartetix7Migrate_ReportItem(20, true, XRReportReportItemType.CurrentOwner);
            string lXml = lItem.gTemplateReportItemContent.TemplateXML;
            Assert.Equal(XRReportReportItemType.CurrentOwner, lItem.gTemplateReportItemContent.Type);

            // The date label below the images subreport, the content on the same line.
            XElement lDate = Control(lXml, "xrLabelReportItem_LabelVersion");
            XElement lContent = Control(lXml, "xrRichTextReportItem_Content");
            Assert.Equal(new[] { "Text=[ReportItemVersion_FormattedForReport]" }, Bindings(lDate));
            Assert.Equal(new[] { "Rtf=[ReportItemContentRTF]" }, Bindings(lContent));
            // The same Y puts date and content on one line.
            Assert.Equal(Number(lDate, "Y"), Number(lContent, "Y"));
            // The text areas start below the rows, which start below the images subreport.
            Assert.Equal(Number(lContent, "Y") + Number(lContent, "Height"), Number(Control(lXml, "xrSubreport_ReportItemRtfFreeText"), "Y"));
            // X 300 is the date column's width: the free-text width of 1500 minus the content
            // width of 1200.
            Assert.Equal(300, Number(lContent, "X"));
            Assert.Equal(1200, lItem.gContentWidth);

            // The personal data area reaches from its column to 1760; the text areas are as wide as
            // date and content together.
            XElement lInvolved = Control(lXml, "xrSubreport_Involved");
            Assert.Equal(1500, Number(lInvolved, "X"));
            // 260 = 1760 - 1500.
            Assert.Equal(260, Number(lInvolved, "Width"));
            // 1500 = 300 for the date plus 1200 for the content.
            Assert.Equal(1500, Number(Control(lXml, "xrSubreport_ReportItemRtfFreeText"), "Width"));
            // The documents area is placed below the attributes area.
            Assert.True(Number(Control(lXml, "xrSubReport_Documents"), "Y") > Number(Control(lXml, "xrSubReport_Attributes"), "Y"));
            // The fallback font label stays in the layout but is hidden.
            Assert.Equal("false", (string)Control(lXml, "xrLabelReportItem_Gartetix7FallbackFont").Attribute("Visible"));

            // The involved layout lines up with the personal data area at X 1500.
            string lInvolvedXml = lItem.gTemplateInvolved.TemplateXML;
            XElement lName = Control(lInvolvedXml, "xrLabelInvolved_InvolvedName");
            Assert.Equal(0, Number(lName, "X"));
            Assert.Equal(new[] { "Text=[InvolvedDisplayName_ForReport]" }, Bindings(lName));
            XElement lResponsible = Control(lInvolvedXml, "xrPictureBoxInvolved_IsResponsible");
            Assert.Equal("XRPictureBox", lResponsible.Name.LocalName);
            Assert.Equal(200, Number(lResponsible, "X"));
            // The responsible picture has a Picture binding with an empty expression.
            Assert.Equal(new[] { "Picture=" }, Bindings(lResponsible));
            XElement lDates = Control(lInvolvedXml, "xrPanelInvolved_Dates");
            Assert.Equal(new[] { "xrLabelInvolved_DueDate", "xrLabelInvolved_ActualCompleteDate", "xrLabelInvolved_ToBeginDate", "xrLabelInvolved_ActualBeginDate" }, Names(lDates));
            // The four date labels are stacked 50 apart, starting at Y 0.
            Assert.Equal(new float[] { 0, 50, 100, 150 }, lDates.Element("Controls").Elements().Select(s => Number(s, "Y")));
        }

        [Fact]
        public void ReportItemWithHiddenRemarkColumnPlacesTheOtherColumns()
        {
            Execute("UPDATE BBLEih_Inhalt SET LEih_d08 = 1 WHERE LEih_ID = 213;");
            TemplateManager.ReloadTemplates();

            string lXml = new Gartetix7Migrate_ReportItem(20, true, XRReportReportItemType.CurrentOwner).gTemplateReportItemContent.TemplateXML;
            // With LEih_d08 = 1 on row 213 the remark column is gone, yet the personal data area
            // keeps X 1500.
            Assert.Null(Control(lXml, "xrRichTextReportItem_Content"));
            Assert.Equal(1500, Number(Control(lXml, "xrSubreport_Involved"), "X"));
        }

        [Fact]
        public void ChapterLayout()
        {
            Gartetix7Migrate_Chapter lChapter = new Gartetix7Migrate_Chapter(10);
            string lXml = lChapter.gTemplateChapter.TemplateXML;

            XElement lShort = Control(lXml, "xrLabelChapter_ChapterShort");
            XElement lLong = Control(lXml, "xrLabelChapter_ChapterLong");
            Assert.Equal(new[] { "Text=[ChapterShort]" }, Bindings(lShort));
            Assert.Equal(new[] { "Text=[ChapterLong]" }, Bindings(lLong));
            // This height of 60 is also where the chain subreport starts.
            Assert.Equal(60, Number(lShort, "Height"));
            Assert.Equal("#FF0000FF", (string)lShort.Attribute("BackColor"));
            Assert.Equal("#FFFF0000", (string)lShort.Attribute("ForeColor"));
            Assert.Equal(0, Number(lLong, "Y"));
            // The long label starts where the short one ends, on the same line at Y 0.
            Assert.Equal(Number(lShort, "Width"), Number(lLong, "X"));
            Assert.Equal(60, Number(Control(lXml, "xrSubReportChapter_ReportItemChains"), "Y"));

            // One hidden style label per level, with the level's font.
            foreach (string lLevel in new[] { "1", "2" })
            {
                XElement lStyle = Control(lXml, "xrLabelChapter_BlindLabelForChapterStyleLevel_" + lLevel);
                Assert.Equal("false", (string)lStyle.Attribute("Visible"));
                Assert.Equal("12", (string)lStyle.Element("Font").Attribute("Size"));
                Assert.Equal("true", (string)lStyle.Element("Font").Attribute("Bold"));
            }
            Assert.NotNull(Control(lXml, "xrSubReportChapter_ChapterChainPageBreak"));
            Assert.True(lChapter.gTemplateChapter.DefaultTemplate);
            Assert.Equal("KAP", lChapter.gTemplateChapter.TemplateShort);
        }

        [Fact]
        public void ParticipantLayout()
        {
            Gartetix7Migrate_ParticipantTemplate lParticipant = new Gartetix7Migrate_ParticipantTemplate(30);
            string lXml = lParticipant.gTemplateParticipant.TemplateXML;

            XElement lTitle = Control(lXml, "xrLabelParticipantHeaderRow_HeaderText");
            Assert.Equal("Teilnehmer", (string)lTitle.Attribute("Text"));
            Assert.Equal("14", (string)lTitle.Element("Font").Attribute("Size"));

            // Captions: one binding per language with a text, centred for check circles.
            XElement lCaption = Control(lXml, "xrLabelParticipantHeaderRow_ShortName");
            Assert.Equal(new[] { "gartetixX_German=Kurzzeichen", "gartetixX_English=Initials" }, Bindings(lCaption));
            // The caption sits at the cell's X of 50, so header and content columns line up.
            Assert.Equal(50, Number(lCaption, "X"));
            XElement lPresentCaption = Control(lXml, "xrLabelParticipantHeaderRow_Present");
            Assert.Equal(new[] { "gartetixX_German=Anw." }, Bindings(lPresentCaption));
            Assert.Equal("TopCenter", (string)lPresentCaption.Attribute("TextAlignment"));

            // Data cells are bound; check circles are pictures without a binding; hidden columns are left out.
            XElement lCell = Control(lXml, "xrLabelParticipantContentRow_ShortName");
            Assert.Equal(new[] { "Text=[ParticipantShortName]" }, Bindings(lCell));
            Assert.Equal(50, Number(lCell, "X"));
            Assert.Equal(350, Number(Control(lXml, "xrLabelParticipantContentRow_CompanyLong"), "X"));
            XElement lPresent = Control(lXml, "xrLabelParticipantContentRow_Present");
            Assert.Equal("XRPictureBox", lPresent.Name.LocalName);
            // This picture has no binding at all, unlike the responsible picture of the involved
            // layout, which has an empty one.
            Assert.Empty(Bindings(lPresent));
            Assert.Null(Control(lXml, "xrLabelParticipantContentRow_Comment"));
            // The three remaining cells share Y 0 in one row of height 50.
            Assert.Equal(new float[] { 0, 0, 0 }, Control(lXml, "DetailParticipants").Element("Controls").Elements().Select(s => Number(s, "Y")));
            Assert.Equal(50, Number(Control(lXml, "DetailParticipants"), "Height"));

            foreach (string lLine in new[] { "xrLineParticipants_HeaderTop", "xrLineParticipants_HeaderBottom", "xrLineParticipants_EndOfTable" })
            {
                // All three lines span the full width of 1760.
                Assert.Equal(1760, Number(Control(lXml, lLine), "Width"));
            }
            // The row font comes from template 30: size 11, italic.
            Assert.Equal(11, lParticipant.ParticipantRowFont.Size);
            Assert.True(lParticipant.ParticipantRowFont.Italic);
            // Unlike the chapter and chain templates, template 30 is not a default.
            Assert.False(lParticipant.gTemplateParticipant.DefaultTemplate);
        }

        [Fact]
        public void ParticipantColumnWithoutCaptionAndParticipantLayoutThatFails()
        {
            // A column without a caption entry keeps its place; its caption takes the cell's place.
            Execute("DELETE FROM BBLEih_Inhalt WHERE LEih_ID = 312;");
            TemplateManager.ReloadTemplates();
            string lXml = new Gartetix7Migrate_ParticipantTemplate(30).gTemplateParticipant.TemplateXML;
            XElement lCaption = Control(lXml, "xrLabelParticipantHeaderRow_Present");
            // With caption row 312 deleted, the caption keeps X 950, the place of its cell, and
            // has no language binding.
            Assert.Equal(950, Number(lCaption, "X"));
            Assert.Empty(Bindings(lCaption));
            Assert.Equal(950, Number(Control(lXml, "xrLabelParticipantContentRow_Present"), "X"));

            // A cell without a background colour can't be built: no layout is saved.
            Execute("UPDATE BBLEih_Inhalt SET LEih_d04 = NULL WHERE LEih_ID = 302;");
            TemplateManager.ReloadTemplates();
            // The whole layout is dropped: gTemplateParticipant is null rather than a layout
            // without that cell.
            Assert.Null(new Gartetix7Migrate_ParticipantTemplate(30).gTemplateParticipant);
        }

        [Fact]
        public void CoreDataLayout()
        {
            Gartetix7Migrate_ReportCoreData lReport = new Gartetix7Migrate_ReportCoreData(40);
            string lXml = lReport.gTemplateCoreData.TemplateXML;

            // Static captions: the stored language texts, the others translated, joined per language.
            XElement lCaption = Control(lXml, "Label#1");
            // Four texts per caption, joined by "||".
            Assert.Equal("Datum der Besprechung:||Meeting date:||Meeting date:||Meeting date:", (string)lCaption.Attribute("Text"));
            Assert.Equal("#FFFFFFFF", (string)lCaption.Attribute("BackColor"));
            Assert.Equal("von:||Start:||from:||from:", (string)Control(lXml, "Label#4").Attribute("Text"));

            // Data labels are named from the core-report fields, or "Label#", with "#" and their number.
            XElement lDate = Control(lXml, "xrLabelReportCoreData_MeetingDate#2");
            // The text is the field code; "3" is the CoreReportFields key of
            // xrLabelReportCoreData_MeetingDate, and "#2" is the label number.
            Assert.Equal("3", (string)lDate.Attribute("Text"));
            Assert.Equal("MiddleRight", (string)lDate.Attribute("TextAlignment"));
            // X 400 with width 600 ends at 1000.
            Assert.Equal(400, Number(lDate, "X"));
            Assert.Equal(600, Number(lDate, "Width"));
            Assert.NotNull(Control(lXml, "xrLabelReportCoreData_TimeFrom#3"));
            // Label 5 has no core-report field name, so it is named "Label#", then "#", then "5".
            Assert.NotNull(Control(lXml, "Label##5"));

            // LeftToLeft excludes the other places, TopToTop goes before TopToBottom, and numeric
            // dependees are resolved to label names.
            string[] lDependencies = lReport.gTemplateCoreData.TemplateControlDependencies.Select(s => s.Dependant + " " + s.DependancyType + " " + s.Dependee).ToArray();
            // The sequence is compared in order; the LeftToLeft entry of label 2 comes first,
            // which the Distance check relies on.
            Assert.Equal(new[]
            {
                "xrLabelReportCoreData_MeetingDate#2 LeftToLeft Label#1",
                "xrLabelReportCoreData_TimeFrom#3 LeftToRight Label#-1",
                "xrLabelReportCoreData_TimeFrom#3 TopToTop Label#-1",
                "xrLabelReportCoreData_TimeFrom#3 WidthToWidth Label#-1",
                "xrLabelReportCoreData_TimeFrom#3 DistanceTopToTop xrLabelReportCoreData_MeetingDate#2"
            }, lDependencies);
            // First() is the LeftToLeft entry of MeetingDate#2, with distance 2.
            Assert.Equal(2, lReport.gTemplateCoreData.TemplateControlDependencies.First().Distance);
            // Only the WidthToWidth entry carries the maximum width of 50.
            Assert.Equal(50, lReport.gTemplateCoreData.TemplateControlDependencies.Single(s => s.DependancyType == Gartetix7TemplateControlDependencyType.WidthToWidth).MaxWidth);

            // A field without a number is named "Label#".
            Execute("UPDATE BBDBiDf_Felder SET DBiDf_Nr = NULL WHERE DBiDf_ID = 5;");
            TemplateManager.ReloadTemplates();
            // With DBiDf_Nr NULL the name ends at "Label#", with no number after it.
            Assert.NotNull(Control(new Gartetix7Migrate_ReportCoreData(40).gTemplateCoreData.TemplateXML, "Label#"));
        }
    }
}
