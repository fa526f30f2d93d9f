/*
 * Holds the fixed lookup from an old report header field's data code to the name of the control
 * that shows it in the new layout.
 */
using System;
using System.Collections.Generic;

namespace Gartetix.GartetixX.Constants
{
    /// <summary>
    /// Keys are the codes "3" to "21" as text, with no gaps. Field codes of 2 or less are static
    /// captions and have no entry, so a lookup with them, or with any code outside this range,
    /// finds nothing. Each value is a one-item tuple whose Item1 is the control name.
    /// </summary>
    public static class ReportAndPrintConstants
    {
        /// <summary>
        /// The data fields of an old report header, by their code (DBiDf_d01 as text); Item1 is
        /// the name of the field's control in the new layout.
        /// </summary>
        public static readonly Dictionary<string, Tuple<string>> CoreReportFields = new Dictionary<string, Tuple<string>>()
        {
            { "3", Tuple.Create("xrLabelReportCoreData_MeetingDate") },
            { "4", Tuple.Create("xrLabelReportCoreData_MeetingPlace") },
            { "5", Tuple.Create("xrLabelReportCoreData_ProjectDescription") },
            { "6", Tuple.Create("xrLabelReportCoreData_DocumentNumber") },
            { "7", Tuple.Create("xrLabelReportCoreData_CreationDate") },
            { "8", Tuple.Create("xrLabelReportCoreData_ReportCode") },
            { "9", Tuple.Create("xrLabelReportCoreData_OutgoingMailCode") },
            { "10", Tuple.Create("xrLabelReportCoreData_Author") },
            { "11", Tuple.Create("xrLabelReportCoreData_ReportAuthorSign") },
            { "12", Tuple.Create("xrLabelReportCoreData_ReportSubject") },
            { "13", Tuple.Create("xrLabelReportCoreData_CollectionTitle") },
            { "14", Tuple.Create("xrLabelReportCoreData_ProjectShortName") },
            { "15", Tuple.Create("xrLabelReportCoreData_ProjectNumber") },
            { "16", Tuple.Create("xrLabelReportCoreData_TimeFrom") },
            { "17", Tuple.Create("xrLabelReportCoreData_TimeTill") },
            { "18", Tuple.Create("xrLabelReportCoreData_ShortSign") },
            { "19", Tuple.Create("xrLabelReportCoreData_PrintDate") },
            { "20", Tuple.Create("xrLabelReportCoreData_CollectionName") },
            { "21", Tuple.Create("xrLabelReportCoreData_Leader") }
        };
    }
}
