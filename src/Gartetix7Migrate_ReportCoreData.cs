/*
 * Converts one legacy core-data template, chosen by ID, into a DevExpress report layout and stores
 * it with its metadata in gTemplateCoreData. The constructor finds the template, its core-data
 * template (matched by code) and that template's field rows, and turns each row into a label in
 * the Detail band. CreateControlLabelFromTemplate builds each label and, as side effects, records
 * its name in gControlNames and adds layout dependency records to gTemplateCoreData. After all
 * labels exist, the constructor turns numeric dependees into label names, then serializes the
 * report to XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Tools;
using Gartetix.GartetixX.Constants;
using DevExpress.Drawing;

namespace Gartetix.GartetixX.Migration
{

	///////////////////////////////////////////////////////////////
	///
	/// CoreData Templates Migration
	/// 
	///////////////////////////////////////////////////////////////

	public class Gartetix7Migrate_ReportCoreData : XtraReport
	{
		/// <summary>
		/// Output of the conversion, filled by the constructor. CreateControlLabelFromTemplate adds
		/// dependency records to it while labels are built, so it must exist before the first label
		/// is created.
		/// </summary>
		public TemplateReportCoreData gTemplateCoreData;

		private IContainer components;
		private DetailBand Detail;
		private TopMarginBand TopMargin;
		private BottomMarginBand BottomMargin;
		/// <summary>
		/// Name of every label built, in creation order. Duplicates such as a bare "Label#" are
		/// kept. The constructor's dependee resolution searches this list.
		/// </summary>
		private List<string> gControlNames = new List<string>();

		public Gartetix7Migrate_ReportCoreData(int aTemplateId)

		{
			InitializeComponent();
			// These run after InitializeComponent, so they replace its A4 size and width of 827.
			// In tenths of a millimetre, a width of 1760 is 176 mm.
			PaperKind = System.Drawing.Printing.PaperKind.Custom;
			ReportUnit = ReportUnit.TenthsOfAMillimeter;
			PageWidth = 1760;

			gTemplateCoreData = new TemplateReportCoreData();


			// Neither lookup checks for a missing match. A template ID or code with no row only
			// shows up when a later member access on the null result fails, partly outside the
			// logged try block.
			var lTemplate = TemplateManager.TemplateData.Templates.FirstOrDefault(s => s.LEvw_ID == aTemplateId);

			var lCoreDataTemplate = TemplateManager.TemplateData.CoreDataTemplates.FirstOrDefault(s => s.DBiD_Code == lTemplate.LEvw_Code);

			// Field rows are linked to their core-data template through DBiDf_DBiD_ID.
			foreach (var lControl in TemplateManager.TemplateData.CoreDataTemplateInhalt.Where(s => s.DBiDf_DBiD_ID == lCoreDataTemplate.DBiD_ID))
			{
				XRControl lLabel = CreateControlLabelFromTemplate(lControl);

				// Labels must be in a band before SaveLayoutToXml runs, or they would be left out
				// of the stored XML.
				Detail.Controls.Add(lLabel);

			}

			// Numeric dependees from DBiDf_i23, i28 and i29 are replaced with the full name of the
			// first label whose name ends in "#" plus that number. If no label matches, the
			// dependee becomes null. Dependees that already start with "Label#" are kept. This
			// must run after every label is built, because gControlNames is filled during
			// creation.
			foreach (
				var lTemplateControlDependency in
				gTemplateCoreData.TemplateControlDependencies.Where(s => !s.Dependee.StartsWith("Label#")))
			{
				string lValue = lTemplateControlDependency.Dependee;
				// Example: the numeric dependee "5" matches "Label#5" or "ProjectName#5" but not
				// "Label#15". When several names match, the one created first wins.
				var lFirst = gControlNames.FirstOrDefault(s => s.EndsWith("#" + lValue));
				lTemplateControlDependency.Dependee = lFirst;
			}
			// Only serialization and metadata are inside the try. A failure here is logged with
			// the template ID and then rethrown unchanged.
			try
			{
				using (MemoryStream lStream = new MemoryStream())
				{
					SaveLayoutToXml(lStream);
					// SaveLayoutToXml leaves the stream at its end. Rewinding to 0 lets the reader
					// return the whole XML.
					lStream.Position = 0;
					using (StreamReader lReader = new StreamReader(lStream))
					{
						string lXML = lReader.ReadToEnd();
						gTemplateCoreData.TemplateXML = lXML;
						gTemplateCoreData.Gartetix7Template = true;
						gTemplateCoreData.Gartetix7TemplateID = aTemplateId;
						// The legacy row stores true as -1, like the other flag fields read in
						// this file.
						gTemplateCoreData.DefaultTemplate = lTemplate.LEvw_i02 == -1;
						gTemplateCoreData.TemplateShort = lTemplate.LEvw_Code;
						gTemplateCoreData.TemplateLong = lTemplate.LEvw_Bezeichnung;
						gTemplateCoreData.TemplateDescription = lTemplate.LEvw_Beschreibung;
						gTemplateCoreData.CreationDate = DateTime.Now;
						gTemplateCoreData.CreatedByID = RightsManager.UserEnvironment.CurrentUser.UserID;
					}

				}
			}
			catch (Exception)
			{
				ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, this, "Error while creating TemplateReportCoreData GartetixXTemplate from Gartetix7Template: " + aTemplateId);
				throw;
			}
		}

		/// <summary>
		/// Builds one XRLabel from a legacy field row: position, size, font, alignment, text, name
		/// and colours. It then appends the label name to gControlNames and adds dependency records
		/// to gTemplateCoreData. Numeric dependees are left for the constructor to resolve.
		/// </summary>
		private XRControl CreateControlLabelFromTemplate(BBDBiDf_Felder aTemplate)
		{
			// The net factor is 0.1 * 254 / 2.54 = 10. A stored 25 becomes 250 units, which at the
			// Dpi of 254 set below is 25 mm.
			float lLeft = (float)(aTemplate.DBiDf_s04 * 0.1f * 254 / 2.54);
			float lTop = (float)(aTemplate.DBiDf_s10 * 0.1f * 254 / 2.54);
			float lHeight = (float)(aTemplate.DBiDf_s01 * 0.1f * 254 / 2.54);
			float lWidth = (float)(aTemplate.DBiDf_s08 * 0.1f * 254 / 2.54);
			var lControl = new XRLabel();
			// The binding is left empty and is attached to every label as it is.
			var lBinding = new ExpressionBinding();

			var lFont = TemplateManager.gTemplate_Font(aTemplate);

			lControl.CanShrink = true;
			lControl.CanGrow = false;
			// Labels shrink away when their value is null and never grow past their stored height.
			lControl.ProcessNullValues = ValueSuppressType.SuppressAndShrink;
			// 0 is left, 1 right and 2 centre, all vertically centred. Any other value keeps the
			// label's default alignment.
			switch (aTemplate.DBiDf_i01)
			{
				case 0:
					lControl.TextAlignment = TextAlignment.MiddleLeft;
					break;

				case 1:
					lControl.TextAlignment = TextAlignment.MiddleRight;
					break;

				case 2:
					lControl.TextAlignment = TextAlignment.MiddleCenter;
					break;

				default:
					break;
			}

			lControl.Multiline = aTemplate.DBiDf_i14 == -1;
			lControl.WordWrap = aTemplate.DBiDf_i15 == -1;
			lControl.Font = lFont;
			// The field code becomes the text and also serves as the key into CoreReportFields.
			lControl.Text = aTemplate.DBiDf_d01.ToString();

			// Codes above 2 are data fields; 2 and below are static captions. Example: key "7"
			// with Item1 "ProjectName" and DBiDf_Nr 12 gives "ProjectName#12". An unknown key
			// gives "Label##12".
			if (aTemplate.DBiDf_d01 > 2)
			{
				if (ReportAndPrintConstants.CoreReportFields.ContainsKey(lControl.Text.Trim()))
				{
					var lReportValue = ReportAndPrintConstants.CoreReportFields[lControl.Text.Trim()];
					if (lReportValue != null && !string.IsNullOrWhiteSpace(lReportValue.Item1))
					{
						lControl.Name = lReportValue.Item1;
					}
					else
					{
						lControl.Name = "Label#";
					}
				}
				else
				{
					lControl.Name = "Label#";
				}

				if (aTemplate.DBiDf_Nr != null)
				{
					lControl.Name = lControl.Name + "#" + aTemplate.DBiDf_Nr.Value;
				}
			}
			else
			{
				// Label mit statischer Beschriftung
				var lText = aTemplate.BBDBiDf_Felder_s0.First().DBiDf_s50_1;
				// Holds one caption per PrintLanguage value. The loop index is also the language
				// number stored in DBiDf_Sprache.
				List<string> lStack = new List<string>();
				for (int i = 0; i < Enum.GetNames(typeof(PrintLanguage)).Length; i++)
				{
					// A caption stored for language i is used as is. Otherwise a localized
					// fallback is chosen from the first row's caption text lText.
					BBDBiDf_Felder_Sx lFeld = aTemplate.BBDBiDf_Felder_s0.FirstOrDefault(s => s.DBiDf_Sprache == i);
					if (lFeld != null)
					{
						lStack.Add(lFeld.DBiDf_s100_1);
					}
					else
					{
						System.Globalization.CultureInfo language;
						// Language numbers 0 to 3 map to German, English, Italian and French. Any
						// higher number falls back to English.
						switch (i)
						{
							case 0:
								language = new System.Globalization.CultureInfo("de");
								break;
							case 1:
								language = new System.Globalization.CultureInfo("en");
								break;
							case 2:
								language = new System.Globalization.CultureInfo("it");
								break;
							case 3:
								language = new System.Globalization.CultureInfo("fr");
								break;
							default:
								language = new System.Globalization.CultureInfo("en");
								break;
						}
						// First() throws if the row has no caption rows. An unknown caption adds a
						// single space, so every language keeps its place in the joined text.
						switch (lText)
						{
							case "Besprechungs-Datum:":
								lStack.Add(ProLocalization.resMan.GetString("ReportMeetingDate", language) + ":");
								break;
							case "Ort der Besprechung":
								lStack.Add(ProLocalization.resMan.GetString("MeetingPlace", language) + ":");
								break;
							case "Projektbeschreibung":
								lStack.Add(ProLocalization.resMan.GetString("ProjectDescription", language) + ":");
								break;
							case "Text: Dokument-Nr.:":
								lStack.Add(ProLocalization.resMan.GetString("DocumentNr", language) + ":");
								break;
							case "Text: Erstelldatum:":
								lStack.Add(ProLocalization.resMan.GetString("CreationDate", language) + ":");
								break;
							case "Besprechungs-Nr.":
								lStack.Add(ProLocalization.resMan.GetString("ReportCode", language) + ":");
								break;
							case "Postausgangszahl":
								lStack.Add(ProLocalization.resMan.GetString("OutgoingMailCode", language) + ":");
								break;
							case "Text: Verfasser:":
								lStack.Add(ProLocalization.resMan.GetString("Author", language) + ":");
								break;
							case "Briefzeichen des Verfassers":
								lStack.Add(ProLocalization.resMan.GetString("ReportAuthorSign", language) + ":");
								break;
							case "Text: Thema der Besprechung":
								lStack.Add(ProLocalization.resMan.GetString("ReportSubject", language) + ":");
								break;
							case "Kreis Druckbezeichnung":
								lStack.Add(ProLocalization.resMan.GetString("CollectionTitle", language) + ":");
								break;
							case "Text: Besprechungs-Nr.":
								// This case alone adds no trailing colon.
								lStack.Add(ProLocalization.resMan.GetString("Number_Colon", language));
								break;
							case "Projekt Kurzbezeichnung":
								lStack.Add(ProLocalization.resMan.GetString("ProjectShortName", language) + ":");
								break;
							case "Text: Postausgangszahl:":
								lStack.Add(ProLocalization.resMan.GetString("OutgoingMailCode", language) + ":");
								break;
							case "Projekt-Nr.":
								lStack.Add(ProLocalization.resMan.GetString("ProjectNumberShort", language) + ":");
								break;
							case "Uhrzeit bis":
								lStack.Add(ProLocalization.resMan.GetString("TillLowerCase", language) + ":");
								break;
							case "Uhrzeit von":
								lStack.Add(ProLocalization.resMan.GetString("FromLowerCase", language) + ":");
								break;
							case "Text: Besprechungs-Datum:":
								lStack.Add(ProLocalization.resMan.GetString("MeetingSchedule", language) + ":");
								break;
							case "Text: Ort der Besprechung":
								lStack.Add(ProLocalization.resMan.GetString("ReportMeetingPlace", language) + ":");
								break;
							case "Text: Kurzzeichen:":
								lStack.Add(ProLocalization.resMan.GetString("ShortSign", language) + ":");
								break;
							case "Text: Projekt-Nr.:":
								lStack.Add(ProLocalization.resMan.GetString("ProjectNumberShort", language) + ":");
								break;
							case "Ausdruck-Datum:":
								lStack.Add(ProLocalization.resMan.GetString("PrintDate", language) + ":");
								break;
							case "Dokument-Nr.":
								lStack.Add(ProLocalization.resMan.GetString("DocumentNumber", language) + ":");
								break;
							case "Kreis Bezeichnung":
								lStack.Add(ProLocalization.resMan.GetString("CollectionNameComplete", language) + ":");
								break;
							case "Leiter":
								lStack.Add(ProLocalization.resMan.GetString("Leader", language) + ":");
								break;
							case "Text: Leiter:":
								lStack.Add(ProLocalization.resMan.GetString("Leader", language) + ":");
								break;
							case "Thema der Besprechung":
								lStack.Add(ProLocalization.resMan.GetString("ReportSubject", language) + ":");
								break;
							case "Uhrzeit":
								lStack.Add(ProLocalization.resMan.GetString("MeetingSchedule", language) + ":");
								break;
							case "Verfasser":
								lStack.Add(ProLocalization.resMan.GetString("Author", language) + ":");
								break;
							default:
								lStack.Add(" ");
								break;
						}
					}
				}

				// Example: three languages give "Datum:||Date:||Data:", in language-number order.
				lControl.Text = string.Join("||", lStack);
				lControl.Name = "Label#";
				if (aTemplate.DBiDf_Nr != null)
				{
					// Unlike data fields, no second "#" is inserted: DBiDf_Nr 12 gives "Label#12".
					// That still ends in "#12", so numeric dependees can resolve to it.
					lControl.Name = lControl.Name + aTemplate.DBiDf_Nr;
				}
			}

			// The name is recorded after naming is complete. Every label adds an entry, even when
			// the name repeats.
			gControlNames.Add(lControl.Name);
			if (lControl != null)
			{
				// A Dpi of 254 makes location and size count in 1/254 inch, which is tenths of a
				// millimetre, matching the conversion above.
				lControl.Dpi = 254;
				lControl.LocationFloat = new DevExpress.Utils.PointFloat(lLeft, lTop);
				lControl.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0);
				lControl.SizeF = new SizeF(lWidth, lHeight);

				if (lBinding != null)
				{
					lControl.ExpressionBindings.Add(lBinding);
				}

				// This stored value is replaced with 0xFFFFFF before conversion. This also writes
				// back into the template row itself.
				if ((int)aTemplate.DBiDf_L02 == -2147483643)
				{
					aTemplate.DBiDf_L02 = 0xFFFFFF;
				}

				lControl.BackColor = ColorTools.BgrToColor((int)aTemplate.DBiDf_L02);
				lControl.ForeColor = ColorTools.BgrToColor((int)aTemplate.DBiDf_L01);

				// A positive i23 is a field number, stored as text and resolved later by the
				// constructor, with distance s09. While it is set, none of the alignment flags in
				// the else branch are read.
				if (aTemplate.DBiDf_i23 != null && aTemplate.DBiDf_i23 > 0)
				{
					var lDependency = new TemplateControlDependency();
					lDependency.Dependant = lControl.Name;
					lDependency.Dependee = aTemplate.DBiDf_i23.ToString();
					lDependency.DependancyType = Gartetix7TemplateControlDependencyType.LeftToLeft;
					lDependency.Distance = aTemplate.DBiDf_s09;
					lDependency.CreationDate = DateTime.Now;
					gTemplateCoreData.TemplateControlDependencies.Add(lDependency);
				}
				else
				{
					// Flag fields hold -1 when set, so the dependee text is "Label#-1". Because it
					// starts with "Label#", the constructor's resolution loop leaves it unchanged.
					if (aTemplate.DBiDf_i22 != null && aTemplate.DBiDf_i22 == -1)
					{
						var lDependency = new TemplateControlDependency();
						lDependency.Dependant = lControl.Name;
						lDependency.Dependee = "Label#" + aTemplate.DBiDf_i22;
						lDependency.DependancyType = Gartetix7TemplateControlDependencyType.LeftToRight;
						lDependency.CreationDate = DateTime.Now;
						gTemplateCoreData.TemplateControlDependencies.Add(lDependency);
					}

					if (aTemplate.DBiDf_i33 != null && aTemplate.DBiDf_i33 == -1)

					{
						// RightToRight is only added when LeftToRight was not, so left alignment
						// takes priority.
						if (aTemplate.DBiDf_i22 == null || aTemplate.DBiDf_i22 != -1)
						{
							var lDependency = new TemplateControlDependency();
							lDependency.Dependant = lControl.Name;
							lDependency.Dependee = "Label#" + aTemplate.DBiDf_i33;
							lDependency.DependancyType = Gartetix7TemplateControlDependencyType.RightToRight;
							lDependency.CreationDate = DateTime.Now;
							gTemplateCoreData.TemplateControlDependencies.Add(lDependency);
						}
					}

					// TopToTop wins: TopToBottom is only checked when i26 is not set.
					if (aTemplate.DBiDf_i26 != null && aTemplate.DBiDf_i26 == -1)
					{
						var lDependency = new TemplateControlDependency();
						lDependency.Dependant = lControl.Name;
						lDependency.Dependee = "Label#" + aTemplate.DBiDf_i26;
						lDependency.DependancyType = Gartetix7TemplateControlDependencyType.TopToTop;
						lDependency.CreationDate = DateTime.Now;
						gTemplateCoreData.TemplateControlDependencies.Add(lDependency);
					}
					else if (aTemplate.DBiDf_i31 != null && aTemplate.DBiDf_i31 == -1)
					{
						var lDependency = new TemplateControlDependency();
						lDependency.Dependant = lControl.Name;
						lDependency.Dependee = "Label#" + aTemplate.DBiDf_i31;
						lDependency.DependancyType = Gartetix7TemplateControlDependencyType.TopToBottom;
						lDependency.CreationDate = DateTime.Now;
						gTemplateCoreData.TemplateControlDependencies.Add(lDependency);
					}
				}

				// The width dependency is checked whether or not i23 was set, and carries the
				// limits from s11 and s12.
				if (aTemplate.DBiDf_i19 != null && aTemplate.DBiDf_i19 == -1)
				{
					var lDependency = new TemplateControlDependency();
					lDependency.Dependant = lControl.Name;
					lDependency.Dependee = "Label#" + aTemplate.DBiDf_i19;
					lDependency.MinWidth = aTemplate.DBiDf_s11;
					lDependency.MaxWidth = aTemplate.DBiDf_s12;
					lDependency.DependancyType = Gartetix7TemplateControlDependencyType.WidthToWidth;
					lDependency.CreationDate = DateTime.Now;
					gTemplateCoreData.TemplateControlDependencies.Add(lDependency);

				}

				// i28 and i29 can each add a DistanceTopToTop record with a numeric dependee, so
				// one label can get two. Both are resolved to names in the constructor.
				if (aTemplate.DBiDf_i28 != null && aTemplate.DBiDf_i28 > 0)
				{
					var lDependency = new TemplateControlDependency();
					lDependency.Dependant = lControl.Name;
					lDependency.Dependee = aTemplate.DBiDf_i28.ToString();
					lDependency.DependancyType = Gartetix7TemplateControlDependencyType.DistanceTopToTop;
					lDependency.CreationDate = DateTime.Now;
					gTemplateCoreData.TemplateControlDependencies.Add(lDependency);
				}

				if (aTemplate.DBiDf_i29 != null && aTemplate.DBiDf_i29 > 0)
				{
					var lDependency = new TemplateControlDependency();
					lDependency.Dependant = lControl.Name;
					lDependency.Dependee = aTemplate.DBiDf_i29.ToString();
					lDependency.DependancyType = Gartetix7TemplateControlDependencyType.DistanceTopToTop;
					lDependency.CreationDate = DateTime.Now;
					gTemplateCoreData.TemplateControlDependencies.Add(lDependency);
				}


			}

			// The label is returned without being added to a band; the constructor does that.
			return lControl;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here. Bands and labels are released by the
			// base report.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the Detail and margin bands with zero heights and zero margins, and a default A4
		/// page. The constructor afterwards replaces the paper kind, unit and width.
		/// </summary>
		private void InitializeComponent()
		{
			Detail = new DetailBand();
			TopMargin = new TopMarginBand();
			BottomMargin = new BottomMarginBand();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			// 
			// Detail
			// 
			Detail.HeightF = 0F;
			Detail.Name = "Detail";
			Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// TopMargin
			// 
			TopMargin.HeightF = 0F;
			TopMargin.Name = "TopMargin";
			TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// BottomMargin
			// 
			BottomMargin.HeightF = 0F;
			BottomMargin.Name = "BottomMargin";
			BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// XtraReport
			// 
			Bands.AddRange(new Band[] { Detail, TopMargin, BottomMargin });
			Margins = new DXMargins(0f, 0f, 0f, 0f);
			PageHeight = 1169;
			PageWidth = 827;
			PaperKind = System.Drawing.Printing.PaperKind.A4;
			Version = "18.2";
			((System.ComponentModel.ISupportInitialize)this).EndInit();

		}

	}
}
