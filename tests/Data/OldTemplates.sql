-- Old templates of the four kinds and report collections, for the tests.
-- Fonts: DejaVu Sans is installed with libgdiplus' fallback, so its name survives GDI+.

-- Chapter template 10 (default): one entry per chapter level.
INSERT INTO BBLEvw_Verwaltung (LEvw_ID, LEvw_Code, LEvw_Bezeichnung, LEvw_Beschreibung, LEvw_i02, LEvw_i15, LEvw_x100_1, LEvw_d11, LEvw_i16)
VALUES (10, 'KAP', 'Kapitel', 'Kapitelkopf', -1, 2, 'DejaVu Sans', 12, -1);
INSERT INTO BBLEih_Inhalt (LEih_ID, LEih_LEvw_ID, LEih_ZuoNr, LEih_i05, LEih_i06, LEih_d03, LEih_d04, LEih_d06, LEih_d07, LEih_d08)
VALUES (100, 10, 1, 0, 1, 255, 16711680, 0, 6, 20), (101, 10, 2, 0, 2, 0, 16777215, 0, 5, 20);
-- Chapter template 11 (no default).
INSERT INTO BBLEvw_Verwaltung (LEvw_ID, LEvw_Code, LEvw_Bezeichnung, LEvw_i02, LEvw_i15, LEvw_x100_1, LEvw_d11)
VALUES (11, 'KAP2', 'Kapitel schlicht', 0, 2, 'DejaVu Sans', 10);
INSERT INTO BBLEih_Inhalt (LEih_ID, LEih_LEvw_ID, LEih_ZuoNr, LEih_i05, LEih_i06, LEih_d03, LEih_d04, LEih_d06, LEih_d07, LEih_d08)
VALUES (110, 11, 1, 0, 1, 0, 16777215, 0, 5, 20);

-- Report-item template 20 (default): header row 20, content row 21, caption rows 22 (de) and 23 (en).
INSERT INTO BBLEvw_Verwaltung (LEvw_ID, LEvw_LEvw_ID, LEvw_Code, LEvw_Bezeichnung, LEvw_Beschreibung, LEvw_i02, LEvw_i06, LEvw_i12, LEvw_i15, LEvw_Zuo1, LEvw_Zuo2, LEvw_Zuo3, LEvw_x100_1, LEvw_d11, LEvw_i16)
VALUES (20, NULL, 'SP', 'Spalten', 'Punkte im Bericht', -1, NULL, NULL, 1, 2, 2, 2, 'DejaVu Sans', 10, -1),
       (21, 20, 'SP', 'Spalten Inhalt', NULL, NULL, NULL, NULL, NULL, 2, 2, 3, 'DejaVu Sans', 9, NULL),
       (22, 20, 'SP', 'Deutsch', NULL, NULL, 0, 2, NULL, NULL, NULL, NULL, 'DejaVu Sans', 9, NULL),
       (23, 20, 'SP', 'English', NULL, NULL, 1, 2, NULL, NULL, NULL, NULL, 'DejaVu Sans', 9, NULL);
INSERT INTO BBLEih_Inhalt (LEih_ID, LEih_LEvw_ID, LEih_i05, LEih_i06, LEih_s255_01, LEih_d03, LEih_d04, LEih_d06, LEih_d07, LEih_d08)
VALUES (200, 20, 8, 1, 'Nr.', 0, 12632256, 0, 5, 30),
       (201, 20, 9, 2, 'Punkt', 0, 12632256, 35, 5, 50),
       (202, 20, 12, 4, 'Termin', 0, 12632256, 85, 5, 20),
       (203, 20, 13, 3, 'Hidden', 0, 12632256, 100, 5, 1),
       (210, 21, 8, 1, NULL, 0, 0, 0, 5, 30),
       (211, 21, 9, 2, NULL, 0, 0, 30, 5, 50),
       (212, 21, 1, 3, NULL, 0, 0, 0, 5, 30),
       (213, 21, 2, 4, NULL, 0, 0, 30, 10, 120),
       (214, 21, 3, 5, NULL, 0, 0, 150, 5, 26),
       (215, 21, 16, 6, NULL, 0, 0, 150, 5, 20),
       (216, 21, 15, 7, NULL, 0, 0, 170, 5, 6),
       (217, 21, 17, 8, NULL, 0, 0, 176, 5, 10),
       (220, 22, 8, 1, 'Nr.', 0, 0, 0, 5, 30),
       (221, 22, 9, 2, 'Punkt', 0, 0, 0, 5, 30),
       (222, 22, 12, 3, 'Termin', 0, 0, 0, 5, 30),
       (230, 23, 8, 1, 'No.', 0, 0, 0, 5, 30),
       (231, 23, 9, 2, '  ', 0, 0, 0, 5, 30);

-- Participant template 30: data row 30, captions 31 (de) and 32 (en), title 33.
INSERT INTO BBLEvw_Verwaltung (LEvw_ID, LEvw_LEvw_ID, LEvw_Code, LEvw_Bezeichnung, LEvw_i02, LEvw_i06, LEvw_i12, LEvw_i15, LEvw_x100_1, LEvw_d11, LEvw_d12, LEvw_d13, LEvw_i17)
VALUES (30, NULL, 'TN', 'Teilnehmer', 0, NULL, 1, 3, 'DejaVu Sans', 11, NULL, NULL, -1),
       (31, 30, 'TN', 'Deutsch', NULL, 0, 2, NULL, 'DejaVu Sans', 9, NULL, NULL, NULL),
       (32, 30, 'TN', 'English', NULL, 1, 2, NULL, 'DejaVu Sans', 9, NULL, NULL, NULL),
       (33, 30, 'TN', 'Titel', NULL, NULL, 5, NULL, 'DejaVu Sans', 14, 255, 16777215, NULL);
INSERT INTO BBLEih_Inhalt (LEih_ID, LEih_LEvw_ID, LEih_i05, LEih_i06, LEih_s255_01, LEih_d03, LEih_d04, LEih_d06, LEih_d07, LEih_d08)
VALUES (300, 30, 22, 1, NULL, 0, 16777215, 5, 5, 30),
       (301, 30, 28, 2, NULL, 0, 16777215, 0, 5, 60),
       (302, 30, 38, 3, NULL, 0, 16777215, 0, 5, 15),
       (303, 30, 14, 0, NULL, 0, 16777215, 0, 5, 40),
       (310, 31, 22, 1, 'Kurzzeichen', 0, 16777215, 5, 6, 30),
       (311, 31, 28, 2, 'Firma', 0, 16777215, 0, 6, 60),
       (312, 31, 38, 3, 'Anw.', 0, 16777215, 0, 6, 15),
       (320, 32, 22, 1, 'Initials', 0, 16777215, 5, 6, 30),
       (321, 32, 28, 2, 'Company', 0, 16777215, 0, 6, 60),
       (330, 33, 0, 1, 'Teilnehmer', 0, 0, 0, 8, 176);

-- Report header template 40 (default) with its core-data fields.
INSERT INTO BBLEvw_Verwaltung (LEvw_ID, LEvw_Code, LEvw_Bezeichnung, LEvw_Beschreibung, LEvw_i02, LEvw_i15)
VALUES (40, 'KOPF', 'Kopfdaten', 'Berichtskopf', -1, 4);
INSERT INTO BBDBiD (DBiD_ID, DBiD_Code) VALUES (1, 'KOPF');
INSERT INTO BBDBiDf_Felder (DBiDf_ID, DBiDf_DBiD_ID, DBiDf_Nr, DBiDf_d01, DBiDf_s01, DBiDf_s04, DBiDf_s08, DBiDf_s09, DBiDf_s10, DBiDf_s11, DBiDf_s12, DBiDf_i01, DBiDf_i14, DBiDf_i15, DBiDf_i19, DBiDf_i22, DBiDf_i23, DBiDf_i26, DBiDf_i28, DBiDf_i31, DBiDf_L01, DBiDf_L02, DBiDf_x100_1, DBiDf_d11)
VALUES (1, 1, 1, 1, 5, 0, 40, NULL, 0, NULL, NULL, 0, -1, 0, NULL, NULL, NULL, NULL, NULL, NULL, 0, -2147483643, 'DejaVu Sans', 9),
       (2, 1, 2, 3, 5, 40, 60, 2, 0, NULL, NULL, 1, 0, -1, NULL, NULL, 1, -1, NULL, NULL, 255, 16777215, 'DejaVu Sans', 9),
       (3, 1, 3, 16, 5, 100, 30, NULL, 10, 20, 50, 2, 0, 0, -1, -1, NULL, -1, 2, -1, 0, 16777215, 'DejaVu Sans', 9),
       (4, 1, 4, 2, 5, 0, 20, NULL, 10, NULL, NULL, 7, 0, 0, NULL, NULL, NULL, NULL, NULL, NULL, 0, 16777215, 'DejaVu Sans', 9),
       (5, 1, 5, 99, 5, 0, 20, NULL, 20, NULL, NULL, 0, 0, 0, NULL, NULL, NULL, NULL, NULL, NULL, 0, 16777215, 'DejaVu Sans', 9);
INSERT INTO BBDBiDf_Felder_s0 (DBiDf_ID, DBiDf_Sprache, DBiDf_s50_1, DBiDf_s100_1)
VALUES (1, 0, 'Besprechungs-Datum:', 'Datum der Besprechung:'),
       (4, 1, 'Uhrzeit von', 'Start:');

-- Report collections: 1 uses the old templates, 2 names old ids that are gone, 3 is deleted.
INSERT INTO ReportCollectionSetting (ReportCollectionSettingID, IsDeleted, Template_ColumnWidthID, Template_ChapterHeaderID, Template_ParticipantsID, Template_ReportID)
VALUES (1, 0, 20, 10, 30, 40), (2, 0, 999, 999, 999, 999), (3, 1, 20, 10, 30, 40);
