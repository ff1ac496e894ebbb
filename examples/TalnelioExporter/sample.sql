-- Sample content of the stand-in portal (load after stubs/portal/schema.sql): users jane/secret and administrator/admin,
-- a Knowledge Directory folder with a document card, and in a project folder a project with document folders and a
-- document, a task list with a task, a discussion with a message. Both documents' file is sample.ACT in the repository.
SET search_path = portal;
INSERT INTO ptusers VALUES (1, 'Administrator', 'administrator', 'admin', 'Portal administrator'), (200, 'Jane Doe', 'jane', 'secret', 'Project leader');
INSERT INTO ptusergroups VALUES (51, 'Everyone', 'All users');
INSERT INTO ptgroupmembership VALUES (51, 1, 1), (51, 200, 1);
INSERT INTO ptserverconfig VALUES (2, 'http://127.0.0.1:8080/portal');
INSERT INTO ptfolders VALUES (1, 0, 'Knowledge Directory', 'Top folder', 1, '2010-01-04', '2010-01-04', 1, 0, 'en'),
	(100, 1, 'Policies', 'Company policies', 200, '2010-02-01', '2010-03-01', 200, 0, 'en');
INSERT INTO ptobjectsecurity VALUES (17, 1, 2, 51, 1), (17, 100, 2, 51, 1), (17, 100, 1, 200, 15), (18, 300, 2, 51, 3);
INSERT INTO ptproperties VALUES (106, 'Document Upload DocID', -1, 1, 1, 0, 0);
INSERT INTO ptcards (objectid, name, description, ownerid, created, lastmodified, lastmodifiedby, islocalized, language,
	contentlanguage, uuid, documenttypeid, datasourceid, url, ptc_unique, ptc_doc_id)
	VALUES (300, 'Travel policy.txt', 'How to book travel', 200, '2010-02-02', '2010-02-03', 200, 0, 'en', 'en',
	'{9A2C53E1-0000-0000-0000-000000000300}', 100, 103, 'http://127.0.0.1:8080/portal/doc/300', 'travel-300', 'sample.ACT');
INSERT INTO ptfoldercards VALUES (100, 300, 2);
INSERT INTO ptcardproperties VALUES (300, 106, 'sample.ACT', NULL);
SET search_path = collab;
INSERT INTO csprojectfolder VALUES (1, 0, 1, 'Marketing');
INSERT INTO csprojects VALUES (10, 10, 1, 1, 'Website', 'The new website', 200, '2010-04-01', '2010-04-02', '2010-04-05', 0, 'en');
INSERT INTO csroles VALUES (11, 10, 0), (12, 10, 1), (13, 10, 2);
INSERT INTO csrolemembership VALUES (11, 10, -200, 0), (13, 10, 51, 0);
INSERT INTO csprojectsecurity VALUES (10, 10, 11, 15, 0), (10, 10, 13, 1, 0);
INSERT INTO csfolders VALUES (20, 10, 0, 'Documents', 'Project documents', 200, '2010-04-01', '2010-04-01'),
	(21, 10, 20, 'Specs', 'Specifications', 200, '2010-04-02', '2010-04-02');
INSERT INTO csfoldersecurity VALUES (20, 10, 11, 15, 1), (21, 10, 11, 15, 1);
INSERT INTO csfiles (objectid, parentid, projectid, tid, name, author, description, ownerid, created, modified,
	currentversion, highestversion, numbytes, lastcheckinid, lastcheckinname, approved, imagefileid, location)
	VALUES (30, 21, 10, 2, 'Site plan.txt', 'Jane Doe', 'Pages of the site', 200, '2010-04-03', '2010-04-04',
	2000, 2, 60, 200, 'Jane Doe', 1, -1, 'sample.ACT');
INSERT INTO csfilesecurity VALUES (30, 10, 11, 15, 1);
INSERT INTO csschedules VALUES (40, 10, 'Launch', 'Launch tasks', 200, '2010-04-01', '2010-04-01', '2010-04-05', '2010-05-01', 0);
INSERT INTO cscalendaritems (objectid, projectid, tid, type, name, description, ownerid, created, modified, startdate, enddate, status, risk)
	VALUES (41, 10, 2, 0, 'Write copy', 'Texts of the pages', 200, '2010-04-01', '2010-04-01', '2010-04-06', '2010-04-20', 0, 1);
INSERT INTO cstasklisthistory VALUES (40, 41, 1, NULL);
INSERT INTO csforum VALUES (50, 10, 'Design', 'Design talk', 200, '2010-04-01', '2010-04-01', 0, NULL);
INSERT INTO csforummessage VALUES (51, 50, 10, 0, 2, 'Colours?', 'Which colours', 200, '2010-04-02', '2010-04-02', 'Blue or green?', NULL, NULL, 1);
-- custom properties of the Knowledge Directory documents (Region with a pick list) and their values
SET search_path = portal;
INSERT INTO ptproperties VALUES (201, 'Region', 3, 1, 0, 0, 1), (202, 'Reviewed', 5, 1, 0, 0, 0);
INSERT INTO ptpicklistdata VALUES (1, 201, 'North'), (2, 201, 'South');
INSERT INTO ptcardproperties VALUES (300, 201, 'North', NULL), (300, 202, '2010-02-05 09:00:00 GMT', NULL);
-- items of every kind: a link, an older version and an attachment of the site plan, a moderator,
-- a weekly meeting, an announcement, an archived project with a task
INSERT INTO ptcards (objectid, name, ownerid, created, lastmodified, lastmodifiedby, islocalized, documenttypeid, datasourceid, url, ptc_unique, ptc_doc_id)
	VALUES (301, 'Booking site', 200, '2010-02-02', '2010-02-02', 200, 0, 106, 104, 'http://travel.example.com', 'http://travel.example.com', 'http://travel.example.com|text/html');
INSERT INTO ptfoldercards VALUES (100, 301, 2);
INSERT INTO ptcardproperties VALUES (301, 106, 'http://travel.example.com', NULL);
SET search_path = collab;
INSERT INTO csfilehistory VALUES (30, 1000, '2010-04-03', 200, 'Jane Doe', 'First draft', 60, 'sample.ACT'),
	(30, 2000, '2010-04-04', 200, 'Jane Doe', 'Pages added', 60, 'sample.ACT');
INSERT INTO csfiles (objectid, parentid, projectid, tid, name, ownerid, currentversion, highestversion, imagefileid, location)
	VALUES (31, 0, 10, 2, 'Notes.txt', 200, 1000, 1, -1, 'sample.ACT');
INSERT INTO csobjectreference VALUES (30, 31, 30, 'Notes.txt');
INSERT INTO csdiscussionmoderators VALUES (50, 200);
INSERT INTO cscalendaritems (objectid, projectid, tid, type, name, ownerid, startdate, enddate, location, recurrenceperiod, recurrenceenddate, recurrencefrequency)
	VALUES (42, 10, 2, 0, 'Weekly meeting', 200, '2010-04-05 10:00', '2010-04-05 11:00', 'Room 1', 2, '2051-02-01 12:00', 1);
INSERT INTO csannouncements VALUES (60, 10, 2, 'The site goes live on Monday.', 2, 200, '2010-04-20', '2010-04-20');
INSERT INTO csprojectfolder VALUES (5, 0, 5, 'Archived Projects');
INSERT INTO csprojects VALUES (70, 70, 5, 2, 'Old site', NULL, 1, '2008-01-01', '2008-01-02', '2008-01-05', 1, 'en');
INSERT INTO csschedules VALUES (71, 70, 'Old tasks', NULL, 1, '2008-01-01', '2008-01-01', NULL, NULL, 0);
INSERT INTO cscalendaritems (objectid, projectid, tid, type, name, ownerid, startdate, enddate, status, risk)
	VALUES (72, 70, 2, 0, 'Old task', 1, '2008-01-04', '2008-01-10', 100, 0);
INSERT INTO cstasklisthistory VALUES (71, 72, 1, NULL);
