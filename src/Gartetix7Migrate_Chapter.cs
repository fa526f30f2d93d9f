/*
 * Builds and serializes a report layout for one chapter template, identified by the id passed to
 * the constructor. The constructor lazily loads that template's description and level styles
 * through gChapterTemplate. It places two bound labels side by side and a subreport placeholder
 * below them, then adds one hidden style label per level. It then saves the layout as XML into a
 * new TemplateChapter together with the template's metadata. The id field must be assigned before
 * gChapterTemplate is first read, because the cached load uses it.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Tools;
using System.Drawing;


namespace Gartetix.GartetixX.Migration
{
	public class Gartetix7Migrate_Chapter : DevExpress.XtraReports.UI.XtraReport
	{
		#region constructor
		/// <summary>
		/// Template id that gChapterTemplate passes to TemplateManager.GetChapterTemplate on its
		/// first read.
		/// </summary>
		private int _gartetix7TemplateId;
		/// <summary>
		/// Output of the constructor; it stays null if saving the layout throws before it is
		/// created.
		/// </summary>
		public TemplateChapter gTemplateChapter;

		/// <summary>
		/// @constructor;
		/// </summary>
		public Gartetix7Migrate_Chapter(int aGartetix7TemplateId)
		{
			InitializeComponent();
			// Must be set before the first read of gChapterTemplate, which loads by this id.
			_gartetix7TemplateId = aGartetix7TemplateId;

			PointF lLocation = new PointF(0, 0);

			List<XRControl> lControls = new List<XRControl>();

			// First() throws on an empty level list; this first entry styles both number labels.
			var lChapterNumberTemplate = gChapterTemplate.Item2.First();
			lControls.Add(
				CreateControlLabelFromTemplate(
						lChapterNumberTemplate, string.Empty, lLocation, "xrLabelChapter_ChapterShort", nameof(ChapterStatistic.ChapterShort), out lLocation));

			// The previous call moved X right by the first label's width and set Y to its height,
			// so resetting Y puts the long label on the same row.
			lLocation.Y = 0;
			lControls.Add(
				CreateControlLabelFromTemplate(
					lChapterNumberTemplate, string.Empty, lLocation, "xrLabelChapter_ChapterLong", nameof(ChapterStatistic.ChapterLong), out lLocation));

			// Both labels use the same template, so lLocation.Y now equals their shared height and
			// the subreport starts directly beneath them.
			XRSubreport lSubReport = new XRSubreport()
			{
				Dpi = 254,
				HeightF = 0,
				LocationF = new PointF(0, lLocation.Y),
				Name = "xrSubReportChapter_ReportItemChains"
			};
			lControls.Add(lSubReport);


			foreach (var lLevelTemplate in gChapterTemplate.Item2)
			{
				// Invisible zero-size label that only carries a level's font and colours into the
				// saved XML, named by that level's LEih_ZuoNr.
				XRLabel lBlindLabelStyleForChapterLevel = new XRLabel()
				{
					Visible = false,
					Dpi = 254,
					SizeF = new SizeF(0, 0),
					Padding = new PaddingInfo(0, 0, 0, 0),
					LocationFloat = new DevExpress.Utils.PointFloat(0, 0),
					Name = "xrLabelChapter_BlindLabelForChapterStyleLevel_" + lLevelTemplate.LEih_ZuoNr,
					Multiline = false,
					Font = lLevelTemplate.gTemplate_Font()
				};
				// .Value throws if the colour is null; LEih_d04 is converted as background and
				// LEih_d03 as foreground.
				lBlindLabelStyleForChapterLevel.BackColor = ColorTools.BgrToColor((int)lLevelTemplate.LEih_d04.Value);
				lBlindLabelStyleForChapterLevel.ForeColor = ColorTools.BgrToColor((int)lLevelTemplate.LEih_d03.Value);

				lControls.Add(lBlindLabelStyleForChapterLevel);
			}

			Detail.Controls.AddRange(lControls.ToArray());

			// Renamed before SaveLayoutToXml so the new name is what the XML stores.
			xrPageBreak1.Name = "xrSubReportChapter_ChapterChainPageBreak";

			// An exception here is only written to the console, so callers must handle a null or
			// partly filled gTemplateChapter.
			try
			{
				using (MemoryStream lStream = new MemoryStream())
				{
					SaveLayoutToXml(lStream);
					lStream.Position = 0; // Seek back from end-of-stream to begin-of-stream

					using (StreamReader lReader = new StreamReader(lStream))
					{
						string lXML = lReader.ReadToEnd();

						gTemplateChapter = new TemplateChapter();
						gTemplateChapter.TemplateXML = lXML;
						gTemplateChapter.Gartetix7Template = true;
						gTemplateChapter.Gartetix7TemplateID = _gartetix7TemplateId;
						// Marked as default only when LEvw_i02 is exactly -1.
						gTemplateChapter.DefaultTemplate = (gChapterTemplate.Item1.LEvw_i02 == -1);
						gTemplateChapter.TemplateShort = gChapterTemplate.Item1.LEvw_Code;
						gTemplateChapter.TemplateLong = gChapterTemplate.Item1.LEvw_Bezeichnung;
						gTemplateChapter.TemplateDescription = gChapterTemplate.Item1.LEvw_Beschreibung;
						gTemplateChapter.CreationDate = DateTime.Now;
						gTemplateChapter.CreatedByID = RightsManager.UserEnvironment.CurrentUser.UserID;
					}
				}
			}
			catch (Exception ex)
			{

				Console.WriteLine(ex);
			}

		}


		/// <summary>
		/// creates label based  on Template<para/>
		/// returns the created label<para/>
		/// aNewLocation = next position, moved on in X <para/>
		/// </summary>
		/// <param name="aNewLocation">new location for next created element</param>
		private XRControl CreateControlLabelFromTemplate(BBLEih_Inhalt_Model aTemplate
			, string aText
			, PointF aCurrentLocation
			, string aLabelNaming, string aBindingExpressionString
			, out PointF aNewLocation
			, bool aCenterText = false)
		{
			// Builds a single-line label, with the template's font, height and colours, at
			// aCurrentLocation. It reports through aNewLocation where the next control in the row
			// should go.
			XRControl lXrControl = null;
			List<ExpressionBinding> lExpressionBindings = new List<ExpressionBinding>();

			lXrControl = new XRLabel() { Multiline = false, Font = TemplateManager.gTemplate_Font(aTemplate) };

			if (!string.IsNullOrWhiteSpace(aBindingExpressionString))
			{
				// Text is evaluated at BeforePrint from a bracketed field reference, e.g.
				// "ChapterShort" becomes "[ChapterShort]".
				ExpressionBinding lExpressionBinding = new ExpressionBinding("BeforePrint", "Text", "[" + aBindingExpressionString + "]");
				lExpressionBindings.Add(lExpressionBinding);
			}

			if (aCenterText)
			{
				(lXrControl as XRLabel).TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
			}

			if (lXrControl != null)
			{
				lXrControl.Dpi = 254;
				lXrControl.LocationFloat = new DevExpress.Utils.PointFloat(aCurrentLocation.X, aCurrentLocation.Y);
				var lHeightMm = aTemplate.LEih_d07 ?? 0.0;
				// Converts LEih_d07 to report units: 254/2.54 is 100, times 0.1 gives 10, so 5
				// becomes 50 tenths of a millimetre; null gives height 0.
				lXrControl.HeightF = (float)(lHeightMm * 0.1f * 254 / 2.54);
				lXrControl.Name = aLabelNaming;
				#region hard coded
				lXrControl.Padding = new PaddingInfo(0, 0, 0, 0);
				#endregion
				lXrControl.BackColor = ColorTools.BgrToColor((int)aTemplate.LEih_d04.Value);
				lXrControl.ForeColor = ColorTools.BgrToColor((int)aTemplate.LEih_d03.Value);

				// When a binding exists, aText is ignored.
				if (lExpressionBindings != null && lExpressionBindings.Any())
				{
					lXrControl.ExpressionBindings.AddRange(lExpressionBindings.ToArray());
				}
				else
				{
					lXrControl.Text = aText;
				}

			}

			// aCurrentLocation is a struct copy, so changing it does not affect the caller. From
			// (0,0) with height 50 and width W, the result is (W, 50), with Y the larger of the
			// incoming Y and the height.
			aNewLocation = aCurrentLocation;
			if (aCurrentLocation.Y < lXrControl.HeightF)
			{
				aCurrentLocation.Y = lXrControl.HeightF;
			}
			aNewLocation.X += lXrControl.WidthF;
			aNewLocation.Y = aCurrentLocation.Y;
			return lXrControl;
		}


		#endregion





		#region properties
		/// <summary>
		/// - templatestructure and labelstyles are stored here<para/>
		/// - gChapterTemplate.Item1 contains Template description<para/>
		/// - gChapterTemplate.Item2.First() contains chapter number label style<para/>
		/// </summary>
		private Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> gChapterTemplate
		{
			get
			{
				// Loaded once and cached; a null result from the manager would be fetched again on
				// the next read.
				if (_chapterTemplate == null)
				{
					_chapterTemplate = TemplateManager.GetChapterTemplate(_gartetix7TemplateId);
				}
				return _chapterTemplate;
			}
		}
		private Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>
			_chapterTemplate = null;


		/// <summary>
		/// Returns the first style entry whose LEih_ZuoNr matches the level, or null if none does.
		/// </summary>
		private BBLEih_Inhalt_Model TemplateForLevel(int aChapterLevel)
		{
			return (this.gChapterTemplate.Item2.Where(s => s.LEih_ZuoNr == aChapterLevel).FirstOrDefault());
		}
		#endregion



		#region Designer clutter
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}



		/// <summary>
		/// All margins and bands are zero height except the footer, so the layout's size comes from
		/// the controls added in the constructor; units are tenths of a millimetre at 254 dpi.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
			BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
			ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
			xrPageBreak1 = new DevExpress.XtraReports.UI.XRPageBreak();
			Detail = new DevExpress.XtraReports.UI.DetailBand();
			objectDataSourceChapters = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(components);
			((System.ComponentModel.ISupportInitialize)(objectDataSourceChapters)).BeginInit();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			// 
			// TopMargin
			// 
			TopMargin.Dpi = 254F;
			TopMargin.HeightF = 0F;
			TopMargin.Name = "TopMargin";
			TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// BottomMargin
			// 
			BottomMargin.Dpi = 254F;
			BottomMargin.HeightF = 0F;
			BottomMargin.Name = "BottomMargin";
			BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// ReportFooter
			// 
			ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrPageBreak1 });
			ReportFooter.Dpi = 254F;
			ReportFooter.HeightF = 5.08F;
			ReportFooter.Name = "ReportFooter";
			// 
			// xrPageBreak1
			// 
			xrPageBreak1.Dpi = 254F;
			xrPageBreak1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
			xrPageBreak1.Name = "xrPageBreak1";
			// 
			// Detail
			// 
			Detail.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
			Detail.Dpi = 254F;
			Detail.HeightF = 0F;
			Detail.Name = "Detail";
			Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			Detail.StylePriority.UseBorders = false;
			Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// objectDataSourceChapters
			// 
			objectDataSourceChapters.DataSource = typeof(Gartetix.GartetixX.Data.Chapter);
			objectDataSourceChapters.Name = "objectDataSourceChapters";
			// 
			// Gartetix7Migrate_Chapter
			// 
			Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail, TopMargin, BottomMargin, ReportFooter });
			ComponentStorage.AddRange(new System.ComponentModel.IComponent[] { objectDataSourceChapters });
			DataSource = objectDataSourceChapters;
			Dpi = 254F;
			Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
			PageHeight = 2794;
			PageWidth = 2159;
			ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
			SnapGridSize = 25F;
			Version = "18.2";
			((System.ComponentModel.ISupportInitialize)(objectDataSourceChapters)).EndInit();
			((System.ComponentModel.ISupportInitialize)this).EndInit();
		}
		

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
		private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
		private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSourceChapters;
		private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
		/// <summary>
		/// Lives in ReportFooter and is renamed by the constructor before serialization.
		/// </summary>
		private DevExpress.XtraReports.UI.XRPageBreak xrPageBreak1;
		private DevExpress.XtraReports.UI.DetailBand Detail;




		#endregion
	}

}
