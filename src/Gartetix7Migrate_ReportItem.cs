/*
 * Turns one legacy template into a DevExpress report layout and stores that layout's XML in a new
 * TemplateReportItem. The constructor reads the template's shown rows in display order. It places
 * a date label and a rich-text content control, and it sizes one shared involved-persons
 * subreport. Empty placeholder subreports are stacked below them, with a running Y position
 * (currentY) carrying each bottom edge to the next control. A Gartetix7Migrate_Involved built from
 * the same template id supplies gTemplateInvolved. All generated controls go into the Detail band
 * at once, and the saved layout becomes gTemplateReportItemContent.
 */
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Log.ErrorLogger;
using Gartetix.GartetixX.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Gartetix.GartetixX.Migration
{
    using System.ComponentModel;
    using DevExpress.XtraPrinting;

    public class Gartetix7Migrate_ReportItem : XtraReport
    {
        /// <summary>
        /// Set in the constructor before ShownColumns is first read, because the gTemplate getter
        /// uses it to load and cache the template.
        /// </summary>
        private int _gartetix7TemplateId;
        /// <summary>
        /// Keeps only rows whose LEih_i06 is above zero, sorted ascending by it, so LEih_i06 acts
        /// as display order and zero hides a row. The filter and sort are redone on every read. If
        /// gTemplate returned null, reading Item2 throws a NullReferenceException.
        /// </summary>
        internal List<BBLEih_Inhalt_Model> ShownColumns
        {
            get
            {
                return gTemplate.Item2.Where(s => s.LEih_i06 > 0).OrderBy(s => s.LEih_i06).ToList();
            }
        }
        /// <summary>
        /// Copied into the produced TemplateReportItem and passed on to Gartetix7Migrate_Involved.
        /// </summary>
        internal XRReportReportItemType _type;

        private Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> _template;
		/// <summary>
		/// Loads the templates for _gartetix7TemplateId on first use. It picks the first entry
		/// whose LEvw_Zuo1, Zuo2 and Zuo3 are 2, 2 and 3. The cache test is on _template only, so
		/// when no entry matches, every later read loads again.
		/// </summary>
		private Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> gTemplate
		{
			get
			{
				if (_template == null)
				{
					var lTemplates = TemplateManager.GetReportItemTemplate(_gartetix7TemplateId);
					if (lTemplates != null)
					{
						_template = lTemplates.FirstOrDefault(s => s.Item1.LEvw_Zuo1 == 2 && s.Item1.LEvw_Zuo2 == 2 && s.Item1.LEvw_Zuo3 == 3);
                        // The same 2/2 filter with Zuo3 equal to 2 is kept as a deferred query, so
                        // it is only evaluated when enumerated.
                        _localizedTemplates = lTemplates.Where(s => s.Item1.LEvw_Zuo1 == 2 && s.Item1.LEvw_Zuo2 == 2 && s.Item1.LEvw_Zuo3 == 2);
					}
				}
				return _template;
			}
		}

        /// <summary>
        /// Filled at the end of the constructor; callers read it after construction to get the
        /// migrated layout XML.
        /// </summary>
        public TemplateReportItem gTemplateReportItemContent;
        /// <summary>
        /// Taken from a temporary Gartetix7Migrate_Involved that is disposed as soon as this value
        /// is copied.
        /// </summary>
        public TemplateInvolved gTemplateInvolved;
        private IEnumerable<Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>> _localizedTemplates;

        /// <summary>
        /// Width of the last content rich-text control created; stays 0 when no content row yields
        /// a control.
        /// </summary>
        public float gContentWidth;
        public Gartetix7Migrate_ReportItem(int aGartetix7TemplateId, bool aIsCurrentItemTemplate, XRReportReportItemType aType)
        {
            InitializeComponent();
            _gartetix7TemplateId = aGartetix7TemplateId;
            _type = aType;

            // Tracks where the last placed label ended; CreateControlLabelFromTemplate hands back
            // an updated copy through its out parameter.
            System.Drawing.PointF lLocation = new System.Drawing.PointF(0, 0);
            float maxContentWidth = 0;
            float currentY = 0;
            List<XRControl> ControlsInBand = new List<XRControl>();

            XRSubreport xrInvolved = null;
            XRSubreport xrContent = null;
            XRSubreport xrDocuments = null;

            // XRLabel starts visible, and the test inside the row loop relies on that. The label
            // is styled from the first shown row only, added once, and then hidden.
            XRLabel xrFallbackFontLabel = new XRLabel
            {
                Name = "xrLabelReportItem_Gartetix7FallbackFont"
            };
            // The first placeholder goes at Y 0 with the default 1760 width, and the returned Y
            // becomes the top of the template rows.
            currentY = GenerateSubReport(ControlsInBand, "xrSubreport_ReportItemImagesBefore", currentY, aBottomSpacing: 0);
            // Read once so the filter and sort run a single time for the loop.
            var lShownColumns = ShownColumns;
            try
            {
                lLocation.Y = currentY;

                float rowHeightForHeaderRow = 0;
                float maxHeightOfCurrentContentLabelRow = 0;
                System.Drawing.PointF contentLocation = default;
                foreach (var row in lShownColumns)
                {
                    switch (row.LEih_i05)
                    {
                        case Gartetix7TemplateFields.Datum:
                            contentLocation = lLocation;
                            // The date label goes where the previous row ended, and lLocation is
                            // moved past it. contentLocation keeps the position from before, so
                            // the content row later starts on the same line as the date header.
                            XRLabel xrHeaderRowLabel = CreateControlLabelFromTemplate(row, row.LEih_s255_01, lLocation, "xrLabelReportItem_LabelVersion", "ReportItemVersion_FormattedForReport", XRReportControlType.Label, out lLocation, false) as XRLabel;
                            if (xrHeaderRowLabel != null)
                            {
                                rowHeightForHeaderRow = xrHeaderRowLabel.HeightF;
                                ControlsInBand.Add(xrHeaderRowLabel);
                            }

                            // The attributes and documents subreports are created on the first
                            // date row only. They are positioned at the end, after every other
                            // height is known.
                            if (xrContent == null)
                            {
                                xrContent = new XRSubreport
                                {
                                    Dpi = 254f,
                                    Name = "xrSubReport_Attributes"
                                };

                                ControlsInBand.Add(xrContent);
                            }
                            if (xrDocuments == null)
                            {
                                xrDocuments = new XRSubreport
                                {
                                    Dpi = 254f,
                                    Name = "xrSubReport_Documents"
                                };

                                ControlsInBand.Add(xrDocuments);
                            }
                            // The conversion multiplies LEih_d08 by 10, so a width of 30 adds 300
                            // report units (tenths of a millimetre) to the total content width.
                            maxContentWidth = maxContentWidth + (float)((row.LEih_d08 * 0.1f) * 254 / 2.54);
                            if (maxHeightOfCurrentContentLabelRow < rowHeightForHeaderRow)
                            {
                                maxHeightOfCurrentContentLabelRow = rowHeightForHeaderRow;
                            }
                            break;
                        case Gartetix7TemplateFields.Bemerkung:
                            // This uses contentLocation rather than lLocation, so the content sits
                            // on the date header's line. If no date row came earlier,
                            // contentLocation is still the default and the content starts at Y 0.
                            XRControl xrControlContentRow = CreateControlLabelFromTemplate(row, row.LEih_s255_01, contentLocation, "xrRichTextReportItem_Content", "ReportItemContentRTF", XRReportControlType.RichText, out lLocation, false);
                            if (xrControlContentRow != null)
                            {
                                ControlsInBand.Add(xrControlContentRow);
                                // When several content rows exist, the last one's width wins.
                                gContentWidth = xrControlContentRow.WidthF;
                            }
                            maxContentWidth = maxContentWidth + (float)((row.LEih_d08 * 0.1f) * 254 / 2.54);
                            if (xrControlContentRow != null && maxHeightOfCurrentContentLabelRow < xrControlContentRow.HeightF)
                            {
                                maxHeightOfCurrentContentLabelRow = xrControlContentRow.HeightF;
                            }
                            break;
                        case Gartetix7TemplateFields.PersonalienDetail:
                        case Gartetix7TemplateFields.PersonalienFunktion:
                        case Gartetix7TemplateFields.PersonalienFirma:
                        case Gartetix7TemplateFields.PersonalienArt:
                        case Gartetix7TemplateFields.PersonalienTelefon:
                            // The first personalia row places the subreport at its converted left
                            // offset and stretches it to the 1760 right edge. For example,
                            // LEih_d06 = 120 gives X 1200 and width 560.
                            if (xrInvolved == null)
                            {
                                xrInvolved = new XRSubreport
                                {
                                    Dpi = 254f,
                                    Name = "xrSubreport_Involved",
                                    LocationFloat = new DevExpress.Utils.PointFloat((float)((row.LEih_d06 * 0.1f) * 254 / 2.54), lLocation.Y),
                                };
                                xrInvolved.WidthF = 1760 - xrInvolved.LocationFloat.X;
                                ControlsInBand.Add(xrInvolved);
                                if (maxHeightOfCurrentContentLabelRow < xrInvolved.HeightF)
                                {
                                    maxHeightOfCurrentContentLabelRow = xrInvolved.HeightF;
                                }
                            }
                            else
                            {
                                // Later personalia rows can only move the subreport further left,
                                // which widens it. It ends at the smallest left offset among these
                                // rows.
                                float currentPositionX = xrInvolved.LocationF.X;
                                if (currentPositionX > (float)((row.LEih_d06 * 0.1f) * 254 / 2.54))
                                {
                                    xrInvolved.LocationFloat = new DevExpress.Utils.PointFloat(
                                    (float)((row.LEih_d06 * 0.1f) * 254 / 2.54),
                                    lLocation.Y);
                                    xrInvolved.WidthF = 1760 - xrInvolved.LocationFloat.X;
                                }
                            }

                            break;
                    }
                    if (xrFallbackFontLabel.Visible)
                    {
                        xrFallbackFontLabel.Visible = false;
                        xrFallbackFontLabel.Font = TemplateManager.gTemplate_Font(row, 0f);
                        // LEih_d03 is read with .Value here, so the first shown row must carry a
                        // colour value.
                        xrFallbackFontLabel.ForeColor = ColorTools.BgrToColor((int)row.LEih_d03.Value);

                        ControlsInBand.Add(xrFallbackFontLabel);
                    }
                }
                // The rows start at currentY, so currentY moves down by the tallest height among
                // the date label, content control and involved area.
                currentY += maxHeightOfCurrentContentLabelRow;
            }
            catch (Exception ex)
            {
                // Logs with the template id and rethrows, so a failed row stops the whole
                // construction.
                StaticLogger.Log(ErrorLogLevel.Error, this, "Error while creating ReportItemHistoryContentRow GartetixXTemplate from Gartetix7Template: " + _gartetix7TemplateId, ex);
                throw;
            }

            if (xrInvolved == null)
            {
                // nothing involved to show -> just add a 1 pixel width subreport
                xrInvolved = new XRSubreport
                {
                    Dpi = 254f,
                    Name = "xrSubreport_Involved",
                    LocationFloat = new DevExpress.Utils.PointFloat(1760-1, lLocation.Y),
                    WidthF = 1,
                };
                ControlsInBand.Add(xrInvolved);
            }
            // This is always true here, since the block above supplies a placeholder. The involved
            // layout is built from the subreport's final X position.
            if (xrInvolved != null)
            {
                using Gartetix7Migrate_Involved lInvolved = new Gartetix7Migrate_Involved(aGartetix7TemplateId, xrInvolved.LocationFloat.X, aType);
                this.gTemplateInvolved = lInvolved.gTemplateInvolved;
            }

            // The free-text and comment subreports use the summed content width, which is 0 when
            // no date or content row contributed. The images-after subreport keeps the full 1760
            // width.
            currentY = GenerateSubReport(ControlsInBand, "xrSubreport_ReportItemRtfFreeText", currentY, maxContentWidth);
            currentY = GenerateSubReport(ControlsInBand, "xrSubreport_ReportItemImagesAfter", currentY, aBottomSpacing: 0);
            currentY = GenerateSubReport(ControlsInBand, "xrSubreport_ReportItemRtfComment", currentY, maxContentWidth);

            // The attributes and documents subreports are stacked last, below the free text,
            // images and comment, and share the content width.
            if (xrContent != null)
            {
                xrContent.LocationFloat = new DevExpress.Utils.PointFloat(0, currentY);
                xrContent.WidthF = maxContentWidth;
                xrContent.CanShrink = true;
                currentY += xrContent.HeightF;
            }
            if (xrDocuments != null)
            {
                xrDocuments.LocationFloat = new DevExpress.Utils.PointFloat(0, currentY);
                xrDocuments.WidthF =maxContentWidth;
                xrDocuments.CanShrink = true;
                currentY += xrDocuments.HeightF;
            }
            // Controls are added in one batch only after every position and width has been
            // settled.
            Detail.Controls.AddRange(ControlsInBand.ToArray());

            try
            {
                using (var xmlStream = new System.IO.MemoryStream())
                {
                    // The layout is written into memory, and the stream is rewound before reading.
                    // Without the rewind, ReadToEnd would start at the end and return an empty
                    // string.
                    SaveLayoutToXml(xmlStream);
                    xmlStream.Position = 0;
                    using (var reader = new System.IO.StreamReader(xmlStream))
                    {
                        string rawXmlData = reader.ReadToEnd();


                        gTemplateReportItemContent = new TemplateReportItem();
                        gTemplateReportItemContent.TemplateXML = rawXmlData;
                        gTemplateReportItemContent.Gartetix7Template = true;
                        gTemplateReportItemContent.Type = _type;

                        gTemplateReportItemContent.CreationDate = DateTime.Now;
                        // The creator is the currently logged-in user. A failure anywhere in this
                        // block is logged with the template id and rethrown.
                        gTemplateReportItemContent.CreatedByID = RightsManager.UserEnvironment.CurrentUser.UserID;
                    }
                }
            }
            catch (Exception)
            {
                Log.ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, this, $"Error Migratin ReportItemTemplate. Gartetix7Template-ID: {this._gartetix7TemplateId}", null);
                throw;
            }
        }
        /// <summary>
        /// Adds an empty, shrinkable subreport at the given Y and returns the next free Y. That is
        /// the input plus the subreport's initial height plus aBottomSpacing.
        /// </summary>
        private float GenerateSubReport(List<XRControl> aListOfControls, string aSubReportName, float aPositionY, float aCustomWidth = 1760f, float aBottomSpacing = 0)
        {
            var lSubreport = new XRSubreport
            {
                Name = aSubReportName,
                LocationFloat = new DevExpress.Utils.PointFloat(0, aPositionY),
                Dpi = 254f,
                WidthF = aCustomWidth,
                CanShrink = true,
            };
            aPositionY += lSubreport.HeightF + aBottomSpacing;

            aListOfControls.Add(lSubreport);
            return aPositionY;
        }
        /// <summary>
        /// Converts LEih_d06, d07 and d08 into left, height and width by multiplying each by 10.
        /// Rows whose width is 10 or less, such as d08 = 1, get no control: the method returns null
        /// and leaves the location unchanged. Labels named xrLabelReportItem_LabelVersion get a
        /// fixed Calibri 8 font. Other labels use the template font and colours, keeping black text
        /// when LEih_d03 is 16777215 and a white background when LEih_d04 is 0.
        /// </summary>
        private XRControl CreateControlLabelFromTemplate(BBLEih_Inhalt_Model aTemplate, string aText, System.Drawing.PointF aCurrentLocation, string aLabelNaming, string aBindingExpressionString, XRReportControlType aControlType, out System.Drawing.PointF aNewLocation, bool aIsReportItemHeaderRow)
        {
            float left = (float)((aTemplate.LEih_d06 * 0.1f) * 254 / 2.54);
            float height = (float)((aTemplate.LEih_d07 * 0.1f) * 254 / 2.54);
            float width = (float)((aTemplate.LEih_d08 * 0.1f) * 254 / 2.54);

            XRControl ret = null;
            if (width > 10)
            {
                var lExpressionBindings = new List<ExpressionBinding>();
                switch (aControlType)
                {
                    case XRReportControlType.Label:
                        System.Drawing.Font font = TemplateManager.gTemplate_Font(aTemplate, 8f);
                        ret = new XRLabel
                        {
                            Multiline = true,
                        };
                        if (aLabelNaming == "xrLabelReportItem_LabelVersion")
                        {
                            font = new System.Drawing.Font("Calibri", 8);
                            ret.Font = font;
                        }
                        else
                        {
                            ret.Font = font;
                            var foreColor = System.Drawing.Color.Black;
                            if (aTemplate.LEih_d03 != 16777215)
                            {
                                foreColor = ColorTools.BgrToColor((int)aTemplate.LEih_d03);
                            }
                            var backColor = System.Drawing.Color.White;
                            if (aTemplate.LEih_d04 != 0)
                            {
                                backColor = ColorTools.BgrToColor((int)aTemplate.LEih_d04);
                            }
                            ((XRLabel)ret).ForeColor = foreColor;
                            ((XRLabel)ret).BackColor = backColor;
                        }
                        break;
                    case XRReportControlType.RichText:
                        ret = new XRRichText();
                        break;
                }

                if (!string.IsNullOrWhiteSpace(aBindingExpressionString))
                {
                    // Binds Text, or Rtf for rich text, to the bracketed field name at
                    // BeforePrint. Both callers pass a non-empty name, so aText is only used when
                    // the name is blank.
                    var lExpressionBinding = new ExpressionBinding("BeforePrint", aControlType == XRReportControlType.RichText ? "Rtf" : "Text", "[" + aBindingExpressionString + "]");
                    lExpressionBindings.Add(lExpressionBinding);
                }
                if (ret != null)
                {
                    ret.Dpi = 254f;
                    ret.LocationFloat = new DevExpress.Utils.PointFloat(left, aCurrentLocation.Y);
                    ret.Name = aLabelNaming;
                    ret.Padding = new PaddingInfo(0, 0, 0, 0);
                    ret.SizeF = new System.Drawing.SizeF(width, height);

                    if (lExpressionBindings != null && lExpressionBindings.Any())
                    {
                        ret.ExpressionBindings.AddRange(lExpressionBindings.ToArray());
                    }
                    else
                    {
                        ret.Text = aText;
                    }
                }

                // The new Y is the larger of the current Y and the control's height, not its
                // bottom edge. Y 0 with height 40 gives 40, while Y 50 with height 40 stays 50. X
                // advances by the control's width.
                aNewLocation = aCurrentLocation;
                if (aCurrentLocation.Y < ret.HeightF)
                {
                    aNewLocation.Y = ret.HeightF;
                }
                aNewLocation.X += width;
            }
            else
            {
                aNewLocation = aCurrentLocation;
            }
            return ret;
        }

        // XtraReport overrides dispose method to clean up the component list.
        override protected void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so this null check is what
            // keeps disposal from throwing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            Detail.Dpi = 254F;
            Detail.HeightF = 0F;
            Detail.Name = "Detail";
            Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            TopMargin.Dpi = 254F;
            TopMargin.HeightF = 0F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            BottomMargin.Dpi = 254F;
            BottomMargin.HeightF = 0F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // Gartetix7Migrate_ReportItem
            // 
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail, TopMargin, BottomMargin });
            Dpi = 254F;
            Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            PageHeight = 2970;
            PageWidth = 2100;
            PaperKind = System.Drawing.Printing.PaperKind.A4;
            ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            SnapGridSize = 25F;
            Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();


        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Starts with zero height and receives every control generated by the constructor.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;

        #endregion
    }
}
