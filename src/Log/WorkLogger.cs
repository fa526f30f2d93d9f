using System;
using System.Collections.Generic;
using Gartetix.GartetixX.Data;

namespace Gartetix.GartetixX.Log
{
    /// <summary>
    /// Collects work-log entries and writes them as rows of the work log.
    /// </summary>
    public class WorkLogger
    {
        public static WorkLogger Instance { get; } = new WorkLogger();

        private readonly List<WorkLog> _bulk = new List<WorkLog>();

        /// <summary>
        /// Keeps an entry until <see cref="LogBulkCommit"/>; aReferenceID is the record's id.
        /// </summary>
        public void LogBulkAppend(WorkLogModule aModule, WorkLogMethod aMethod, string aText, int aReferenceID)
        {
            _bulk.Add(new WorkLog() { Module = aModule, Method = aMethod, Text = aText, ReferenceID = aReferenceID });
        }

        /// <summary>
        /// Saves the kept entries through aContext, with the user of aEnvironment and the time.
        /// </summary>
        public void LogBulkCommit(CurrentUserEnvironment aEnvironment, Entities aContext)
        {
            foreach (WorkLog lEntry in _bulk)
            {
                lEntry.UserID = aEnvironment.CurrentUser.UserID;
                lEntry.LogDate = DateTime.Now;
                aContext.WorkLogs.Add(lEntry);
            }
            aContext.SaveChanges();
            _bulk.Clear();
        }
    }
}
