/*
 * Turns a stored template layout into a DevExpress report layout and saves that layout as XML in a
 * TemplateInvolved. The constructor loads the template lazily through gTemplate and takes its
 * visible rows, in order, from ShownColumns. For each row it switches on the field kind and builds
 * a label, a picture box or a panel of four date labels through CreateControlLabelFromTemplate,
 * which turns the stored position and size into report units. The built controls are added to the
 * Detail band in one step; the report then writes its layout to XML, which is stored in
 * gTemplateInvolved.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Log.ErrorLogger;

namespace Gartetix.GartetixX.Migration
{
    /// <summary>
    /// Each instance does the conversion once, inside its constructor, so gTemplateInvolved can be
    /// read right after construction.
    /// </summary>
    public class Gartetix7Migrate_Involved : XtraReport
    {
        /// <summary>
        /// Id used to look up the template and quoted in the error log.
        /// </summary>
        private int _gartetix7TemplateId;
        /// <summary>
        /// Subtracted from every computed left edge, so controls are placed relative to this
        /// horizontal offset rather than to the stored origin.
        /// </summary>
        private float _xPosRelation;
        private XRReportReportItemType _type;
        /// <summary>
        /// Cache for gTemplate; it stays null until a matching template is found.
        /// </summary>
        private Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> _template;

        /// <summary>
        /// Result of the conversion; filled only when the layout XML has been saved and read back.
        /// </summary>
        public TemplateInvolved gTemplateInvolved;

        public Gartetix7Migrate_Involved(int aGartetix7TemplateId, float aXPosRelation, XRReportReportItemType aType)
        {
            // Must run first: it creates the Detail band and sets Dpi 254 with
            // tenths-of-a-millimetre units, which the computed sizes and the AddRange call below
            // rely on.
            this.InitializeComponent();

            _gartetix7TemplateId = aGartetix7TemplateId;
            _xPosRelation = aXPosRelation;
            _type = aType;
            PointF lCurrentLocation = new PointF(0, 0);
            List<XRControl> lControls = new List<XRControl>();
            // ShownColumns is read before the try, so a failed or missing template throws here
            // without being logged by the catch below.
            List<BBLEih_Inhalt_Model> lRows = ShownColumns;

            try
            {
                foreach (BBLEih_Inhalt_Model lRow in lRows)
                {
                    // Y is reset for each row, so every control starts at the top of the band.
                    // Rows are spread horizontally only by the left edge that each row stores.
                    lCurrentLocation.Y = 0;
                    XRControl lControl = null;

                    switch (lRow.LEih_i05)
                    {
                        case Gartetix7TemplateFields.EntityIsResponsible:
                            // The two trailing flags make the binding target the picture itself
                            // rather than Text, with an empty expression.
                            lControl = CreateControlLabelFromTemplate(lRow, lRow.LEih_s255_01, lCurrentLocation, "xrPictureBoxInvolved_IsResponsible", "EntityIsResponsible", XRReportControlType.Picture, out lCurrentLocation, true, true);
                            if (lControl != null)
                            {
                                lControls.Add(lControl);
                            }
                            break;
                        case Gartetix7TemplateFields.EntityDisplayName:

                            lControl = CreateControlLabelFromTemplate(lRow, lRow.LEih_s255_01, lCurrentLocation, "xrLabelInvolved_InvolvedName", "InvolvedDisplayName_ForReport", XRReportControlType.Label, out lCurrentLocation);
                            if (lControl != null)
                            {
                                lControls.Add(lControl);
                            }
                            break;
                        case Gartetix7TemplateFields.InvolvedRelatedDates:
                            // The expression multiplies the stored width by 10, for example 50 ×
                            // 0.1 × 254 / 2.54 = 500 report units. This is the same value and the
                            // same threshold of 10 that CreateControlLabelFromTemplate uses, so
                            // the four labels below are created only when it is met and are never
                            // null.
                            double? lDatesWidth = lRow.LEih_d08 * 0.1f * 254 / 2.54;

                            // lDatesWidth is read with .Value, so a null result throws and is
                            // handled by the catch below, which logs it and rethrows.
                            if ((float)lDatesWidth.Value > 10)
                            {
                                XRPanel lDatesPanel = new XRPanel
                                {
                                    Name = "xrPanelInvolved_Dates",
                                    Dpi = 254,
                                    LocationF = lCurrentLocation
                                };
                                lControls.Add(lDatesPanel);
                                lCurrentLocation.Y += lDatesPanel.HeightF;
                                PointF lDatesLocation = new PointF(0, 0);
                                // Each date label gets an empty binding string, so no expression
                                // binding is made and its text is the row's stored text. The
                                // location passed in here is discarded by the loop that follows.
                                lDatesPanel.Controls.Add(
                                    CreateControlLabelFromTemplate(
                                        lRow,
                                        lRow.LEih_s255_01,
                                        new PointF(),
                                        "xrLabelInvolved_DueDate",
                                        String.Empty,
                                        XRReportControlType.Label,
                                        out lDatesLocation)
                                );
                                lDatesPanel.Controls.Add(
                                    CreateControlLabelFromTemplate(
                                        lRow,
                                        lRow.LEih_s255_01,
                                        new PointF(),
                                        "xrLabelInvolved_ActualCompleteDate",
                                        String.Empty,
                                        XRReportControlType.Label,
                                        out lDatesLocation)
                                );
                                lDatesPanel.Controls.Add(
                                    CreateControlLabelFromTemplate(
                                        lRow,
                                        lRow.LEih_s255_01,
                                        new PointF(),
                                        "xrLabelInvolved_ToBeginDate",
                                        String.Empty,
                                        XRReportControlType.Label,
                                        out lDatesLocation)
                                );
                                lDatesPanel.Controls.Add(
                                    CreateControlLabelFromTemplate(
                                        lRow,
                                        lRow.LEih_s255_01,
                                        new PointF(),
                                        "xrLabelInvolved_ActualBeginDate",
                                        String.Empty,
                                        XRReportControlType.Label,
                                        out lDatesLocation)
                                );
                                // Restacks the four labels from the top of the panel, each placed
                                // directly below the previous one, so that their vertical
                                // positions come from their heights.
                                lDatesLocation = new PointF(0, 0);
                                foreach (XRControl lDateLabel in lDatesPanel.Controls)
                                {
                                    lDateLabel.LocationF = lDatesLocation;
                                    lDatesLocation.Y += lDateLabel.HeightF;
                                    lDateLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
                                }
                            }

                            break;
                        case Gartetix7TemplateFields.EntityAttributeShort:
                            lControl = CreateControlLabelFromTemplate(lRow, lRow.LEih_s255_01, lCurrentLocation, "xrLabelInvolved_AttributeShort", "AttributeShort_ForReport", XRReportControlType.Label, out lCurrentLocation);
                            if (lControl != null)
                            {
                                lControls.Add(lControl);
                            }
                            break;
                        case Gartetix7TemplateFields.EntityAttributeDetail:
                            lControl = CreateControlLabelFromTemplate(lRow, lRow.LEih_s255_01, lCurrentLocation, "xrLabelInvolved_AttributeLong", "AttributeLong_ForReport", XRReportControlType.Label, out lCurrentLocation);
                            if (lControl != null)
                            {
                                lControls.Add(lControl);
                            }
                            break;
                        // These field kinds, and any others not listed, produce no control.
                        case Gartetix7TemplateFields.EntityNumber:
                            break;
                        case Gartetix7TemplateFields.EntityName:
                            break;
                        default:
                            break;
                    }
                }
                // Right-aligns the dates panel only when it is the last control, which depends on
                // the row order from ShownColumns.
                if (lControls.Any() && lControls.Last().Name == "xrPanelInvolved_Dates")
                {
                    lControls.Last().TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
                }

                // Controls are attached only after every row succeeds. If any row throws, the error
                // is logged and passed on, so no empty layout is saved.
                this.Detail.Controls.AddRange(lControls.ToArray());
            }
            catch (Exception ex)
            {
                // The exception is logged with the template id and rethrown, so construction fails
                // and no layout is saved.
                StaticLogger.Log(ErrorLogLevel.Critical, this, "Error while creating InvolvedContentRow GartetixXTemplate from Gartetix7Template: " + this._gartetix7TemplateId, ex);
                throw;
            }

            try
            {
                using (MemoryStream lMemoryStream = new MemoryStream())
                {
                    // SaveLayoutToXml leaves the stream positioned at its end; without the rewind,
                    // ReadToEnd would return an empty string.
                    SaveLayoutToXml(lMemoryStream);
                    lMemoryStream.Position = 0;
                    using (StreamReader lReader = new StreamReader(lMemoryStream))
                    {
                        string lReportXml = lReader.ReadToEnd();
                        this.gTemplateInvolved = new TemplateInvolved();
                        this.gTemplateInvolved.TemplateXML = lReportXml;
                        this.gTemplateInvolved.Gartetix7Template = true;
                        this.gTemplateInvolved.Type = _type;
                        this.gTemplateInvolved.CreationDate = DateTime.Now;
                        // The creator is taken from the current user environment at construction
                        // time.
                        this.gTemplateInvolved.CreatedByID = RightsManager.UserEnvironment.CurrentUser.UserID;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are only written to the console. gTemplateInvolved may then stay
                // null, or stay partly filled if the failure happens after it is created.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Builds one control from a template row and reports where the next control would go. It
        /// returns null when the converted width is 10 or less.
        /// </summary>
        private XRControl CreateControlLabelFromTemplate(BBLEih_Inhalt_Model aTemplate, string aText, PointF aCurrentLocation, string aLabelNaming, string aBindingExpressionString, XRReportControlType aControlType, out PointF aNewLocation, bool aIsCheckCircle = false, bool aCenterText = false)
        {
            // Stored values are multiplied by 10 and then shifted by _xPosRelation, clamped at 0.
            // For example, a stored 30 gives 300, minus 120 = 180; minus 400 = -100, which becomes
            // 0.
            float lLeft = ((float)(aTemplate.LEih_d06 * 0.1f * 254 / 2.54)) - _xPosRelation;
            if (lLeft < 0) lLeft = 0;
            // The control's top is taken from aCurrentLocation.Y.
            float lHeight = (float)(aTemplate.LEih_d07 * 0.1f * 254 / 2.54);
            float lWidth = (float)(aTemplate.LEih_d08 * 0.1f * 254 / 2.54);
            XRControl lControl = null;

            if (lWidth > 10)
            {
                List<ExpressionBinding> lExpressionBindings = new List<ExpressionBinding>();

                switch (aControlType)
                {
                    case XRReportControlType.Label:
                        // Only the point size of the template font is kept; the family is always
                        // replaced with Calibri.
                        Font lFont = TemplateManager.gTemplate_Font(aTemplate, 0f);
                        lFont = new Font("Calibri", lFont.SizeInPoints);
                        lControl = new XRLabel();
                        if (!aIsCheckCircle)
                        {
                            ((XRLabel)lControl).Multiline = true;
                            lControl.Font = lFont;
                        }
                        else
                        {
                            if (aLabelNaming == "xrLabelInvolved_DueDate")
                            {
                                lControl.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
                            }
                            lControl.Font = lFont;
                        }
                        break;
                    case XRReportControlType.RichText:
                        lControl = new XRRichText();
                        break;
                    case XRReportControlType.Picture:
                        lControl = new XRPictureBox();
                        break;
                    default:
                        break;
                }

                // A blank binding string means no binding, and the static aText is used instead.
                if (!String.IsNullOrWhiteSpace(aBindingExpressionString))
                {
                    if (aIsCheckCircle)
                    {
                        ExpressionBinding lExpressionBinding = new ExpressionBinding("BeforePrint", aControlType.ToString(), "");
                        lExpressionBindings.Add(lExpressionBinding);
                    }
                    else
                    {
                        // Binds Text to the named field, for example
                        // "[InvolvedDisplayName_ForReport]".
                        ExpressionBinding lExpressionBinding = new ExpressionBinding("BeforePrint", "Text", "[" + aBindingExpressionString + "]");
                        lExpressionBindings.Add(lExpressionBinding);
                    }
                }

                if (lControl != null)
                {
                    // The Dpi must match the report's 254, so that location and size are read as
                    // tenths of a millimetre.
                    lControl.Dpi = 254;
                    lControl.LocationFloat = new DevExpress.Utils.PointFloat(lLeft, aCurrentLocation.Y);
                    lControl.Name = aLabelNaming;
                    lControl.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0);
                    lControl.SizeF = new SizeF(lWidth, lHeight);

                    if (lExpressionBindings != null && lExpressionBindings.Any())
                    {
                        lControl.ExpressionBindings.AddRange(lExpressionBindings.ToArray());
                    }
                    else
                    {
                        lControl.Text = aText;
                    }
                }
                // The next position keeps the larger of the current Y and this control's height,
                // and moves X right by the width. For example, Y 0 with height 40 gives Y 40.
                aNewLocation = aCurrentLocation;
                if (aCurrentLocation.Y < lControl.HeightF)
                {
                    aNewLocation.Y = lControl.HeightF;
                }
                aNewLocation.X += lWidth;
            }
            else
            {
                // A control that is too narrow is skipped without moving the position.
                aNewLocation = aCurrentLocation;
            }

            return lControl;
        }

        /// <summary>
        /// Fetches the template set for the id on first access and keeps the first entry whose
        /// three LEvw_Zuo values match. If nothing matches, the property returns null and will
        /// query again on the next access.
        /// </summary>
        private Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> gTemplate
        {
            get
            {
                if (this._template == null)
                {
                    IEnumerable<Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>> lTemplates = TemplateManager.GetReportItemTemplate(this._gartetix7TemplateId);
                    if (lTemplates != null)
                    {
                        // FirstOrDefault returns null when no entry matches, which leaves
                        // _template unset.
                        this._template = lTemplates.FirstOrDefault(s => s.Item1.LEvw_Zuo1 == 2 &&
                                                                        s.Item1.LEvw_Zuo2 == 2 &&
                                                                        s.Item1.LEvw_Zuo3 == 3);
                    }
                }
                return this._template;
            }
        }

        /// <summary>
        /// Only rows with a positive LEih_i06 are shown, in ascending order of that value. This
        /// order decides which control comes last in the constructor.
        /// </summary>
        internal List<BBLEih_Inhalt_Model> ShownColumns
        {
            get
            {
                // If gTemplate is null, reading Item2 throws a NullReferenceException.
                return this.gTemplate.Item2.Where(s => s.LEih_i06 > 0)
                                    .OrderBy(s => s.LEih_i06)
                                    .ToList();
            }
        }
        /// <summary>
        /// Disposes the designer container first, then lets the base report release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Detail is the only band that receives generated controls; both margin bands and all
        /// margins are zero, so the saved layout holds just the converted controls.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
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
            this.BottomMargin.HeightF = 0F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // Gartetix7Migrate_Involved
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0, 0, 0, 0);
            this.PageHeight = 2794;
            this.PageWidth = 2159;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
