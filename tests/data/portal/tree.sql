-- A tree to browse (with users.sql): Knowledge Directory folders; a project folder; projects 10 (with document folders,
-- a task list, a discussion) and 20 (in the project folder), archived project 30, Jane's personal project 40.
INSERT INTO portal.ptfolders VALUES (1, 0, 'Knowledge Directory', NULL, 1, '2010-01-04', '2010-01-04', 1, 0, 'en'),
	(100, 1, 'Policies', NULL, 1, '2010-02-01', '2010-02-01', 1, 0, 'en'), (101, 1, 'Forms', NULL, 1, '2010-02-01', '2010-02-01', 1, 0, 'en'),
	(110, 100, 'Travel', NULL, 1, '2010-02-01', '2010-02-01', 1, 0, 'en');
INSERT INTO portal.ptobjectsecurity VALUES (17, 1, 2, 51, 1), (17, 100, 2, 51, 1), (17, 101, 1, 200, 15);
SET search_path = collab;
INSERT INTO csprojectfolder VALUES (1, 0, 1, 'Marketing'), (5, 0, 5, 'Archived Projects');
INSERT INTO csprojects VALUES (10, 10, 0, 1, 'Website', NULL, 200, '2010-04-01', '2010-04-02', '2010-04-05', 0, 'en'),
	(20, 20, 1, 1, 'Campaign', NULL, 200, '2010-04-01', '2010-04-02', '2010-04-05', 0, 'en'),
	(30, 30, 5, 2, 'Old site', NULL, 1, '2008-01-01', '2008-01-02', '2008-01-05', 1, 'en'),
	(40, 40, NULL, 4, 'Jane', NULL, 200, '2010-01-01', '2010-01-01', NULL, 0, 'en');
INSERT INTO csroles VALUES (11, 10, 0), (21, 20, 0), (31, 30, 0), (41, 40, 0);
INSERT INTO csrolemembership VALUES (11, 10, -200, 0), (21, 20, -200, 0), (31, 30, -1, 0), (41, 40, -200, 0);
INSERT INTO csfolders VALUES (100, 10, 0, 'Documents', NULL, 200, '2010-04-01', '2010-04-01'),
	(101, 10, 100, 'Specs', NULL, 200, '2010-04-02', '2010-04-02'), (102, 10, 100, 'Drafts', NULL, 200, '2010-04-02', '2010-04-02');
INSERT INTO csschedules VALUES (150, 10, 'Launch', NULL, 200, '2010-04-01', '2010-04-01', '2010-04-05', '2010-05-01', 0);
INSERT INTO csforum VALUES (160, 10, 'Design', NULL, 200, '2010-04-01', '2010-04-01', 0, NULL);
