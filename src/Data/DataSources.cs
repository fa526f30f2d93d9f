namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// The data source type of the chapter layout.
    /// </summary>
    public class Chapter
    {
    }

    /// <summary>
    /// The chapter numbers as the chapter layout binds them.
    /// </summary>
    public class ChapterStatistic
    {
        public string ChapterShort { get; set; }
        public string ChapterLong { get; set; }
    }

    /// <summary>
    /// The data source type of the participant rows of the participant layout.
    /// </summary>
    public class ParticipantMailingItem
    {
    }

    /// <summary>
    /// The data source type of the report-item chain layout.
    /// </summary>
    public class ReportItem
    {
    }
}
