/*
 * Builds a DevExpress report layout from a legacy template, identified by an integer id, and
 * packages it as a TemplateReportItemChain. The constructor reads the ordered header and content
 * columns through ShownColumns. It creates one header label per known field in a page-header
 * panel, and places content labels, a status label and three subreports in the detail band. It
 * then builds current and historic Gartetix7Migrate_ReportItem objects for the child rows,
 * serializes the layout to XML, and copies names, fonts, default flags and column positions into
 * the chain. Template rows are loaded once into gTemplate and shared by the lazy properties and
 * LocalizedHeaderColumn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Tools;

namespace Gartetix.GartetixX.Migration
{
    /// <summary>
    /// All work happens in the constructor; callers read gTemplateReportItemChain afterwards and
    /// find null when any migration step failed.
    /// </summary>
    public class Gartetix7Migrate_ReportItemChain : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Id of the legacy template; every template lookup and every warning message uses it.
        /// </summary>
        private int _gartetix7TemplateId;
        /// <summary>
        /// Overwritten with the Bold flag of each label's font in CreateControlLabelFromTemplate,
        /// so after construction it reflects the last label created, header or content; the initial
        /// true survives only when no label is created.
        /// </summary>
        public bool gHeaderBold = true;
        /// <summary>
        /// Copied from the current-owner Gartetix7Migrate_ReportItem; the historic instance's width
        /// is not read.
        /// </summary>
        private float gContentWidth;
        /// <summary>
        /// Result of the migration; the constructor's outer catch sets it to null when any section
        /// fails.
        /// </summary>
        public TemplateReportItemChain gTemplateReportItemChain;
        /// <summary>
        /// The item and involved templates come from the two child Gartetix7Migrate_ReportItem
        /// instances and later receive the chain's default flag, code and name before being placed
        /// into the chain's sets.
        /// </summary>
        public TemplateReportItem gTemplateReportItemCurrent;
        public TemplateReportItem gTemplateReportItemHistoric;
        public TemplateInvolved gTemplateInvolvedCurrent;
        public TemplateInvolved gTemplateInvolvedHistoric;
        /// <summary>
        /// Cache of all template rows for _gartetix7TemplateId. It is filled on first need by
        /// whichever of gHeaderTemplate, gColumnTemplate, ShownColumns or LocalizedHeaderColumn
        /// runs first, and reused afterwards.
        /// </summary>
        private IEnumerable<Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>> gTemplate;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// PageHeader receives the header panel; Detail receives the content labels, status label
        /// and subreports. Both bands start at zero height in InitializeComponent.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// Report data source of type Data.ReportItem; the bracketed field names in the expression
        /// bindings are evaluated against it.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSourceReportItem;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;

        /// <summary>
        /// Runs three sections in order, each with its own catch that logs a section-specific
        /// warning and rethrows. The outer catch logs again with the exception and clears
        /// gTemplateReportItemChain, so a failure inside the try does not escape the constructor.
        /// </summary>
        public Gartetix7Migrate_ReportItemChain(int aGartetix7TemplateId)
        {
            // Bands, data source and page setup must exist before the code below adds controls to
            // PageHeader and Detail.
            InitializeComponent();

            _gartetix7TemplateId = aGartetix7TemplateId;

            try
            {
                // Report aus bbl7050T erstellen: ParentRow
                System.Drawing.PointF lCurrentLocation = new(0, 20);
                // Header controls go into one panel in PageHeader; content controls go straight
                // into Detail. lCurrentLocation tracks the header row and lCurrentLocationFooter
                // the content row, and their X values sum the widths of the controls created so
                // far.
                List<XRControl> lXRControlsHeader = new();

                System.Drawing.PointF lCurrentLocationFooter = new(0, 0);
                List<XRControl> lXRControlsContent = new();

                // Item1 holds the header row's columns and Item2 the content row's, both limited
                // to LEih_i06 > 0 and sorted by it, so header labels are created in that order.
                var lTemplateColumns = ShownColumns;
                try
                {
                    foreach (var lColumnTemplate in lTemplateColumns.Item1)
                    {
                        // The content column for a header column is the first content entry with
                        // the same field (LEih_i05). It is null when the content row lacks that
                        // field, and then no content label is made.
                        var lColumnContentTemplate = lTemplateColumns.Item2.FirstOrDefault(s => s.LEih_i05 == lColumnTemplate.LEih_i05);
                        XRControl lControl = null;
                        // Every header label is placed at Y = 0, so all header labels share one
                        // row; their horizontal position comes from the template, not from
                        // lCurrentLocation.X.
                        lCurrentLocation.Y = 0;
                        switch (lColumnTemplate.LEih_i05)
                        {
                            // Only ReportItemCode and ReportItemShort also produce a content
                            // label; the other cases add a header label only, and fields not
                            // listed here are skipped entirely.
                            case Gartetix7TemplateFields.ReportItemCode:
                                lControl = CreateControlLabelFromTemplate(
                                    lColumnTemplate,
                                    lColumnTemplate.LEih_s255_01,
                                    lCurrentLocation,
                                    "xrLabelReportItemPageHeader_LabelVersion",
                                    string.Empty,
                                    XRReportControlType.Label,
                                    out lCurrentLocation,
                                    false);
                                if (lControl != null)
                                {
                                    // Text is not assigned when localization bindings were added,
                                    // so an empty Text is replaced by a single space before the
                                    // label joins the header list.
                                    if (lControl.Text == string.Empty)
                                    {
                                        lControl.Text = " ";
                                    }
                                    lXRControlsHeader.Add(lControl);
                                    if (lColumnContentTemplate != null)
                                    {
                                        lCurrentLocationFooter.Y = 0;
                                        // Content label bound to ReportItemCodeFormatted;
                                        // resetting Y to 0 first keeps all content labels on one
                                        // row at the top of Detail.
                                        lXRControlsContent.Add(CreateControlLabelFromTemplate(
                                            lColumnContentTemplate,
                                            lColumnContentTemplate.LEih_s255_01,
                                            lCurrentLocationFooter,
                                            "xrLabelReportItem_LabelChainVersion",
                                            "ReportItemCodeFormatted",
                                            XRReportControlType.Label,
                                            out lCurrentLocationFooter,
                                            true));
                                    }
                                }
                                break;
                            // Same pattern as the code column: a header label, plus a content
                            // label bound to ReportItemShort when the content row has this field.
                            case Gartetix7TemplateFields.ReportItemShort:
                                lControl = CreateControlLabelFromTemplate(
                                    lColumnTemplate,
                                    lColumnTemplate.LEih_s255_01,
                                    lCurrentLocation,
                                    "xrLabelReportItemPageHeader_LabelShort",
                                    string.Empty,
                                    XRReportControlType.Label,
                                    out lCurrentLocation,
                                    false);
                                if (lControl != null)
                                {
                                    if (lControl.Text == string.Empty)
                                    {
                                        lControl.Text = " ";
                                    }
                                    lXRControlsHeader.Add(lControl);
                                    if (lColumnContentTemplate != null)
                                    {
                                        lCurrentLocationFooter.Y = 0;
                                        lXRControlsContent.Add(CreateControlLabelFromTemplate(
                                            lColumnContentTemplate,
                                            lColumnContentTemplate.LEih_s255_01,
                                            lCurrentLocationFooter,
                                            "xrLabelReportItem_LabelShort",
                                            "ReportItemShort",
                                            XRReportControlType.Label,
                                            out lCurrentLocationFooter,
                                            true));
                                    }
                                }
                                break;
                            // From here on, each field yields a header label only, even when the
                            // content row contains a matching column.
                            case Gartetix7TemplateFields.IsResponsible:
                                lControl = CreateControlLabelFromTemplate(
                                    lColumnTemplate,
                                    lColumnTemplate.LEih_s255_01,
                                    lCurrentLocation,
                                    "xrLabelReportItemPageHeader_LabelIsResponsible",
                                    string.Empty,
                                    XRReportControlType.Label,
                                    out lCurrentLocation,
                                    false);
                                if (lControl != null)
                                {
                                    if (lControl.Text == string.Empty)
                                    {
                                        lControl.Text = " ";
                                    }
                                    lXRControlsHeader.Add(lControl);
                                }
                                break;
                            case Gartetix7TemplateFields.Involved:
                                lControl = CreateControlLabelFromTemplate(
                                    lColumnTemplate,
                                    lColumnTemplate.LEih_s255_01,
                                    lCurrentLocation,
                                    "xrLabelReportItemPageHeader_LabelInvolved",
                                    string.Empty,
                                    XRReportControlType.Label,
                                    out lCurrentLocation,
                                    false);
                                if (lControl != null)
                                {
                                    if (lControl.Text == string.Empty)
                                    {
                                        lControl.Text = " ";
                                    }
                                    lXRControlsHeader.Add(lControl);
                                }
                                break;
                            case Gartetix7TemplateFields.DueDate:
                                lControl = CreateControlLabelFromTemplate(
                                    lColumnTemplate,
                                    lColumnTemplate.LEih_s255_01,
                                    lCurrentLocation,
                                    "xrLabelReportItemPageHeader_LabelDueDate",
                                    string.Empty,
                                    XRReportControlType.Label,
                                    out lCurrentLocation,
                                    false);
                                if (lControl != null)
                                {
                                    if (lControl.Text == string.Empty)
                                    {
                                        lControl.Text = " ";
                                    }
                                    lXRControlsHeader.Add(lControl);
                                }
                                break;
                            // Description maps to the control name ending in AttributeShort and
                            // Comment to the one ending in AttributeLong; these names are stored
                            // in the saved layout XML.
                            case Gartetix7TemplateFields.Description:
                                lControl = CreateControlLabelFromTemplate(
                                    lColumnTemplate,
                                    lColumnTemplate.LEih_s255_01,
                                    lCurrentLocation,
                                    "xrLabelReportItemPageHeader_LabelAttributeShort",
                                    string.Empty,
                                    XRReportControlType.Label,
                                    out lCurrentLocation,
                                    false);
                                if (lControl != null)
                                {
                                    if (lControl.Text == string.Empty)
                                    {
                                        lControl.Text = " ";
                                    }
                                    lXRControlsHeader.Add(lControl);
                                }
                                break;
                            case Gartetix7TemplateFields.Comment:
                                lControl = CreateControlLabelFromTemplate(
                                    lColumnTemplate,
                                    lColumnTemplate.LEih_s255_01,
                                    lCurrentLocation,
                                    "xrLabelReportItemPageHeader_LabelAttributeLong",
                                    string.Empty,
                                    XRReportControlType.Label,
                                    out lCurrentLocation,
                                    false);
                                if (lControl != null)
                                {
                                    if (lControl.Text == string.Empty)
                                    {
                                        lControl.Text = " ";
                                    }
                                    lXRControlsHeader.Add(lControl);
                                }
                                break;
                        }
                    }

                    //letzte control ist TextAlignment Right
                    if (lXRControlsHeader.Any())
                    {
                        // The last header label in LEih_i06 order is aligned top right; the others
                        // keep the control's default alignment.
                        lXRControlsHeader.Last().TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
                    }

                    //Header zur PageHeader mit Columns
                    XRPanel lXRPanelHeader = new()
                    {
                        Dpi = 254F,
                        HeightF = lCurrentLocation.Y,
                        Name = "xrPanelReportItemPageHeader_HeaderPanel"
                    };
                    // Header labels get 8 units of top and bottom padding at 254 dpi, replacing
                    // the zero padding set when they were created; content labels keep zero
                    // padding.
                    foreach (XRControl lXRControl in lXRControlsHeader)
                    {
                        lXRControl.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 8, 8, 254F);
                    }
                    // The panel takes the first header label's background colour; with no header
                    // labels it keeps its own default.
                    if (lXRControlsHeader.Any())
                    {
                        XRControl lXRControlFirstHeader = lXRControlsHeader.FirstOrDefault();
                        lXRPanelHeader.BackColor = lXRControlFirstHeader.BackColor;
                    }

                    lXRPanelHeader.Controls.AddRange(lXRControlsHeader.ToArray());

                    this.PageHeader.Controls.Add(lXRPanelHeader);
                    // Panel and band heights both come from the Y returned by the last header-row
                    // call. That Y is the cached font height of that label when it had positive
                    // height, and 0 when the label was skipped as too narrow.
                    this.PageHeader.HeightF = lCurrentLocation.Y;

                    // The status label starts where the content labels end horizontally and
                    // stretches to X = 1760; for example, content widths summing to 900 give a
                    // label 860 wide. Its Y of 0 puts it on the content row.
                    XRLabel lXRLabelStatus = new()
                    {
                        Dpi = 254F,
                        LocationF = new PointF(lCurrentLocationFooter.X, 0),
                        Name = "xrLabelReportItem_LabelStatus",
                        WidthF = 1760F - lCurrentLocationFooter.X,
                        TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight
                    };
                    // Filled on BeforePrint from StatusTextAndDate_FormattedForReport of the
                    // current data row.
                    lXRLabelStatus.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[StatusTextAndDate_FormattedForReport]"));
                    lXRControlsContent.Add(lXRLabelStatus);

                    //Footer zur Detail mit Content
                    lCurrentLocationFooter.Y += 25f;

                    // Order in Detail from top to bottom: historic content, current content, then
                    // sub report items.
                    XRSubreport lXRSubreportHistoricContent = new()
                    {
                        Dpi = 254F,
                        Name = "xrSubreport_ReportItemHistoricContent",
                        LocationFloat = new DevExpress.Utils.PointFloat(new PointF(0, lCurrentLocationFooter.Y))
                    };
                    lXRControlsContent.Add(lXRSubreportHistoricContent);
                    // Y advances by the subreport's own HeightF plus 25, so the next subreport
                    // starts below this one.
                    lCurrentLocationFooter.Y = lCurrentLocationFooter.Y + lXRSubreportHistoricContent.HeightF + 25f;

                    XRSubreport lXRSubreportCurrentContent = new()
                    {
                        Dpi = 254F,
                        Name = "xrSubreport_ReportItemCurrentContent",
                        LocationFloat = new DevExpress.Utils.PointFloat(new PointF(0, lCurrentLocationFooter.Y))
                    };
                    lXRControlsContent.Add(lXRSubreportCurrentContent);
                    lCurrentLocationFooter.Y = lCurrentLocationFooter.Y + lXRSubreportCurrentContent.HeightF + 25f;

                    XRSubreport lXRSubreportReportItemSubReportItem = new()
                    {
                        Dpi = 254F,
                        Name = "xrSubreport_ReportItemSubReportItemContent",
                        LocationFloat = new DevExpress.Utils.PointFloat(new PointF(0, lCurrentLocationFooter.Y))
                    };
                    lXRControlsContent.Add(lXRSubreportReportItemSubReportItem);
                    lCurrentLocationFooter.Y = lCurrentLocationFooter.Y + lXRSubreportReportItemSubReportItem.HeightF + 25f;

                    // All content controls, including the status label and the three subreports,
                    // are added to Detail in one call.
                    this.Detail.Controls.AddRange(lXRControlsContent.ToArray());
                }
                catch
                {
                    ErrorLogger.StaticLogger.Log(ErrorLogLevel.Warning, this, "Error while creating ReportItemHeaderRow GartetixXTemplate from Gartetix7Template: " + _gartetix7TemplateId.ToString());
                    // Rethrowing skips the remaining sections and lands in the outer catch, which
                    // logs a second time with the exception.
                    throw;
                }

                // Report aus bbl7050T erstellen: ChildRow
                try
                {
                    // Two Gartetix7Migrate_ReportItem instances are built from the same template
                    // id, one with true and CurrentOwner and one with false and HistoricOwner.
                    // Only the current one supplies gContentWidth.
                    Gartetix7Migrate_ReportItem lReportCurrentContentItem = new(aGartetix7TemplateId, true, XRReportReportItemType.CurrentOwner);
                    gTemplateReportItemCurrent = lReportCurrentContentItem.gTemplateReportItemContent;
                    gTemplateInvolvedCurrent = lReportCurrentContentItem.gTemplateInvolved;
                    gContentWidth = lReportCurrentContentItem.gContentWidth;

                    Gartetix7Migrate_ReportItem lReportHistoricContentItem = new(aGartetix7TemplateId, false, XRReportReportItemType.HistoricOwner);
                    gTemplateReportItemHistoric = lReportHistoricContentItem.gTemplateReportItemContent;
                    gTemplateInvolvedHistoric = lReportHistoricContentItem.gTemplateInvolved;
                }
                catch
                {
                    ErrorLogger.StaticLogger.Log(ErrorLogLevel.Warning, this, "Error while creating ReportItemContentRow GartetixXTemplate from Gartetix7Template: " + _gartetix7TemplateId.ToString());
                    throw;
                }
                // XML nach Template-Tabelle bbl7055T kopieren, bzw. zusammenbauen             
                try
                {
                    // Read directly from TemplateManager rather than through gTemplate; only its
                    // LEvw_Bezeichnung is used, as the chain's TemplateLong. If no row matches,
                    // accessing Item1 throws and this section's catch handles it.
                    var lReportItemRow = TemplateManager.GetReportItemTemplate(_gartetix7TemplateId).FirstOrDefault(s => s.Item1.LEvw_Zuo1 == 2 &&
                                                                                       s.Item1.LEvw_Zuo2 == 2 &&
                                                                                       s.Item1.LEvw_Zuo3 == 3);
                    //http://support.devexpress.com/KB/T74185
                    using (MemoryStream lMemoryStreamXmlPart1 = new())
                    {
                        // Serializes the report as built so far into the stream: the page header
                        // panel, the content labels, the status label and the subreports.
                        this.SaveLayoutToXml(lMemoryStreamXmlPart1);
                        // Rewinds after writing; without this the reader would start at the end of
                        // the stream and ReadToEnd would return an empty string.
                        lMemoryStreamXmlPart1.Position = 0;
                        using (StreamReader lReaderXmlPart1 = new(lMemoryStreamXmlPart1))
                        {
                            string lReportXml = lReaderXmlPart1.ReadToEnd();
                            // A new chain is created on each construction, and the XML string is
                            // stored unchanged in TemplateXML.
                            gTemplateReportItemChain = new TemplateReportItemChain();

                            gTemplateReportItemChain.TemplateXML = lReportXml;

                            //Kopf
                            gTemplateReportItemChain.Gartetix7Template = true;
                            gTemplateReportItemChain.Gartetix7TemplateID = _gartetix7TemplateId;
                            // The template counts as default when the header row's LEvw_i02 equals
                            // -1; this flag is copied below to both item templates and both
                            // involved templates.
                            gTemplateReportItemChain.DefaultTemplate = (gHeaderTemplate.Item1.LEvw_i02 == -1);
                            //Code/Kurzbz
                            gTemplateReportItemChain.TemplateShort = gHeaderTemplate.Item1.LEvw_Code;
                            //Bezeichnung
                            gTemplateReportItemChain.TemplateLong = lReportItemRow.Item1.LEvw_Bezeichnung;
                            // One specific stored name is replaced by another fixed name; every
                            // other name passes through unchanged.
                            if (gTemplateReportItemChain.TemplateLong == "Punkte im Bericht - Spalten MusterfirmaTest")
                            {
                                gTemplateReportItemChain.TemplateLong = "Punkte im Bericht - Spalten Monatsbericht";
                            }
                            //Zuordnung
                            gTemplateReportItemChain.TemplateDescription = gHeaderTemplate.Item1.LEvw_Beschreibung;
                            gTemplateReportItemChain.ContentWidth = gContentWidth;

                            // DefaultFontSize is set only when LEvw_d11 has a value; otherwise the
                            // chain keeps its own value.
                            gTemplateReportItemChain.DefaultFontName = gHeaderTemplate.Item1.LEvw_x100_1;
                            if (gHeaderTemplate.Item1.LEvw_d11 != null)
                            {
                                gTemplateReportItemChain.DefaultFontSize = (float)gHeaderTemplate.Item1.LEvw_d11;
                            }

                            gTemplateReportItemChain.CreationDate = DateTime.Now;
                            // Records when the migration ran and which user ran it, not data from
                            // the legacy template.
                            gTemplateReportItemChain.CreatedByID = RightsManager.UserEnvironment.CurrentUser.UserID;

                            //Items
                            //ReportItemChainVersion
                            gTemplateReportItemCurrent.DefaultTemplate = gTemplateReportItemChain.DefaultTemplate;

                            gTemplateReportItemCurrent.TemplateShort = gHeaderTemplate.Item1.LEvw_Code;
                            //Bezeichnung
                            gTemplateReportItemCurrent.TemplateLong = gHeaderTemplate.Item1.LEvw_Bezeichnung;
                            //ReportItemChainHistoric
                            gTemplateReportItemHistoric.DefaultTemplate = gTemplateReportItemChain.DefaultTemplate;

                            gTemplateReportItemHistoric.TemplateShort = gHeaderTemplate.Item1.LEvw_Code;
                            //Bezeichnung
                            gTemplateReportItemHistoric.TemplateLong = gHeaderTemplate.Item1.LEvw_Bezeichnung;

                            // The chain's item set is replaced by a new set holding the current
                            // and historic templates; the involved set below is handled the same
                            // way.
                            gTemplateReportItemChain.TemplateReportItem = new HashSet<TemplateReportItem>() { gTemplateReportItemCurrent, gTemplateReportItemHistoric };

                            //Involved
                            //ReportItemChainVersion
                            gTemplateInvolvedCurrent.DefaultTemplate = gTemplateReportItemChain.DefaultTemplate;

                            gTemplateInvolvedCurrent.TemplateShort = gHeaderTemplate.Item1.LEvw_Code;
                            //Bezeichnung
                            gTemplateInvolvedCurrent.TemplateLong = gHeaderTemplate.Item1.LEvw_Bezeichnung;
                            //ReportItemChainHistoric
                            gTemplateInvolvedHistoric.DefaultTemplate = gTemplateReportItemChain.DefaultTemplate;

                            gTemplateInvolvedHistoric.TemplateShort = gHeaderTemplate.Item1.LEvw_Code;
                            //Bezeichnung
                            gTemplateInvolvedHistoric.TemplateLong = gHeaderTemplate.Item1.LEvw_Bezeichnung;

                            gTemplateReportItemChain.TemplateInvolved = new HashSet<TemplateInvolved>() { gTemplateInvolvedCurrent, gTemplateInvolvedHistoric };


                            // The header panel and its Version and Short labels are found by the
                            // names given when they were created. If the panel is missing, neither
                            // column position is set.
                            XRPanel lXRPanelHeaderWidth = this.Bands[BandKind.PageHeader].FindControl("xrPanelReportItemPageHeader_HeaderPanel", true) as XRPanel;
                            if (lXRPanelHeaderWidth != null)
                            {
                                XRLabel lXRLabelPanelHeaderFirstField = lXRPanelHeaderWidth.FindControl("xrLabelReportItemPageHeader_LabelVersion", true) as XRLabel;
                                XRLabel lXRLabelPanelHeaderSecondField = lXRPanelHeaderWidth.FindControl("xrLabelReportItemPageHeader_LabelShort", true) as XRLabel;
                                gTemplateReportItemChain.FirstColumnXLocation = lXRLabelPanelHeaderFirstField != null ? lXRLabelPanelHeaderFirstField.LocationF.X : 0;
                                // SecondColumnXLocation falls back in order: the Short label's X,
                                // else the Version label's width, else 320. For example, a Version
                                // label at X 0 with width 400 and no Short label gives 400.
                                // FirstColumnXLocation is 0 without a Version label.
                                gTemplateReportItemChain.SecondColumnXLocation = lXRLabelPanelHeaderSecondField != null ? lXRLabelPanelHeaderSecondField.LocationF.X : lXRLabelPanelHeaderFirstField != null ? lXRLabelPanelHeaderFirstField.WidthF : 320;
                            }
                        }
                    }
                }
                catch
                {
                    ErrorLogger.StaticLogger.Log(ErrorLogLevel.Warning, this, "Error while saving XML - GartetixXTemplate from Gartetix7Template: " + _gartetix7TemplateId.ToString());
                    throw;
                }
            }
            catch (Exception exc)
            {
                // Any exception rethrown by the three sections ends here. The partial chain is
                // dropped, but the item and involved fields keep whatever was assigned before the
                // failure.
                ErrorLogger.StaticLogger.Log(ErrorLogLevel.Warning, this, "Error migrating GartetixXTemplate from Gartetix7Template: " + _gartetix7TemplateId.ToString(), exc);
                gTemplateReportItemChain = null;
            }
        }

        /// <summary>
        /// Creates one control from a template column and reports where the next control would go.
        /// Left, height and width come from LEih_d06, d07 and d08, and Y comes from
        /// aCurrentLocation. Columns no wider than 10 units produce no control and leave the
        /// location unchanged.
        /// </summary>
        private XRControl CreateControlLabelFromTemplate(BBLEih_Inhalt_Model aTemplate, string aText, PointF aCurrentLocation, string aLabelNaming, string aBindingExpressionString, XRReportControlType aControlType, out PointF aNewLocation, bool aIsReportItemHeaderRow)
        {
            // The factor 0.10 * 254 / 2.54 equals 10, so a template value of 32 becomes 320 in the
            // report unit of tenths of a millimetre.
            float lLeft = (float)(aTemplate.LEih_d06 * 0.10F * 254 / 2.54);
            float lHeight = (float)(aTemplate.LEih_d07 * 0.10F * 254 / 2.54);

            float lWidth = (float)(aTemplate.LEih_d08 * 0.10F * 254 / 2.54);
            XRControl lControl = null;

            if (lWidth > 10)
            {
                List<ExpressionBinding> lExpressionBindings = new();
                switch (aControlType)
                {
                    case XRReportControlType.Label:
                        lControl = new XRLabel();
                        ((XRLabel)lControl).Multiline = true;
                        // The font comes from TemplateManager.gTemplate_Font for this column; its
                        // Bold flag is copied to gHeaderBold further down.
                        Font lFont = TemplateManager.gTemplate_Font(aTemplate, 0);
                        lControl.Font = lFont;
                        Color lForeColor = Color.Black;
                        // Foreground defaults to black and is converted from LEih_d03 through
                        // ColorTools.BgrToColor only when it differs from 16777215. Background
                        // defaults to white and is converted from LEih_d04 only when nonzero.
                        if (aTemplate.LEih_d03 != 16777215)
                        {
                            lForeColor = ColorTools.BgrToColor((int)aTemplate.LEih_d03);
                        }
                        Color lBackColor = Color.White;
                        if (aTemplate.LEih_d04 != 0)
                        {
                            lBackColor = ColorTools.BgrToColor((int)aTemplate.LEih_d04);
                        }
                        lControl.ForeColor = lForeColor;
                        lControl.BackColor = lBackColor;
                        gHeaderBold = lFont.Bold;
                        break;
                    // Rich text controls get no font, colour or Bold handling; the default case
                    // leaves lControl null.
                    case XRReportControlType.RichText:
                        lControl = new XRRichText();
                        break;
                    default:
                        break;
                }
                // A field name means data-bound content, bound on BeforePrint to Rtf for rich text
                // or Text otherwise and wrapped in brackets, so ReportItemShort becomes
                // [ReportItemShort].
                if (!string.IsNullOrWhiteSpace(aBindingExpressionString))
                {
                    ExpressionBinding lExpressionBinding = new ExpressionBinding("BeforePrint", aControlType == XRReportControlType.RichText ? "Rtf" : "Text", "[" + aBindingExpressionString + "]");
                    lExpressionBindings.Add(lExpressionBinding);
                }
                else
                {
                    // Without a field name, the control shows localized header text. Each integer
                    // from 0 up to the number of PrintLanguage names is cast to PrintLanguage, and
                    // any non-blank text from LocalizedHeaderColumn is added as a binding whose
                    // property is a per-language class name.
                    for (int i = 0; i < System.Enum.GetNames(typeof(PrintLanguage)).Length; i++)
                    {
                        string lLocalizedTextFromTemplate = LocalizedHeaderColumn((PrintLanguage)i, aTemplate.LEih_i05);
                        if (!string.IsNullOrWhiteSpace(lLocalizedTextFromTemplate))
                        {
                            string lLocalizationClassName = string.Empty;
                            switch ((PrintLanguage)i)
                            {
                                case PrintLanguage.German:
                                    lLocalizationClassName = "gartetixX_German";
                                    break;
                                case PrintLanguage.English:
                                    lLocalizationClassName = "gartetixX_English";
                                    break;
                                case PrintLanguage.Italian:
                                    lLocalizationClassName = "gartetixX_Italian";
                                    break;
                                case PrintLanguage.French:
                                    lLocalizationClassName = "gartetixX_French";
                                    break;
                                // Languages other than the four named ones use the English class
                                // name.
                                default:
                                    lLocalizationClassName = "gartetixX_English";
                                    break;
                            }
                            ExpressionBinding lExpressionBinding = new ExpressionBinding("expression_Gartetix.GartetixX.Localization", lLocalizationClassName, lLocalizedTextFromTemplate);
                            lExpressionBindings.Add(lExpressionBinding);
                        }
                    }
                }

                if (lControl != null)
                {
                    lControl.Dpi = 254F;
                    lControl.LocationFloat = new DevExpress.Utils.PointFloat(lLeft, aCurrentLocation.Y);
                    lControl.Name = aLabelNaming;
                    lControl.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0);
                    lControl.SizeF = new SizeF(lWidth, lHeight);
                    // The template text aText is used only when no binding was added, meaning
                    // there was no field name and no localized text in any language.
                    if (lExpressionBindings != null)
                    {
                        if (lExpressionBindings.Any())
                        {
                            lControl.ExpressionBindings.AddRange(lExpressionBindings.ToArray());
                        }
                        else
                        {
                            lControl.Text = aText;
                        }
                    }
                    else
                    {
                        lControl.Text = aText;
                    }
                }

                aNewLocation = aCurrentLocation;
                // Y changes only when the incoming Y is below the control's height. The
                // constructor always passes Y = 0, so a control with positive height sets Y to the
                // height of the cached font with the same name, size and styles, not to the
                // control's height.
                if (aCurrentLocation.Y < lControl.HeightF)
                {
                    Font lFontCheckHeight = Caches.CacheManager.CheckFontCache(lControl.Font.Name, lControl.Font.Size, lControl.Font.Bold, lControl.Font.Italic, lControl.Font.Underline, lControl.Font.Strikeout, FontWeightType.Normal);
                    aNewLocation.Y = lFontCheckHeight.Height;
                }
                // X only accumulates widths, because placement uses lLeft from the template;
                // callers use it as the total width created so far, for example to place the
                // status label.
                aNewLocation.X = aNewLocation.X + lWidth;
            }
            else
            {
                aNewLocation = aCurrentLocation;
            }

            return lControl;
        }

        private Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> _headerTemplate;
        /// <summary>
        /// Lazily finds and caches the header row, the first with Zuo1, Zuo2 and Zuo3 equal to 2, 2
        /// and 2. It stays null, and is retried on every access, while gTemplate is null or no row
        /// matches.
        /// </summary>
        private Tuple<BBLEvw_Verwaltung_Model /* Header */, IEnumerable<BBLEih_Inhalt_Model> /* Content */> gHeaderTemplate
        {
            get
            {
                if (_headerTemplate == null)
                {
                    if (gTemplate == null)
                    {
                        gTemplate = TemplateManager.GetReportItemTemplate(_gartetix7TemplateId);
                    }
                    if (gTemplate != null)
                    {
                        //ReportItemHeaderRow
                        _headerTemplate = gTemplate.FirstOrDefault(s => s.Item1.LEvw_Zuo1 == 2 &&
                                                                        s.Item1.LEvw_Zuo2 == 2 &&
                                                                        s.Item1.LEvw_Zuo3 == 2);
                    }
                }
                return _headerTemplate;
            }
        }

        /// <summary>
        /// Recomputed on each access, not cached: the header row's columns with LEih_i06 &gt; 0,
        /// sorted ascending, the same as ShownColumns.Item1. It requires a header row to exist.
        /// </summary>
        internal List<BBLEih_Inhalt_Model> ShownHeaderColumns
        {
            get
            {
                return gHeaderTemplate.Item2.Where(s => s.LEih_i06 > 0).OrderBy(s => s.LEih_i06).ToList();
            }
        }


        private Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> _columnTemplate;
        /// <summary>
        /// Same lazy pattern as gHeaderTemplate, for the content row identified by Zuo3 equal to 3.
        /// </summary>
        private Tuple<BBLEvw_Verwaltung_Model /* Content */, IEnumerable<BBLEih_Inhalt_Model> /* Content */> gColumnTemplate
        {
            get
            {
                if (_columnTemplate == null)
                {
                    if (gTemplate == null)
                    {
                        gTemplate = TemplateManager.GetReportItemTemplate(_gartetix7TemplateId);
                    }
                    if (gTemplate != null)
                    {
                        _columnTemplate = gTemplate.FirstOrDefault(s => s.Item1.LEvw_Zuo1 == 2 &&
                                                                        s.Item1.LEvw_Zuo2 == 2 &&
                                                                        s.Item1.LEvw_Zuo3 == 3);
                    }
                }
                return _columnTemplate;
            }
        }

        internal List<BBLEih_Inhalt_Model> ShownContentColumns
        {
            get
            {
                // Content counterpart of ShownHeaderColumns, recomputed on each access from
                // gColumnTemplate.
                return gColumnTemplate.Item2.Where(s => s.LEih_i06 > 0).OrderBy(s => s.LEih_i06).ToList();
            }
        }


        private Tuple<List<BBLEih_Inhalt_Model>, List<BBLEih_Inhalt_Model>> _shownColumns;
        /// <summary>
        /// Builds both column lists in one pass over gTemplate and caches the pair, so later
        /// accesses return the same lists. When gTemplate cannot be loaded it returns null and
        /// caches nothing.
        /// </summary>
        internal Tuple<List<BBLEih_Inhalt_Model>, List<BBLEih_Inhalt_Model>> ShownColumns
        {
            get
            {
                if (_shownColumns == null)
                {
                    if (gTemplate == null)
                    {
                        gTemplate = TemplateManager.GetReportItemTemplate(_gartetix7TemplateId);
                    }
                    // Both rows must exist: a FirstOrDefault returning null makes .Item2 throw,
                    // and the exception reaches the constructor's first catch.
                    if (gTemplate != null)
                    {
                        //Header Field-Names
                        List<BBLEih_Inhalt_Model> lRowHeaderFields =
                            gTemplate.FirstOrDefault(s => s.Item1.LEvw_Zuo1 == 2 &&
                                                          s.Item1.LEvw_Zuo2 == 2 &&
                                                          s.Item1.LEvw_Zuo3 == 2).Item2.Where(s =>
                                                                                s.LEih_i06 > 0).OrderBy(s => s.LEih_i06).ToList();

                        //Row Columns Field-Names
                        List<BBLEih_Inhalt_Model> lRowContentFields =
                            gTemplate.FirstOrDefault(s => s.Item1.LEvw_Zuo1 == 2 &&
                                                          s.Item1.LEvw_Zuo2 == 2 &&
                                                          s.Item1.LEvw_Zuo3 == 3).Item2.Where(s =>
                                                                                s.LEih_i06 > 0).OrderBy(s => s.LEih_i06).ToList();

                        _shownColumns = new Tuple<List<BBLEih_Inhalt_Model>, List<BBLEih_Inhalt_Model>>(lRowHeaderFields,
                                                                                                        lRowContentFields);
                    }
                }
                return _shownColumns;
            }
        }

        /// <summary>
        /// Returns the stored text for one field in one print language, or null when the template,
        /// the language row or the field entry is missing. Language rows are those with LEvw_i12
        /// equal to 2 and LEvw_i06 equal to the language's integer value.
        /// </summary>
        private string LocalizedHeaderColumn(PrintLanguage aPrintLanguage, Gartetix7TemplateFields aTemplateField)
        {
            if (gTemplate == null)
            {
                gTemplate = TemplateManager.GetReportItemTemplate(_gartetix7TemplateId);
            }
            if (gTemplate != null)
            {
                //Row Columns Field-Names
                Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> lLanguageRow =
                    gTemplate.FirstOrDefault(s => s.Item1.LEvw_i12 == 2 &&
                                                  s.Item1.LEvw_i06 == (int)aPrintLanguage);
                if (lLanguageRow != null)
                {
                    // If a language row lists the same field more than once, the first entry wins.
                    BBLEih_Inhalt_Model lFieldEntry = lLanguageRow.Item2.FirstOrDefault(s => s.LEih_i05 == aTemplateField);
                    if (lFieldEntry != null)
                    {
                        return lFieldEntry.LEih_s255_01;
                    }
                }
            }
            return null;
        }

        //http://www.devexpress.com/Support/Center/Example/Details/E4289
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the object data source, so it is disposed only on explicit disposal
            // and before the base report's own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.objectDataSourceReportItem = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceReportItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 0F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 0F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.PageHeader.Dpi = 254F;
            this.PageHeader.HeightF = 0F;
            this.PageHeader.Name = "PageHeader";
            // 
            // objectDataSourceReportItem
            // 
            this.objectDataSourceReportItem.DataSource = typeof(Data.ReportItem);
            this.objectDataSourceReportItem.Name = "objectDataSourceReportItem";
            // 
            // Gartetix7Migrate_ReportItemChain
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.PageHeader});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSourceReportItem});
            this.DataSource = this.objectDataSourceReportItem;
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0, 0, 0, 0);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceReportItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #endregion
    }
}
