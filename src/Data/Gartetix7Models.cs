using System.Collections.Generic;

namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// A settings row of an old template (table BBLEvw_Verwaltung). LEvw_LEvw_ID links a row to
    /// the template row it belongs to.
    /// </summary>
    public class BBLEvw_Verwaltung_Model
    {
        public int? LEvw_ID { get; set; }
        public int? LEvw_LEvw_ID { get; set; }
        public string LEvw_Code { get; set; }
        public string LEvw_Bezeichnung { get; set; }
        public string LEvw_Beschreibung { get; set; }
        /// <summary>-1 marks the default template.</summary>
        public int? LEvw_i02 { get; set; }
        /// <summary>The <see cref="PrintLanguage"/> of a caption row.</summary>
        public int? LEvw_i06 { get; set; }
        /// <summary>The kind of row: 1 data cells, 2 captions, 5 table title.</summary>
        public int? LEvw_i12 { get; set; }
        /// <summary>The kind of template, <see cref="BBLEvw_Verwaltung.Enum.BBLEvw_i15_Type"/>.</summary>
        public int? LEvw_i15 { get; set; }
        /// <summary>-1 for a bold font.</summary>
        public int? LEvw_i16 { get; set; }
        /// <summary>-1 for an italic font.</summary>
        public int? LEvw_i17 { get; set; }
        /// <summary>-1 for an underlined font.</summary>
        public int? LEvw_i18 { get; set; }
        public int? LEvw_Zuo1 { get; set; }
        public int? LEvw_Zuo2 { get; set; }
        public int? LEvw_Zuo3 { get; set; }
        /// <summary>The font name.</summary>
        public string LEvw_x100_1 { get; set; }
        /// <summary>The font size in points.</summary>
        public double? LEvw_d11 { get; set; }
        /// <summary>BGR colour.</summary>
        public double? LEvw_d12 { get; set; }
        /// <summary>BGR colour.</summary>
        public double? LEvw_d13 { get; set; }
    }

    /// <summary>
    /// A content entry of an old template (table BBLEih_Inhalt), belonging to the settings row
    /// LEih_LEvw_ID. Lengths are in millimetres, colours BGR.
    /// </summary>
    public class BBLEih_Inhalt_Model
    {
        public int? LEih_ID { get; set; }
        public int? LEih_LEvw_ID { get; set; }
        public int? LEih_ZuoNr { get; set; }
        public Gartetix7TemplateFields LEih_i05 { get; set; }
        /// <summary>The column order; 0 or less hides the entry.</summary>
        public int? LEih_i06 { get; set; }
        public string LEih_s255_01 { get; set; }
        public double? LEih_d03 { get; set; }
        public double? LEih_d04 { get; set; }
        public double? LEih_d06 { get; set; }
        public double? LEih_d07 { get; set; }
        public double? LEih_d08 { get; set; }
    }

    /// <summary>
    /// An old report header (core data) template (table BBDBiD).
    /// </summary>
    public class BBDBiD_Model
    {
        public int? DBiD_ID { get; set; }
        public string DBiD_Code { get; set; }
    }

    /// <summary>
    /// A field of an old report header template (table BBDBiDf_Felder), with its captions per
    /// language in BBDBiDf_Felder_s0.
    /// </summary>
    public class BBDBiDf_Felder
    {
        public int? DBiDf_ID { get; set; }
        public int? DBiDf_DBiD_ID { get; set; }
        public int? DBiDf_Nr { get; set; }
        /// <summary>2 or less: a static caption; above: the code of a data field.</summary>
        public double? DBiDf_d01 { get; set; }
        public double? DBiDf_s01 { get; set; }
        public double? DBiDf_s04 { get; set; }
        public double? DBiDf_s08 { get; set; }
        public double? DBiDf_s09 { get; set; }
        public double? DBiDf_s10 { get; set; }
        public double? DBiDf_s11 { get; set; }
        public double? DBiDf_s12 { get; set; }
        public int? DBiDf_i01 { get; set; }
        public int? DBiDf_i14 { get; set; }
        public int? DBiDf_i15 { get; set; }
        public int? DBiDf_i16 { get; set; }
        public int? DBiDf_i17 { get; set; }
        public int? DBiDf_i18 { get; set; }
        public int? DBiDf_i19 { get; set; }
        public int? DBiDf_i22 { get; set; }
        public int? DBiDf_i23 { get; set; }
        public int? DBiDf_i26 { get; set; }
        public int? DBiDf_i28 { get; set; }
        public int? DBiDf_i29 { get; set; }
        public int? DBiDf_i31 { get; set; }
        public int? DBiDf_i33 { get; set; }
        public long DBiDf_L01 { get; set; }
        public long DBiDf_L02 { get; set; }
        public string DBiDf_x100_1 { get; set; }
        public double? DBiDf_d11 { get; set; }

        public List<BBDBiDf_Felder_Sx> BBDBiDf_Felder_s0 { get; set; } = new List<BBDBiDf_Felder_Sx>();
    }

    /// <summary>
    /// The caption of a report header field in one language (table BBDBiDf_Felder_s0).
    /// </summary>
    public class BBDBiDf_Felder_Sx
    {
        public int DBiDf_ID { get; set; }
        public int DBiDf_Sprache { get; set; }
        public string DBiDf_s50_1 { get; set; }
        public string DBiDf_s100_1 { get; set; }
    }

    /// <summary>
    /// Values of the BBLEvw_Verwaltung columns.
    /// </summary>
    public static class BBLEvw_Verwaltung
    {
        public static class Enum
        {
            public enum BBLEvw_i15_Type
            {
                ReportItemTemplate = 1,
                ChapterHeaderTemplate = 2,
                ParticipantTemplate = 3,
                ReportTemplate = 4
            }
        }
    }
}
