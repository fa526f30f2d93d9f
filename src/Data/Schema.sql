-- Tables of the GartetixX database as the template migration uses them (SQLite).
-- Applied by CurrentState.OpenDatabase on every database it opens.

-- Old template tables (Gartetix7)
CREATE TABLE IF NOT EXISTS BBLEvw_Verwaltung (
    LEvw_ID INT PRIMARY KEY,
    LEvw_LEvw_ID INT NULL,
    LEvw_Code TEXT NULL,
    LEvw_Bezeichnung TEXT NULL,
    LEvw_Beschreibung TEXT NULL,
    LEvw_i02 INT NULL,
    LEvw_i06 INT NULL,
    LEvw_i12 INT NULL,
    LEvw_i15 INT NULL,
    LEvw_i16 INT NULL,
    LEvw_i17 INT NULL,
    LEvw_i18 INT NULL,
    LEvw_Zuo1 INT NULL,
    LEvw_Zuo2 INT NULL,
    LEvw_Zuo3 INT NULL,
    LEvw_x100_1 TEXT NULL,
    LEvw_d11 REAL NULL,
    LEvw_d12 REAL NULL,
    LEvw_d13 REAL NULL
);

CREATE TABLE IF NOT EXISTS BBLEih_Inhalt (
    LEih_ID INT PRIMARY KEY,
    LEih_LEvw_ID INT NULL,
    LEih_ZuoNr INT NULL,
    LEih_i05 INT NOT NULL DEFAULT 0,
    LEih_i06 INT NULL,
    LEih_s255_01 TEXT NULL,
    LEih_d03 REAL NULL,
    LEih_d04 REAL NULL,
    LEih_d06 REAL NULL,
    LEih_d07 REAL NULL,
    LEih_d08 REAL NULL
);

CREATE TABLE IF NOT EXISTS BBDBiD (
    DBiD_ID INT PRIMARY KEY,
    DBiD_Code TEXT NULL
);

CREATE TABLE IF NOT EXISTS BBDBiDf_Felder (
    DBiDf_ID INT PRIMARY KEY,
    DBiDf_DBiD_ID INT NULL,
    DBiDf_Nr INT NULL,
    DBiDf_d01 REAL NULL,
    DBiDf_s01 REAL NULL,
    DBiDf_s04 REAL NULL,
    DBiDf_s08 REAL NULL,
    DBiDf_s09 REAL NULL,
    DBiDf_s10 REAL NULL,
    DBiDf_s11 REAL NULL,
    DBiDf_s12 REAL NULL,
    DBiDf_i01 INT NULL,
    DBiDf_i14 INT NULL,
    DBiDf_i15 INT NULL,
    DBiDf_i16 INT NULL,
    DBiDf_i17 INT NULL,
    DBiDf_i18 INT NULL,
    DBiDf_i19 INT NULL,
    DBiDf_i22 INT NULL,
    DBiDf_i23 INT NULL,
    DBiDf_i26 INT NULL,
    DBiDf_i28 INT NULL,
    DBiDf_i29 INT NULL,
    DBiDf_i31 INT NULL,
    DBiDf_i33 INT NULL,
    DBiDf_L01 BIGINT NOT NULL DEFAULT 0,
    DBiDf_L02 BIGINT NOT NULL DEFAULT 16777215,
    DBiDf_x100_1 TEXT NULL,
    DBiDf_d11 REAL NULL
);

CREATE TABLE IF NOT EXISTS BBDBiDf_Felder_s0 (
    DBiDf_ID INT NOT NULL,
    DBiDf_Sprache INT NOT NULL,
    DBiDf_s50_1 TEXT NULL,
    DBiDf_s100_1 TEXT NULL,
    PRIMARY KEY (DBiDf_ID, DBiDf_Sprache)
);

-- GartetixX template tables
CREATE TABLE IF NOT EXISTS TemplateReportItemChain (
    TemplateReportItemChainID INTEGER PRIMARY KEY AUTOINCREMENT,
    Gartetix7Template bit NOT NULL DEFAULT 0,
    Gartetix7TemplateID int NULL,
    DefaultTemplate bit NOT NULL DEFAULT 0,
    TemplateShort nvarchar NULL,
    TemplateLong nvarchar NULL,
    TemplateDescription nvarchar NULL,
    TemplateXML nvarchar NULL,
    ContentWidth real NOT NULL DEFAULT 0,
    DefaultFontName nvarchar NULL,
    DefaultFontSize real NOT NULL DEFAULT 9,
    FirstColumnXLocation real NOT NULL DEFAULT 0,
    SecondColumnXLocation real NOT NULL DEFAULT 0,
    CreationDate datetime NOT NULL,
    CreatedByID int NOT NULL DEFAULT 0,
    LastModifiedDate datetime NULL,
    LastModifiedByID int NULL,
    IsDeleted bit NOT NULL DEFAULT 0,
    DeletedByID int NULL
);

CREATE TABLE IF NOT EXISTS TemplateReportItem (
    TemplateReportItemID INTEGER PRIMARY KEY AUTOINCREMENT,
    TemplateReportItemChainID int NOT NULL REFERENCES TemplateReportItemChain (TemplateReportItemChainID),
    Type int NOT NULL,
    Gartetix7Template bit NOT NULL DEFAULT 0,
    DefaultTemplate bit NOT NULL DEFAULT 0,
    TemplateShort nvarchar NULL,
    TemplateLong nvarchar NULL,
    TemplateDescription nvarchar NULL,
    TemplateXML nvarchar NULL,
    CreationDate datetime NOT NULL,
    CreatedByID int NOT NULL DEFAULT 0,
    LastModifiedDate datetime NULL,
    LastModifiedByID int NULL,
    IsDeleted bit NOT NULL DEFAULT 0,
    DeletedByID int NULL
);

CREATE TABLE IF NOT EXISTS TemplateInvolved (
    TemplateInvolvedID INTEGER PRIMARY KEY AUTOINCREMENT,
    TemplateReportItemChainID int NOT NULL REFERENCES TemplateReportItemChain (TemplateReportItemChainID),
    Type int NOT NULL,
    Gartetix7Template bit NOT NULL DEFAULT 0,
    DefaultTemplate bit NOT NULL DEFAULT 0,
    TemplateShort nvarchar NULL,
    TemplateLong nvarchar NULL,
    TemplateDescription nvarchar NULL,
    TemplateXML nvarchar NULL,
    Salutation_Female nvarchar NULL,
    Salutation_Male nvarchar NULL,
    Salutation_Neutral nvarchar NULL,
    Salutation_Unknown nvarchar NULL,
    CreationDate datetime NOT NULL,
    CreatedByID int NOT NULL DEFAULT 0,
    LastModifiedDate datetime NULL,
    LastModifiedByID int NULL,
    IsDeleted bit NOT NULL DEFAULT 0,
    DeletedByID int NULL
);

CREATE TABLE IF NOT EXISTS TemplateChapter (
    TemplateChapterID INTEGER PRIMARY KEY AUTOINCREMENT,
    Gartetix7Template bit NOT NULL DEFAULT 0,
    Gartetix7TemplateID int NULL,
    DefaultTemplate bit NOT NULL DEFAULT 0,
    TemplateShort nvarchar NULL,
    TemplateLong nvarchar NULL,
    TemplateDescription nvarchar NULL,
    TemplateXML nvarchar NULL,
    CreationDate datetime NOT NULL,
    CreatedByID int NOT NULL DEFAULT 0,
    LastModifiedDate datetime NULL,
    LastModifiedByID int NULL,
    IsDeleted bit NOT NULL DEFAULT 0,
    DeletedByID int NULL
);

CREATE TABLE IF NOT EXISTS TemplateParticipant (
    TemplateParticipantID INTEGER PRIMARY KEY AUTOINCREMENT,
    Gartetix7Template bit NOT NULL DEFAULT 0,
    Gartetix7TemplateID int NULL,
    DefaultTemplate bit NOT NULL DEFAULT 0,
    TemplateShort nvarchar NULL,
    TemplateLong nvarchar NULL,
    TemplateDescription nvarchar NULL,
    TemplateXML nvarchar NULL,
    Salutation_Female nvarchar NULL,
    Salutation_Male nvarchar NULL,
    Salutation_Neutral nvarchar NULL,
    Salutation_Unknown nvarchar NULL,
    CreationDate datetime NOT NULL,
    CreatedByID int NOT NULL DEFAULT 0,
    LastModifiedDate datetime NULL,
    LastModifiedByID int NULL,
    IsDeleted bit NOT NULL DEFAULT 0,
    DeletedByID int NULL
);

CREATE TABLE IF NOT EXISTS TemplateReportCoreData (
    TemplateReportCoreDataID INTEGER PRIMARY KEY AUTOINCREMENT,
    Gartetix7Template bit NOT NULL DEFAULT 0,
    Gartetix7TemplateID int NULL,
    DefaultTemplate bit NOT NULL DEFAULT 0,
    TemplateShort nvarchar NULL,
    TemplateLong nvarchar NULL,
    TemplateDescription nvarchar NULL,
    TemplateXML nvarchar NULL,
    CreationDate datetime NOT NULL,
    CreatedByID int NOT NULL DEFAULT 0,
    LastModifiedDate datetime NULL,
    LastModifiedByID int NULL,
    IsDeleted bit NOT NULL DEFAULT 0,
    DeletedByID int NULL
);

CREATE TABLE IF NOT EXISTS TemplateControlDependency (
    TemplateControlDependencyID INTEGER PRIMARY KEY AUTOINCREMENT,
    TemplateReportCoreDataID int NOT NULL REFERENCES TemplateReportCoreData (TemplateReportCoreDataID),
    Dependant nvarchar NULL,
    Dependee nvarchar NULL,
    DependancyType int NOT NULL,
    Distance real NULL,
    MinWidth real NULL,
    MaxWidth real NULL,
    CreationDate datetime NOT NULL
);

CREATE TABLE IF NOT EXISTS ReportCollectionSetting (
    ReportCollectionSettingID INTEGER PRIMARY KEY AUTOINCREMENT,
    IsDeleted bit NOT NULL DEFAULT 0,
    Template_ColumnWidthID int NULL,
    Template_ChapterHeaderID int NULL,
    Template_ParticipantsID int NULL,
    Template_ReportID int NULL,
    TemplateReportItemChainsID int NULL,
    TemplateChapterID int NULL,
    TemplateParticipantsID int NULL,
    TemplateReportCoreDataID int NULL,
    Font_ParticipantMailing_FontName nvarchar NULL,
    Font_ParticipantMailing_Size real NULL,
    Font_ShortAndCode_Bold bit NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS TableUpgrade (
    TableUpgradeID INTEGER PRIMARY KEY AUTOINCREMENT,
    UpgradeKey nvarchar NOT NULL,
    UpgradeValue nvarchar NULL,
    CreationDate datetime NOT NULL
);

CREATE TABLE IF NOT EXISTS WorkLog (
    WorkLogID INTEGER PRIMARY KEY AUTOINCREMENT,
    Module int NOT NULL,
    Method int NOT NULL,
    Text nvarchar NULL,
    ReferenceID int NOT NULL,
    UserID int NOT NULL,
    LogDate datetime NOT NULL
);
