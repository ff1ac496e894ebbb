-- Security, properties and analysis (with users.sql, tree.sql): group Editors (Jane, Bob); Knowledge Directory documents 9500
-- (in Policies: a file handbook.ACT of the upload repository) and 9501 (in Travel: published from collaboration file 9010), their
-- ACLs and property values; link 9502 in Policies; custom properties, one with a pick list; role access (codes 0, 1, 3, 7, 15) to project 10's objects
-- and to archived project 30; files, tasks, messages, an event and an announcement of project 10 to count; project 25
-- beside project 20 in project folder Marketing.
INSERT INTO portal.ptusers VALUES (300, 'Bob Stone', 'bob', 'bob', NULL);
INSERT INTO portal.ptusergroups VALUES (60, 'Editors', NULL);
INSERT INTO portal.ptgroupmembership VALUES (60, 200, 1), (60, 300, 1);
INSERT INTO portal.ptfolderpaths (objectid, folderlevel, nameatlevel1, nameatlevel2, nameatlevel3)
	VALUES (100, 2, 'Knowledge Directory', 'Policies', NULL), (110, 3, 'Knowledge Directory', 'Policies', 'Travel');
INSERT INTO portal.ptcards VALUES
	(9500, 'Handbook.pdf', 'Staff handbook', 200, '2011-01-01', '2011-01-02', 200, 1, 'en', 'en', '{9500}', 100, 1, NULL, 'handbook', 'doc9500', 'rules'),
	(9501, 'Specification.doc', NULL, 200, '2011-01-01', '2011-01-02', 200, 0, 'en', 'en', '{9501}', 100, 1, NULL,
	'6f1c2a4e-0000-4000-8000-000000009010', 'doc9501', NULL),
	(9502, 'Intranet', NULL, 200, '2011-01-01', '2011-01-02', 200, 0, 'en', 'en', '{9502}', 106, 104, 'http://intranet.example.com',
	'http://intranet.example.com', 'http://intranet.example.com|text/html', NULL);
INSERT INTO portal.ptfoldercards VALUES (100, 9500, 2), (110, 9501, 2), (100, 9502, 2);
INSERT INTO portal.ptcardstatistics VALUES (9500, '2011-03-01', 7, 3);
INSERT INTO portal.ptobjectsecurity VALUES (18, 9500, 1, 200, 7), (18, 9500, 2, 60, 3), (17, 110, 2, 60, 7);
INSERT INTO portal.ptproperties VALUES (50, 'Internal code', 3, 0, 0, 0, 0), (106, 'Document Upload DocID', -1, 0, 0, 0, 0),
	(120, 'Author', 3, 0, 0, 0, 0), (201, 'Region', 3, 1, 0, 1, 1), (202, 'Reviewed', 5, 1, 0, 0, 0);
INSERT INTO portal.ptpicklistdata VALUES (1, 201, 'North'), (2, 201, 'South');
INSERT INTO portal.ptcardproperties VALUES (9500, 50, 'X1', NULL), (9500, 106, 'handbook.ACT', NULL), (9500, 120, 'HR', NULL),
	(9500, 201, 'South', NULL), (9500, 202, '2011-02-03 10:00:00 GMT', NULL), (9501, 106, 'collab/9010', NULL), (9502, 106, 'http://intranet.example.com', NULL);
SET search_path = collab;
INSERT INTO csprojects VALUES (25, 25, 1, 1, 'Flyers', NULL, 200, '2010-04-01', '2010-04-02', '2010-04-05', 0, 'en');
INSERT INTO csroles VALUES (13, 10, 2);
INSERT INTO csrolemembership VALUES (13, 10, 60, 0);
INSERT INTO csprojectsecurity VALUES (10, 10, 11, 15, 0), (10, 10, 13, 3, 0), (30, 30, 31, 7, 0);
INSERT INTO csfoldersecurity VALUES (100, 10, 11, 15, 1), (100, 10, 13, 3, 1), (101, 10, 11, 7, 0), (101, 10, 13, 1, 0);
INSERT INTO csfiles (objectid, parentid, projectid, tid, name, ownerid, created, modified, currentversion, highestversion, numbytes, approved, imagefileid)
	VALUES (9010, 101, 10, 2, 'spec.doc', 200, '2010-04-03', '2010-04-04', 2000, 2, 100, 1, -1),
	(9011, 101, 10, 2, 'notes.txt', 200, '2010-04-03', '2010-04-03', 1000, 1, 50, 1, -1),
	(9012, 101, 10, -1, 'old.txt', 200, '2010-04-03', '2010-04-03', 1000, 1, 999, 1, -1),
	(9031, 9030, 30, 2, 'minutes.txt', 1, '2008-01-03', '2008-01-03', 1000, 1, 20, 1, -1);
INSERT INTO csfilehistory (objectid, version, numbytes) VALUES (9010, 1000, 40), (9010, 2000, 100), (9011, 1000, 50), (9031, 1000, 20);
INSERT INTO csobjectmap VALUES (9010, '6f1c2a4e-0000-4000-8000-000000009010');
INSERT INTO csfilesecurity VALUES (9010, 10, 11, 15, 0), (9010, 10, 13, 1, 0), (9031, 30, 31, 15, 0);
INSERT INTO cstasklisthistory VALUES (150, 9040, 1, NULL), (150, 9040, 4, 'Started'), (150, 9041, 1, NULL);
INSERT INTO csforummessage (objectid, forumid, projectid, parentid, tid, name)
	VALUES (9060, 160, 10, 0, 2, 'Colours'), (9061, 160, 10, 9060, 2, 'Re: Colours'), (9062, 160, 10, 0, -1, 'Deleted');
INSERT INTO cscalendaritems (objectid, projectid, tid, type, name, ownerid, startdate, enddate)
	VALUES (9050, 10, 2, 0, 'Launch party', 200, '2010-05-01 18:00', '2010-05-01 22:00');
INSERT INTO cscalitemsecurity VALUES (9050, 10, 13, 7, 0);
INSERT INTO csannouncements VALUES (9070, 10, 2, 'Going live', 0, 200, '2010-04-03', '2010-04-03');
INSERT INTO csfolders VALUES (9030, 30, 0, 'Records', NULL, 1, '2008-01-01', '2008-01-01');
