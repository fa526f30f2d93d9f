namespace Gartetix.GartetixX.Log
{
    /// <summary>
    /// The level of a log line.
    /// </summary>
    public enum ErrorLogLevel
    {
        Success,
        Warning,
        Error,
        Critical
    }

    /// <summary>
    /// Codes that mark log lines for support.
    /// </summary>
    public enum ErrorCodes
    {
        TEMPLATE_MIGRATION_NO_ITEMTEMPLATES = 7001,
        TEMPLATE_MIGRATION_NO_CHAPTERTEMPLATES = 7002,
        TEMPLATE_MIGRATION_NO_PARTICIPANTTEMPLATES = 7003,
        TEMPLATE_MIGRATION_NO_REPORTTEMPLATES = 7004,
        TEMPLATE_MIGRATION_NO_DEFAULT_ITEMTEMPLATE = 7011,
        TEMPLATE_MIGRATION_NO_DEFAULT_CHAPTERTEMPLATE = 7012,
        TEMPLATE_MIGRATION_NO_DEFAULT_PARTICIPANTTEMPLATE = 7013,
        TEMPLATE_MIGRATION_NO_DEFAULT_REPORTTEMPLATE = 7014
    }

    public enum WorkLogModule
    {
        Template = 1
    }

    public enum WorkLogMethod
    {
        Delete = 3
    }
}
