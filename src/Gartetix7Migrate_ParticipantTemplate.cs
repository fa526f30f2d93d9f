/*
 * Builds a DevExpress participant-list report layout from the settings stored for one Gartetix7
 * template id, and keeps the result as a TemplateParticipant that holds the serialized layout XML.
 * The constructor reads the settings through the lazily cached gParticipantTemplates and pairs
 * each shown data column with its caption through ShownColumns. For each column it asks
 * CreateControlLabelFromTemplate for one caption and one data cell, moving a header cursor and a
 * row cursor from left to right. Captions, an optional title label and framing lines go into the
 * report's bands, the cells go into a detail report bound to ParticipantMailingItem objects, and
 * the finished layout is written out with SaveLayoutToXml. Reading TableHeaderTemplate also fills
 * the shared font and brush caches in ReportPaintingTools, and callers read gTemplateParticipant
 * afterwards, which stays null if an error is caught while the layout is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Controls;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Tools;

namespace Gartetix.GartetixX.Migration;

/// <summary>
/// The constructor does all the work: one instance is created, laid out and serialized in one step
/// for a single template id.
/// </summary>
public class Gartetix7Migrate_ParticipantTemplate : XtraReport
{
    /// <summary>
    /// Set in the constructor before gParticipantTemplates is first read, because that getter loads
    /// the settings by this id and keeps them for the life of the instance.
    /// </summary>
    public int Gartetix7TemplateId;
    /// <summary>
    /// Result of the constructor: the serialized layout plus its short and long names, description
    /// and creator. Callers should check it for null before using it.
    /// </summary>
    public TemplateParticipant gTemplateParticipant;

    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Holds the column captions and the horizontal lines drawn above and below them.
    /// </summary>
    private DevExpress.XtraReports.UI.DetailBand Detail;
    private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
    private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
    /// <summary>
    /// Holds the optional title label, and keeps a height of 0 when the table-header entry has no
    /// text.
    /// </summary>
    private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
    /// <summary>
    /// Detail report bound to objectDataSourceParticipant. Its DetailParticipants band repeats for
    /// each data item and holds one cell per shown column.
    /// </summary>
    private DevExpress.XtraReports.UI.DetailReportBand DetailReportParticipants;
    private DevExpress.XtraReports.UI.DetailBand DetailParticipants;
    private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSourceParticipant;
    /// <summary>
    /// Holds the single line that closes the table after the participant rows.
    /// </summary>
    private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;

    /// <summary>
    /// The steps must run in this order: the id is stored before any settings are read, the bands
    /// are filled, and only then is the layout serialized, because SaveLayoutToXml captures
    /// whatever controls and heights exist at that moment.
    /// </summary>
    public Gartetix7Migrate_ParticipantTemplate(int aGartetix7TemplateId)
    {
        // Creates the bands and the data source first, since everything below adds controls to
        // these band fields.
        InitializeComponent();
        this.Gartetix7TemplateId = aGartetix7TemplateId;

        // Read once here, outside the try block. If the settings lack an LEvw_i12 == 1 or LEvw_i12
        // == 2 group, the exception from First leaves the constructor instead of being logged.
        List<Tuple<BBLEih_Inhalt_Model, BBLEih_Inhalt_Model>> lShownParticipantColumnsWithHeader = ShownColumns;
        // Any exception while building the title, captions or cells is written to the console,
        // and the constructor returns with gTemplateParticipant left null, so no incomplete
        // layout is saved.
        try
        {
            #region add Headers
            // TableHeaderTemplate returns null when any settings tuple is null or the LEvw_i12 ==
            // 5 group has no entries. Reading LEih_s255_01 on null then throws into the catch
            // below, so a missing title entry stops the whole layout.
            if (!String.IsNullOrWhiteSpace(this.TableHeaderTemplate.LEih_s255_01))
            {
                // The title spans 1760 report units (1720 + 0 + 40), the same width as every line
                // drawn below. Its height is set from the font further down.
                XRLabel lXrParticipant = new XRLabel()
                                         {
                                             LocationFloat = new DevExpress.Utils.PointFloat(0, 20), //TableHeaderTemplate.LEih_d01 is sometimes a wrong value. In old reports every header has a Margin/top Position of 20
                                             Multiline = true,
                                             Name = "xrLabelParticipantHeaderRow_HeaderText",
                                             Padding = new PaddingInfo(0, 0, 0, 0),
                                             SizeF = new SizeF(1720F + 0F + 40F, 0F),
                                             Dpi = 254F,
                                         };
                // Throws when there is no LEvw_i12 == 5 setting; the catch below logs it and no
                // template is saved.
                BBLEvw_Verwaltung_Model lParticipantSettings = this.gParticipantTemplates.FirstOrDefault(s => s.Item1.LEvw_i12 == 5).Item1;
                // A stored LEvw_d12 of 16777215 keeps the black default back colour, and any other
                // value is converted from BGR. A null LEvw_d12 also takes the conversion branch,
                // where .Value throws.
                Color lBackColor = System.Drawing.Color.Black;
                if (lParticipantSettings.LEvw_d12 != 16777215)
                {
                    lBackColor = ColorTools.BgrToColor((int)lParticipantSettings.LEvw_d12.Value);
                }
                // Likewise, a stored LEvw_d13 of 0 keeps the white default text colour and any
                // other value is converted from BGR. A null value throws in the same way.
                Color lForeColor = System.Drawing.Color.White;
                if (lParticipantSettings.LEvw_d13 != 0.0)
                {
                    lForeColor = ColorTools.BgrToColor((int)lParticipantSettings.LEvw_d13.Value);
                }
                lXrParticipant.BackColor = lBackColor;
                lXrParticipant.ForeColor = lForeColor;
                // Each access to TableHeaderTemplate repeats its lookups and cache checks. The
                // font and brushes are added to the shared caches only on the first access, so the
                // repeated calls add no duplicate keys.
                lXrParticipant.Font = TemplateManager.gTemplate_Font(this.TableHeaderTemplate, 0F);
                lXrParticipant.Text = this.TableHeaderTemplate.LEih_s255_01;
                // Asks the cache for a font with the label's name, size and style flags but normal
                // weight. The label height is then taken from that font's Height rather than from
                // the entry's LEih_d07.
                Font lHeaderFont = CacheManager.CheckFontCache(lXrParticipant.Font.Name,
                                                               lXrParticipant.Font.Size,
                                                               lXrParticipant.Font.Bold,
                                                               lXrParticipant.Font.Italic,
                                                               lXrParticipant.Font.Underline,
                                                               lXrParticipant.Font.Strikeout,
                                                               FontWeightType.Normal);
                lXrParticipant.HeightF = lHeaderFont.Height; //Header Row was higher than table row
                ReportHeader.Controls.Add(lXrParticipant);
                ReportHeader.HeightF = lXrParticipant.HeightF;
            }

            float lMaxHeaderHeight = 0;
            // There are two cursors, both in report units: lLocationHeader places captions in the
            // Detail band and lLocationRow places data cells in DetailParticipants. Each starts at
            // the left edge and moves right by the width of each control it places.
            PointF lLocationHeader = new PointF(0, 0);
            PointF lLocationRow = new PointF(0, 0);
            // Controls are collected here and added to their bands in one AddRange call after the
            // loop, so an exception inside the loop adds none of them.
            List<XRControl> lAddedHeader = new List<XRControl>();
            List<XRControl> lAddedRow = new List<XRControl>();

            // The top line starts at Y 0. The header cursor then moves down by the line's height,
            // so the captions sit just below it.
            XRLine lTopLine = new XRLine()
                              {
                                  Dpi = 254F,
                                  LocationFloat = new DevExpress.Utils.PointFloat(0F, lLocationHeader.Y),
                                  Name = "xrLineParticipants_HeaderTop",
                              };
            lTopLine.SizeF = new SizeF((float)(1720 + 0 + 40), lTopLine.SizeF.Height);
            lLocationHeader.Y += lTopLine.SizeF.Height;
            lAddedHeader.Add(lTopLine);

            foreach (Tuple<BBLEih_Inhalt_Model, BBLEih_Inhalt_Model> lParticipantHeader in lShownParticipantColumnsWithHeader)
            {
                // Only the first column sets the left indent. While the cursor X is still 0, the
                // caption entry's LEih_d06 times 10 (0.1 × 254 / 2.54) is added, so a value of 5
                // gives 50 units. Once a control with a width has been placed, X is no longer 0
                // and this branch is skipped.
                if (lLocationHeader.X == 0)
                {
                    lLocationHeader.X += (float)(((lParticipantHeader.Item2.LEih_d06 * 0.1F) * 254.0 / 2.54));
                }
                // The row cursor takes its indent from the caption entry (Item2), not from the
                // cell entry, so the first data cell starts at the same X as its caption.
                if (lLocationRow.X == 0)
                {
                    lLocationRow.X += (float)(((lParticipantHeader.Item2.LEih_d06 * 0.1F) * 254.0 / 2.54));

                }
                // Each listed field adds one caption from Item2 at the header cursor, with no data
                // binding, and one cell from Item1 at the row cursor, bound to the named data
                // field. Each cursor then moves right by its own control's width, so captions and
                // cells line up only while their LEih_d08 widths match, as they do when the
                // caption falls back to the cell entry. Any field not listed adds nothing and
                // leaves both cursors in place.
                switch (lParticipantHeader.Item1.LEih_i05)
                {
                    // Example: with a 50-unit indent and an LEih_d08 of 30 on both entries, the
                    // caption and the cell are both placed at X 50 and are 300 units wide, and the
                    // next column starts at X 350.
                    case Gartetix7TemplateFields.ShortName:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_ShortName", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_ShortName", "ParticipantShortName", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.LongName:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_LongName", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_LongName", "ParticipantLongName", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.Abbreviation:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_Abbreviation", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_Abbreviation", "ParticipantAbbreviation", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.ParticipantFunctionShort:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_ParticipantFunctionShort", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_ParticipantFunctionShort", "ParticipantFunctionShort", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.ParticipantFunctionLong:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_ParticipantFunctionLong", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_ParticipantFunctionLong", "ParticipantFunctionLong", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.CompanyShort:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_CompanyShort", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_CompanyShort", "ParticipantCompanyShort", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.CompanyLong:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_CompanyLong", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_CompanyLong", "ParticipantCompanyLong", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.CompanyFunctionShort:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_CompanyFunctionShort", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_CompanyFunctionShort", "ParticipantCompanyFunctionShort", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.CompanyFunctionLong:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_CompanyFunctionLong", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_CompanyFunctionLong", "ParticipantCompanyFunctionLong", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.CompanyPhone:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_CompanyPhone", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_CompanyPhone", "ParticipantCompanyPhone", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.ProjectPhone:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_ProjectPhone", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_ProjectPhone", "ParticipantProjectPhone", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.ParticipantPhone:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_ParticipantPhone", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_ParticipantPhone", "ParticipantPhone", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.CompanyFax:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_CompanyFax", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_CompanyFax", "ParticipantCompanyFax", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    // This field's controls are named with EmployeeFax and bind the
                    // ParticipantEmployeeFax data field, so search for those names when changing
                    // it.
                    case Gartetix7TemplateFields.ParticipantFax:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_EmployeeFax", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_EmployeeFax", "ParticipantEmployeeFax", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.CompanyMail:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_CompanyMail", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_CompanyMail", "ParticipantCompanyMail", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.ParticipantMail:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_ParticipantMail", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_ParticipantMail", "ParticipantMail", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    // Present, PartiallyPresent, ReceivesMail and Invitation centre their caption,
                    // and render their cell as a picture box with aIsCheckCircle set. Such a cell
                    // gets no text binding from CreateControlLabelFromTemplate.
                    case Gartetix7TemplateFields.Present:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_Present", String.Empty, XRReportControlType.XRLabel, out lLocationHeader, false, true));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_Present", "Present", XRReportControlType.XRPictureBox, out lLocationRow, true, true));
                        break;
                    case Gartetix7TemplateFields.AttendedFrom:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_AttendedFrom", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_AttendedFrom", "ParticipantAttendedFrom", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.AttendedTill:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_AttendedTill", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_AttendedTill", "ParticipantAttendedTill", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.PartiallyPresent:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_PartiallyPresent", String.Empty, XRReportControlType.XRLabel, out lLocationHeader, false, true));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_PartiallyPresent", "PartiallyPresent", XRReportControlType.XRPictureBox, out lLocationRow, true, true));
                        break;
                    case Gartetix7TemplateFields.ReceivesMail:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_ReceivesMail", String.Empty, XRReportControlType.XRLabel, out lLocationHeader, false, true));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_ReceivesMail", "ReceivesMail", XRReportControlType.XRPictureBox, out lLocationRow, true, true));
                        break;
                    case Gartetix7TemplateFields.Invitation:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_Invitation", String.Empty, XRReportControlType.XRLabel, out lLocationHeader, false, true));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_Invitation", "ParticipantInvitation", XRReportControlType.XRPictureBox, out lLocationRow, true, true));
                        break;
                    case Gartetix7TemplateFields.Comment:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_Comment", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_Comment", "ParticipantComment", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    case Gartetix7TemplateFields.Position:
                        lAddedHeader.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item2, lParticipantHeader.Item2.LEih_s255_01, lLocationHeader, "xrLabelParticipantHeaderRow_Position", String.Empty, XRReportControlType.XRLabel, out lLocationHeader));
                        lMaxHeaderHeight = (lMaxHeaderHeight < lLocationHeader.Y ? lLocationHeader.Y : lMaxHeaderHeight);
                        lAddedRow.Add(this.CreateControlLabelFromTemplate(lParticipantHeader.Item1, lParticipantHeader.Item1.LEih_s255_01, lLocationRow, "xrLabelParticipantContentRow_Position", "ParticipantPosition", XRReportControlType.XRLabel, out lLocationRow));
                        break;
                    // A column entry of type None creates no controls and takes no horizontal
                    // space.
                    case Gartetix7TemplateFields.None:
                        break;
                }
            }

            // The bottom line sits below the captions by the first column's caption height
            // (LEih_d07 times 10) plus 5 units, so an LEih_d07 of 6 puts it 65 units below the
            // caption tops. Only the first column's height is used, and First throws on an empty
            // column list, which the catch turns into a missing template.
            lLocationHeader.Y += (float)((lShownParticipantColumnsWithHeader.First().Item2.LEih_d07 * 0.1F) * 254.0 / 2.54) + 5;
            // Uses the same fixed 8.419949-unit height and 1760-unit width as the footer line.
            lAddedHeader.Add(new XRLine()
                             {
                                 Dpi = 254F,
                                 LocationFloat = new DevExpress.Utils.PointFloat(0F, lLocationHeader.Y),
                                 Name = "xrLineParticipants_HeaderBottom",
                                 SizeF = new SizeF((float)(1720 + 0 + 40), 8.419949F),
                             });
            // After this step the cursor marks the bottom of that line, which is the full height
            // of the header block.
            lLocationHeader.Y += lAddedHeader.Last().HeightF;
            #endregion

            // Captions go into the main Detail band, while cells go into the DetailParticipants
            // band, which repeats with the detail report's data.
            Detail.Controls.AddRange(lAddedHeader.ToArray());
            DetailParticipants.Controls.AddRange(lAddedRow.ToArray());
            // ParticipantRowFont takes the font of the first cell, and stays null when no column
            // produced a cell.
            if (lAddedRow.Any())
            {
                this.ParticipantRowFont = (Font)lAddedRow.First().Font;
            }
            // Leaves 15 units of space below the bottom line.
            Detail.HeightF = lLocationHeader.Y + 15;
            // The cells all sit at the row cursor's Y, which stays put, so the row band takes the
            // height of the tallest cell.
            DetailParticipants.HeightF = lLocationRow.Y + lAddedRow.Select(s => s.HeightF).DefaultIfEmpty(0).Max();
        }
        catch (Exception ex)
        {
            // Logs the error and returns, which skips the footer line and the XML save and leaves
            // gTemplateParticipant null.
            Console.WriteLine(ex);
            return;
        }

        #region add footer lines
        // The closing line sits at the top of the footer band, and the band is made exactly as
        // tall as the line.
        XRLine lFooterLineTop = new XRLine()
                                {
                                    Dpi = 254F,
                                    LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F),
                                    Name = "xrLineParticipants_EndOfTable",
                                    SizeF = new SizeF((float)(1720 + 0 + 40), 8.419949F),
                                };
        ReportFooter.Controls.Add(lFooterLineTop);
        ReportFooter.HeightF = lFooterLineTop.HeightF;
        #endregion

        #region add Margins
        // Both margin bands are set to zero height just before serialization, so these heights are
        // saved rather than the designer's values, such as the 31.75 bottom margin.
        TopMargin.HeightF = 0;
        BottomMargin.HeightF = 0;
        #endregion add Margins

        try
        {
            // SaveLayoutToXml writes the report definition to the stream. Position is then reset
            // to 0 so the reader starts at the beginning instead of at the end of what was
            // written.
            using (System.IO.MemoryStream lStream = new System.IO.MemoryStream())
            {
                base.SaveLayoutToXml(lStream);
                lStream.Position = 0;
                using (System.IO.StreamReader lReader = new System.IO.StreamReader(lStream))
                {
                    String lXML = lReader.ReadToEnd();
                    // gTemplateParticipant is assigned before its properties are filled. A failure
                    // in a later line, such as reading the current user, therefore leaves a
                    // non-null template with only some values set.
                    this.gTemplateParticipant = new TemplateParticipant();
                    this.gTemplateParticipant.TemplateXML = lXML;
                    this.gTemplateParticipant.Gartetix7Template = true;
                    this.gTemplateParticipant.Gartetix7TemplateID = this.Gartetix7TemplateId;
                    // An LEvw_i02 of -1 marks the template as the default. The names and
                    // description come from the first settings group, whichever LEvw_i12 it has.
                    this.gTemplateParticipant.DefaultTemplate = (this.gParticipantTemplates.First().Item1.LEvw_i02) == -1;
                    this.gTemplateParticipant.TemplateShort = this.gParticipantTemplates.First().Item1.LEvw_Code;
                    this.gTemplateParticipant.TemplateLong = this.gParticipantTemplates.First().Item1.LEvw_Bezeichnung;
                    this.gTemplateParticipant.TemplateDescription = this.gParticipantTemplates.First().Item1.LEvw_Beschreibung;
                    // Records the local time at which this migration ran.
                    this.gTemplateParticipant.CreationDate = DateTime.Now;
                    this.gTemplateParticipant.CreatedByID = RightsManager.UserEnvironment.CurrentUser.UserID;
                }
            }
        }
        catch (Exception ex)
        {
            // An error while saving is only logged, and the constructor still returns normally.
            Console.WriteLine(ex);
        }
    }

    /// <summary>
    /// Set by the constructor from the first data cell. It is null when no cell was created or when
    /// the layout step failed before that point.
    /// </summary>
    public Font ParticipantRowFont;
    /// <summary>
    /// Creates one positioned control, either a caption or a data cell, from a column entry, and
    /// reports where the next control in the same row starts. The height comes from LEih_d07 and
    /// the width from LEih_d08, each multiplied by 10, so 30 gives 300 units. A non-empty binding
    /// string binds Text to that data field unless aIsCheckCircle is set. An empty binding string
    /// marks a caption, whose text comes from localized bindings, one per print language.
    /// </summary>
    private XRControl CreateControlLabelFromTemplate(BBLEih_Inhalt_Model aTemplate,
                                             string aText,
                                             PointF aCurrentLocation,
                                             string aLabelNaming,
                                             string aBindingExpressionString,
                                             XRReportControlType aControlType,
                                             out PointF aNewLocation,
                                             bool aIsCheckCircle = false,
                                             bool aCenterText = false)
    {
        #region Create Label
        float lControlHeight = (float)(((aTemplate.LEih_d07 * 0.1F) * 254.0 / 2.54));
        float lControlWidth = (float)(((aTemplate.LEih_d08 * 0.1F) * 254.0 / 2.54));

        XRControl lControl = null;
        List<ExpressionBinding> lExpressionBindings = new List<ExpressionBinding>();
        // Only an XRLabel gets multiline text and the template font, and only when aIsCheckCircle
        // is false. Picture boxes and check boxes keep their default settings.
        switch (aControlType)
        {
            case XRReportControlType.XRLabel:
                lControl = new XRLabel();
                if (!aIsCheckCircle)
                {
                    ((XRLabel)lControl).Multiline = true;
                    lControl.Font = TemplateManager.gTemplate_Font(aTemplate, 0F);
                }
                break;
            case XRReportControlType.XRCheckBox:
                lControl = new XRCheckBox();
                break;
            case XRReportControlType.XRPictureBox:
                lControl = new XRPictureBox();
                break;
        }

        if (!String.IsNullOrWhiteSpace(aBindingExpressionString))
        {
            if (!aIsCheckCircle)
            {
                // The binding is evaluated on BeforePrint, so Text is filled from the current data
                // item's field, for example "[ParticipantShortName]".
                ExpressionBinding lLabelTextBinding = new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint",
                                                                                                       "Text",
                                                                                                       "[" +
                                                                                                       aBindingExpressionString +
                                                                                                       "]");
                lExpressionBindings.Add(lLabelTextBinding);
            }
        }
        else
        {
            // Walks every PrintLanguage by casting the indexes 0 to count − 1 to the enum, so it
            // relies on the enum values being numbered from 0 without gaps. A language with no
            // caption in its LEvw_i12 == 2 group gets no binding.
            for (int i = 0; i < Enum.GetNames(typeof(PrintLanguage)).Length; i++)
            {
                string lStringReference = this.LocalizedHeaderColumn((PrintLanguage)i, aTemplate.LEih_i05);
                if (!String.IsNullOrWhiteSpace(lStringReference))
                {
                    string lLanguageSourceName = String.Empty;
                    // German, English, Italian and French map to their own source names. Any other
                    // language falls back to the English name, so two bindings can carry the same
                    // name.
                    switch ((PrintLanguage)i)
                    {
                        case PrintLanguage.German:
                            lLanguageSourceName = "gartetixX_German";
                            break;
                        case PrintLanguage.English:
                            lLanguageSourceName = "gartetixX_English";
                            break;
                        case PrintLanguage.Italian:
                            lLanguageSourceName = "gartetixX_Italian";
                            break;
                        case PrintLanguage.French:
                            lLanguageSourceName = "gartetixX_French";
                            break;
                        default:
                            lLanguageSourceName = "gartetixX_English";
                            break;
                    }
                    // The event name is a fixed localization key, the property slot carries the
                    // language source name, and the expression is the caption text itself.
                    ExpressionBinding lLabelTextBinding = new DevExpress.XtraReports.UI.ExpressionBinding("expression_Gartetix.GartetixX.Localization",
                        lLanguageSourceName,
                        lStringReference);
                    lExpressionBindings.Add(lLabelTextBinding);
                }
            }
        }

        // Used by the flag columns, so that their caption and their picture-box cell are both
        // centred at the top.
        if (aCenterText)
        {
            lControl.TextAlignment = TextAlignment.TopCenter;
        }

        if (lControl != null)
        {
            // With Dpi set to 254, the location and size below are read as tenths of a millimetre,
            // matching the report's unit.
            lControl.Dpi = 254F;
            lControl.LocationFloat = new DevExpress.Utils.PointFloat(aCurrentLocation.X, aCurrentLocation.Y);
            lControl.Name = aLabelNaming;
            lControl.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0);
            lControl.SizeF = new System.Drawing.SizeF(lControlWidth, lControlHeight);
            // LEih_d04 and LEih_d03 must hold values, because .Value throws on null and the
            // constructor then saves no template.
            lControl.BackColor =
                ColorTools.BgrToColor((int)aTemplate.LEih_d04.Value);
            lControl.ForeColor =
                ColorTools.BgrToColor((int)aTemplate.LEih_d03.Value);
            // Bindings are attached only when at least one was built. A flag cell, for example,
            // gets none.
            if (lExpressionBindings != null && lExpressionBindings.Any())
            {
                lControl.ExpressionBindings.AddRange(lExpressionBindings.ToArray());
            }
        }
        #endregion Create Label

        // The returned point keeps the caller's Y and moves X right by this control's width, so X
        // 50 with a width of 300 returns X 350.
        aNewLocation = aCurrentLocation;
        if (aCurrentLocation.Y < lControl.HeightF)
        {
            aCurrentLocation.Y = lControl.HeightF;
        }
        aNewLocation.X += lControlWidth;
        // Asks the report not to split this control across two pages.
        lControl.KeepTogether = true;
        return lControl;
    }

    /// <summary>
    /// Per-instance settings cache, filled on the first read of gParticipantTemplates.
    /// </summary>
    private IEnumerable<Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>> _participantTemplates;

    /// <summary>
    /// Loads all settings groups for Gartetix7TemplateId once per instance. Each tuple is a group
    /// (Item1) with its entries (Item2), and this class tells the groups apart by LEvw_i12: 1 for
    /// cells, 2 for captions and 5 for the table header. A null result is not cached, so the next
    /// read asks TemplateManager again.
    /// </summary>
    private IEnumerable<Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>> gParticipantTemplates
    {
        get
        {
            if (this._participantTemplates == null)
            {
                this._participantTemplates =
                    TemplateManager.GetParticipantTemplate(this.Gartetix7TemplateId);
            }
            return this._participantTemplates;
        }
    }

    /// <summary>
    /// Pairs each column entry of the LEvw_i12 == 1 setting (Item1, the data cell) with the entry
    /// for the same LEih_i05 in the first LEvw_i12 == 2 setting (Item2, the caption). When that
    /// setting has no matching field, Item2 is the data cell's entry, so the caption takes the
    /// cell's place and size. First throws when either setting is absent.
    /// </summary>
    private List<Tuple<BBLEih_Inhalt_Model, BBLEih_Inhalt_Model>> ShownColumns
    {
        get
        {
            List<Tuple<BBLEih_Inhalt_Model, BBLEih_Inhalt_Model>> lShownColumns = new List<Tuple<BBLEih_Inhalt_Model, BBLEih_Inhalt_Model>>();
            // Only entries with an LEih_i06 above 0 are shown, in ascending LEih_i06 order, so the
            // values 3, 0 and 1 give the columns in the order 1 then 3 and hide the 0 entry.
            // OrderBy is stable, so equal values keep their stored order.
            foreach (BBLEih_Inhalt_Model lCellTemplate in this.gParticipantTemplates.First(s => s.Item1.LEvw_i12 == 1).Item2.Where(s => s.LEih_i06 > 0).OrderBy(s => s.LEih_i06))
            {
                // The first caption group is searched again for each column, taking the first
                // entry with the same LEih_i05. That entry's size and position apply to every
                // language, while the caption text comes per language from LocalizedHeaderColumn.
                BBLEih_Inhalt_Model lCaptionTemplate = this.gParticipantTemplates.First(s => s.Item1.LEvw_i12 == 2).Item2.FirstOrDefault(s => s.LEih_i05 == lCellTemplate.LEih_i05);
                lShownColumns.Add(new Tuple<BBLEih_Inhalt_Model, BBLEih_Inhalt_Model>(lCellTemplate, lCaptionTemplate ?? lCellTemplate));
            }
            return lShownColumns;
        }
    }

    /// <summary>
    /// Returns one field's caption text in one print language. It finds the LEvw_i12 == 2 group
    /// whose LEvw_i06 equals the language's numeric value, then takes that group's first entry with
    /// the matching LEih_i05. It returns null when the language has no such group or the group has
    /// no entry for the field.
    /// </summary>
    private String LocalizedHeaderColumn(PrintLanguage aPrintLanguage,
                                         Gartetix7TemplateFields aTemplateField)
    {
        Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> lHeaderSetting = this.gParticipantTemplates.FirstOrDefault(s => s.Item1.LEvw_i12 == 2 && s.Item1.LEvw_i06 == (int)aPrintLanguage);
        if (lHeaderSetting != null)
        {
            BBLEih_Inhalt_Model lHeaderTemplate = lHeaderSetting.Item2.FirstOrDefault(s => s.LEih_i05 == aTemplateField);
            if (lHeaderTemplate != null)
            {
                return lHeaderTemplate.LEih_s255_01;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first entry of the LEvw_i12 == 5 group, which supplies the title text and font.
    /// On first use for that entry's LEih_ID, it also stores a font and a pair of brushes in the
    /// shared ReportPaintingTools caches. It returns null when any settings tuple is null or the
    /// group has no entries, and when the group is missing, FirstOrDefault yields null and reading
    /// .Item1 throws.
    /// </summary>
    private BBLEih_Inhalt_Model TableHeaderTemplate
    {
        get
        {
            if (this.gParticipantTemplates.Any(s => s == null))
            {
                return null;
            }
            else
            {
                // The LEvw_i12 == 5 group is looked up twice, once for its settings (Item1) and
                // once for its entries (Item2).
                Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> lTableHeaderTemplate = new Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>(this.gParticipantTemplates.FirstOrDefault(s => s.Item1.LEvw_i12 == 5).Item1, this.gParticipantTemplates.FirstOrDefault(s => s.Item1.LEvw_i12 == 5).Item2);
                if (lTableHeaderTemplate.Item2 != null && lTableHeaderTemplate.Item2.Any())
                {
                    Font lContentFont = null;
                    ReportPaintingTools.gTemplateFonts.TryGetValue(lTableHeaderTemplate.Item2.First().LEih_ID.ToString(),
                                                                              out lContentFont);
                    // Built only when the cache has no font for this id. The name comes from
                    // LEvw_x100_1 and the size from LEvw_d11, and each of LEvw_i16, LEvw_i17 and
                    // LEvw_i18 that equals -1 toggles bold, italic or underline with XOR. A new
                    // Font starts with the regular style, so each toggle turns its style on.
                    if (lContentFont == null)
                    {
                        //needed for excel export
                        lContentFont = new Font(lTableHeaderTemplate.Item1.LEvw_x100_1,
                                                (float)lTableHeaderTemplate.Item1.LEvw_d11.Value);
                        if (lTableHeaderTemplate.Item1.LEvw_i16 != null)
                        {
                            if (lTableHeaderTemplate.Item1.LEvw_i16.Value == -1)
                            {
                                lContentFont = new Font(lContentFont, lContentFont.Style ^ FontStyle.Bold);
                            }
                        }
                        if (lTableHeaderTemplate.Item1.LEvw_i17 != null)
                        {
                            if (lTableHeaderTemplate.Item1.LEvw_i17.Value == -1)
                            {
                                lContentFont = new Font(lContentFont, lContentFont.Style ^ FontStyle.Italic);
                            }
                        }
                        if (lTableHeaderTemplate.Item1.LEvw_i18 != null)
                        {
                            if (lTableHeaderTemplate.Item1.LEvw_i18.Value == -1)
                            {
                                lContentFont = new Font(lContentFont, lContentFont.Style ^ FontStyle.Underline);
                            }
                        }
                        ReportPaintingTools.gTemplateFonts.Add(lTableHeaderTemplate.Item2.First().LEih_ID.ToString(), lContentFont);
                    }

                    Tuple<System.Drawing.SolidBrush, System.Drawing.SolidBrush> lBrushes = null;
                    ReportPaintingTools.gTemplateColors.TryGetValue(lTableHeaderTemplate.Item2.First().LEih_ID.ToString(),
                                                                               out lBrushes);
                    // The brush pair holds LEvw_d12 followed by LEvw_d13, converted from BGR.
                    // Unlike the title label's colours, these take the raw values with no defaults
                    // for 16777215 or 0, and a null value throws.
                    if (lBrushes == null)
                    {
                        lBrushes = new Tuple<System.Drawing.SolidBrush, System.Drawing.SolidBrush>
                            (
                                new SolidBrush(ColorTools.BgrToColor((int)lTableHeaderTemplate.Item1.LEvw_d12.Value)),
                                new SolidBrush(ColorTools.BgrToColor((int)lTableHeaderTemplate.Item1.LEvw_d13.Value)));
                        ReportPaintingTools.gTemplateColors.Add(lTableHeaderTemplate.Item2.First().LEih_ID.ToString(), lBrushes);
                    }
                    // Both caches are keyed by the first entry's LEih_ID as a string, so later
                    // calls for the same id reuse the cached font and brushes instead of building
                    // new ones.
                    return lTableHeaderTemplate.Item2.First();
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Disposes the designer container when disposing is true, then calls the base XtraReport
    /// disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup: every band and the report use Dpi 254 with ReportUnit TenthsOfAMillimeter on
    /// A4 paper (2100 × 2970 units). The participant detail report is bound to an ObjectDataSource
    /// typed as ParticipantMailingItem, against which the cell bindings are resolved. Every band
    /// except the bottom margin starts at height 0, and the constructor sets the heights that are
    /// actually used.
    /// </summary>
    private void InitializeComponent()
    {
        this.Detail = new DevExpress.XtraReports.UI.DetailBand();
        this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
        this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
        this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
        this.DetailReportParticipants = new DevExpress.XtraReports.UI.DetailReportBand();
        this.DetailParticipants = new DevExpress.XtraReports.UI.DetailBand();
        this.ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
        this.objectDataSourceParticipant = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource();
        ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceParticipant)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        // 
        // Detail
        // 
        this.Detail.Dpi = 254F;
        this.Detail.HeightF = 0F;
        this.Detail.Name = "Detail";
        this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
        this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
        // 
        // TopMargin
        // 
        this.TopMargin.Dpi = 254F;
        this.TopMargin.HeightF = 0F;
        this.TopMargin.Name = "TopMargin";
        this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
        this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
        // 
        // BottomMargin
        // 
        this.BottomMargin.Dpi = 254F;
        this.BottomMargin.HeightF = 31.75F;
        this.BottomMargin.Name = "BottomMargin";
        this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
        this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
        // 
        // ReportHeader
        // 
        this.ReportHeader.Dpi = 254F;
        this.ReportHeader.HeightF = 0F;
        this.ReportHeader.Name = "ReportHeader";
        // 
        // DetailReportParticipants
        // 
        this.DetailReportParticipants.Bands.AddRange(new DevExpress.XtraReports.UI.Band[]
        {
            this.DetailParticipants
        });
        this.DetailReportParticipants.DataSource = this.objectDataSourceParticipant;
        this.DetailReportParticipants.Dpi = 254F;
        this.DetailReportParticipants.Level = 0;
        this.DetailReportParticipants.Name = "DetailReportParticipants";
        // 
        // DetailParticipants
        // 
        this.DetailParticipants.Dpi = 254F;
        this.DetailParticipants.HeightF = 0F;
        this.DetailParticipants.Name = "DetailParticipants";
        // 
        // ReportFooter
        // 
        this.ReportFooter.Dpi = 254F;
        this.ReportFooter.HeightF = 0F;
        this.ReportFooter.Name = "ReportFooter";
        // 
        // objectDataSourceParticipant
        // 
        this.objectDataSourceParticipant.DataSource = typeof(Gartetix.GartetixX.Data.ParticipantMailingItem);
        this.objectDataSourceParticipant.Name = "objectDataSourceParticipant";
        // 
        // Gartetix7Migrate_ParticipantTemplate
        // 
        this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.ReportHeader,
            this.DetailReportParticipants,
            this.ReportFooter});
        this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSourceParticipant});
        this.Dpi = 254F;
        this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 32F);
        this.PageHeight = 2970;
        this.PageWidth = 2100;
        this.PaperKind = System.Drawing.Printing.PaperKind.A4;
        this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
        this.SnapGridSize = 25F;
        this.Version = "18.1";
        ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceParticipant)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }

}
