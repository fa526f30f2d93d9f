using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Controls;

namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// The old templates, as last read from the database.
    /// </summary>
    public class Gartetix7TemplateData
    {
        public List<BBLEvw_Verwaltung_Model> Templates { get; set; }
        public List<BBLEih_Inhalt_Model> TemplateInhalt { get; set; }
        public List<BBDBiD_Model> CoreDataTemplates { get; set; }
        public List<BBDBiDf_Felder> CoreDataTemplateInhalt { get; set; }
    }

    /// <summary>
    /// Reads the old templates and builds what the new templates need of them.
    /// </summary>
    public static class TemplateManager
    {
        public static Gartetix7TemplateData TemplateData { get; private set; } = new Gartetix7TemplateData();

        /// <summary>
        /// Reads the old template tables anew.
        /// </summary>
        public static void ReloadTemplates()
        {
            using (Entities lContext = CurrentState.GetDefaultEntities(false))
            {
                Gartetix7TemplateData lData = new Gartetix7TemplateData();
                lData.Templates = lContext.Database.SqlQuery<BBLEvw_Verwaltung_Model>("SELECT * FROM BBLEvw_Verwaltung ORDER BY LEvw_ID").ToList();
                lData.TemplateInhalt = lContext.Database.SqlQuery<BBLEih_Inhalt_Model>("SELECT * FROM BBLEih_Inhalt ORDER BY LEih_ID").ToList();
                lData.CoreDataTemplates = lContext.Database.SqlQuery<BBDBiD_Model>("SELECT * FROM BBDBiD ORDER BY DBiD_ID").ToList();
                lData.CoreDataTemplateInhalt = lContext.Database.SqlQuery<BBDBiDf_Felder>("SELECT * FROM BBDBiDf_Felder ORDER BY DBiDf_ID").ToList();
                ILookup<int, BBDBiDf_Felder_Sx> lCaptions = lContext.Database.SqlQuery<BBDBiDf_Felder_Sx>("SELECT * FROM BBDBiDf_Felder_s0 ORDER BY DBiDf_ID, DBiDf_Sprache").ToLookup(s => s.DBiDf_ID);
                foreach (BBDBiDf_Felder lField in lData.CoreDataTemplateInhalt.Where(s => s.DBiDf_ID.HasValue))
                {
                    lField.BBDBiDf_Felder_s0 = lCaptions[lField.DBiDf_ID.Value].ToList();
                }
                TemplateData = lData;
            }
        }

        /// <summary>
        /// The settings row aTemplateId of a chapter template with its entries; null when there is
        /// no such row.
        /// </summary>
        public static Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>> GetChapterTemplate(int aTemplateId)
        {
            return GetTemplateRows(aTemplateId)?.First();
        }

        /// <summary>
        /// The settings rows of a report-item template, each with its entries: the row
        /// aTemplateId first, then the rows that belong to it. Null when there is no such row.
        /// </summary>
        public static IEnumerable<Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>> GetReportItemTemplate(int aTemplateId)
        {
            return GetTemplateRows(aTemplateId);
        }

        /// <summary>
        /// The settings rows of a participant template, as <see cref="GetReportItemTemplate"/>.
        /// </summary>
        public static IEnumerable<Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>> GetParticipantTemplate(int aTemplateId)
        {
            return GetTemplateRows(aTemplateId);
        }

        private static List<Tuple<BBLEvw_Verwaltung_Model, IEnumerable<BBLEih_Inhalt_Model>>> GetTemplateRows(int aTemplateId)
        {
            BBLEvw_Verwaltung_Model lTemplate = TemplateData.Templates.FirstOrDefault(s => s.LEvw_ID == aTemplateId);
            if (lTemplate == null)
            {
                return null;
            }
            return new[] { lTemplate }.Concat(TemplateData.Templates.Where(s => s.LEvw_LEvw_ID == aTemplateId && s.LEvw_ID != aTemplateId))
                .Select(r => Tuple.Create(r, (IEnumerable<BBLEih_Inhalt_Model>)TemplateData.TemplateInhalt.Where(s => s.LEih_LEvw_ID == r.LEvw_ID).ToList()))
                .ToList();
        }

        /// <summary>
        /// The font of a content entry: the font of the settings row it belongs to, remembered
        /// under the entry's LEih_ID. aSize above 0 replaces the stored size.
        /// </summary>
        public static Font gTemplate_Font(this BBLEih_Inhalt_Model aTemplate, float aSize = 0f)
        {
            string lKey = aTemplate.LEih_ID.ToString();
            Font lFont;
            if (!ReportPaintingTools.gTemplateFonts.TryGetValue(lKey, out lFont) || lFont == null)
            {
                BBLEvw_Verwaltung_Model lSettings = TemplateData.Templates.First(s => s.LEvw_ID == aTemplate.LEih_LEvw_ID);
                lFont = StoredFont(lSettings.LEvw_x100_1, lSettings.LEvw_d11, lSettings.LEvw_i16, lSettings.LEvw_i17, lSettings.LEvw_i18);
                ReportPaintingTools.gTemplateFonts[lKey] = lFont;
            }
            return aSize > 0 ? CacheManager.CheckFontCache(lFont.Name, aSize, lFont.Bold, lFont.Italic, lFont.Underline, lFont.Strikeout, FontWeightType.Normal) : lFont;
        }

        /// <summary>
        /// The font of a report header field.
        /// </summary>
        public static Font gTemplate_Font(BBDBiDf_Felder aTemplate)
        {
            return StoredFont(aTemplate.DBiDf_x100_1, aTemplate.DBiDf_d11, aTemplate.DBiDf_i16, aTemplate.DBiDf_i17, aTemplate.DBiDf_i18);
        }

        /// <summary>
        /// The cached font of stored font settings: name, size and -1 for bold, italic, underline.
        /// </summary>
        private static Font StoredFont(string aName, double? aSize, int? aBold, int? aItalic, int? aUnderline)
        {
            return CacheManager.CheckFontCache(aName, (float)aSize.Value, aBold == -1, aItalic == -1, aUnderline == -1, false, FontWeightType.Normal);
        }

        /// <summary>
        /// Adds the program's built-in default template (a default without an old id, with an empty
        /// layout) to each template table that holds none yet, or to every table when aForce is
        /// true, and saves.
        /// </summary>
        public static void InsertDefaultTemplates(Entities aContext, bool aForce)
        {
            string lXml = EmptyLayout();
            int lUserId = RightsManager.UserEnvironment.CurrentUser.UserID;
            if (aForce || !aContext.TemplateReportItemChains.Any(s => s.DefaultTemplate && !s.Gartetix7TemplateID.HasValue))
            {
                aContext.TemplateReportItemChains.Add(new TemplateReportItemChain() { DefaultTemplate = true, TemplateShort = "Standard", TemplateLong = "Standard", TemplateXML = lXml, DefaultFontName = "Calibri", CreatedByID = lUserId });
            }
            if (aForce || !aContext.TemplateChapters.Any(s => s.DefaultTemplate && !s.Gartetix7TemplateID.HasValue))
            {
                aContext.TemplateChapters.Add(new TemplateChapter() { DefaultTemplate = true, TemplateShort = "Standard", TemplateLong = "Standard", TemplateXML = lXml, CreatedByID = lUserId });
            }
            if (aForce || !aContext.TemplateParticipants.Any(s => s.DefaultTemplate && !s.Gartetix7TemplateID.HasValue))
            {
                aContext.TemplateParticipants.Add(new TemplateParticipant() { DefaultTemplate = true, TemplateShort = "Standard", TemplateLong = "Standard", TemplateXML = lXml, CreatedByID = lUserId });
            }
            if (aForce || !aContext.TemplateReportCoreData.Any(s => s.DefaultTemplate && !s.Gartetix7TemplateID.HasValue))
            {
                aContext.TemplateReportCoreData.Add(new TemplateReportCoreData() { DefaultTemplate = true, TemplateShort = "Standard", TemplateLong = "Standard", TemplateXML = lXml, CreatedByID = lUserId });
            }
            aContext.SaveChanges();
        }

        private static string EmptyLayout()
        {
            using (XtraReport lReport = new XtraReport())
            using (MemoryStream lStream = new MemoryStream())
            {
                lReport.Bands.AddRange(new Band[] { new DetailBand() { Name = "Detail" } });
                lReport.SaveLayoutToXml(lStream);
                return System.Text.Encoding.UTF8.GetString(lStream.ToArray());
            }
        }
    }
}
