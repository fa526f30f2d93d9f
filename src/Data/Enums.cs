namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// The field an old template entry shows (LEih_i05).
    /// </summary>
    public enum Gartetix7TemplateFields
    {
        None = 0,
        Datum = 1,
        Bemerkung = 2,
        PersonalienDetail = 3,
        PersonalienFunktion = 4,
        PersonalienFirma = 5,
        PersonalienArt = 6,
        PersonalienTelefon = 7,
        ReportItemCode = 8,
        ReportItemShort = 9,
        IsResponsible = 10,
        Involved = 11,
        DueDate = 12,
        Description = 13,
        Comment = 14,
        EntityIsResponsible = 15,
        EntityDisplayName = 16,
        InvolvedRelatedDates = 17,
        EntityAttributeShort = 18,
        EntityAttributeDetail = 19,
        EntityNumber = 20,
        EntityName = 21,
        ShortName = 22,
        LongName = 23,
        Abbreviation = 24,
        ParticipantFunctionShort = 25,
        ParticipantFunctionLong = 26,
        CompanyShort = 27,
        CompanyLong = 28,
        CompanyFunctionShort = 29,
        CompanyFunctionLong = 30,
        CompanyPhone = 31,
        CompanyFax = 32,
        CompanyMail = 33,
        ParticipantPhone = 34,
        ParticipantFax = 35,
        ParticipantMail = 36,
        ProjectPhone = 37,
        Present = 38,
        AttendedFrom = 39,
        AttendedTill = 40,
        PartiallyPresent = 41,
        ReceivesMail = 42,
        Invitation = 43,
        Position = 44
    }

    /// <summary>
    /// The languages a report prints in, numbered without gaps from 0.
    /// </summary>
    public enum PrintLanguage
    {
        German = 0,
        English = 1,
        Italian = 2,
        French = 3
    }

    /// <summary>
    /// The kind of control a template entry becomes.
    /// </summary>
    public enum XRReportControlType
    {
        Label,
        RichText,
        Picture,
        XRLabel,
        XRCheckBox,
        XRPictureBox
    }

    /// <summary>
    /// Whether a report item layout is for the current or the historic version of an item.
    /// </summary>
    public enum XRReportReportItemType
    {
        CurrentOwner = 1,
        HistoricOwner = 2
    }

    /// <summary>
    /// How a report header control is placed relative to another.
    /// </summary>
    public enum Gartetix7TemplateControlDependencyType
    {
        LeftToLeft = 1,
        LeftToRight = 2,
        RightToRight = 3,
        TopToTop = 4,
        TopToBottom = 5,
        WidthToWidth = 6,
        DistanceTopToTop = 7
    }

    /// <summary>
    /// The weight of a cached font.
    /// </summary>
    public enum FontWeightType
    {
        Normal = 1
    }

    /// <summary>
    /// Why <c>MigrateGartetix7.MigrateGartetix7Templates</c> returned false, or which fallback it took.
    /// </summary>
    public enum Status_TemplateMigration
    {
        NoError,
        ReportItemTemplateNoDefault,
        ChapterTemplateNoDefault,
        ParticipantTemplateNoDefault,
        ReportTemplateNoDefault,
        NoReportItemTemplate,
        NoChapterTemplate,
        NoParticipantTemplate,
        NoReportTemplate
    }
}
