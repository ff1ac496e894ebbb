-- Items (with users.sql, tree.sql). Knowledge Directory folder 100 'Policies': an upload (file travel.ACT in PTUpload), a document
-- served over HTTP (127.0.0.1:18431), a link, a document published from the publisher (publisher.pcsdirectory: the test's row)
-- and one published from collaboration (file 510). Project 10: document 500 in 'Specs' with 3 versions and attachment 501, task 600
-- in 'Launch', messages in 'Design', events, an announcement. Archived project 30: a document, a task, a discussion with messages.
-- Deleted (tid -1): document 502 in 'Specs', task 601 in 'Launch', message 702 in 'Design'.
-- Document files (csfiles.location, csfilehistory.location) are in PTCollab.
SET search_path = portal;
INSERT INTO ptfolderpaths (objectid, folderlevel, nameatlevel1, nameatlevel2) VALUES (100, 2, 'Knowledge Directory', 'Policies');
INSERT INTO ptproperties VALUES (106, 'Document Upload DocID', -1, 1, 1, 0, 0);
INSERT INTO ptcards VALUES
	(300, 'Travel policy.txt', 'How to travel', 200, '2010-02-02', '2010-02-03', 1, 0, 'en', 'en', '{300}', 104, 103, NULL, 'upload-300', 'travel.ACT', 'policy'),
	(301, 'Expenses.xls', NULL, 200, '2010-02-02', '2010-02-03', 200, 0, 'en', 'en', '{301}', 101, 103, 'http://127.0.0.1:18431/expenses', 'http-301', NULL, NULL),
	(302, 'Handbook', NULL, 200, '2010-02-02', '2010-02-03', 200, 0, 'en', 'en', '{302}', 106, 104, 'http://intranet.example.com/handbook',
	'http://intranet.example.com/handbook', 'http://intranet.example.com/handbook|text/html', NULL),
	(303, 'Price list.pdf', NULL, 200, '2010-02-02', '2010-02-03', 200, 0, 'en', 'en', '{303}', 103, 103, NULL, 'a0000000-0000-0000-0000-000000000303', 'p303.pdf', NULL),
	(304, 'Minutes.doc', NULL, 200, '2010-02-02', '2010-02-03', 200, 0, 'en', 'en', '{304}', 100, 103, NULL, 'a0000000-0000-0000-0000-000000000304', 'd304', NULL);
INSERT INTO ptfoldercards VALUES (100, 300, 2), (100, 301, 2), (100, 302, 2), (100, 303, 2), (100, 304, 1);
INSERT INTO ptcardstatistics VALUES (300, '2010-03-01', 12, 5);
INSERT INTO ptcardproperties VALUES (300, 106, 'travel.ACT', NULL), (301, 106, NULL, NULL), (302, 106, 'http://intranet.example.com/handbook', NULL),
	(303, 106, 'http://publisher/published/p303.pdf', NULL), (304, 106, 'docman/510/minutes', NULL);
SET search_path = collab;
INSERT INTO csfiles (objectid, parentid, projectid, tid, name, author, description, ownerid, created, modified, currentversion,
	highestversion, numbytes, lastcheckinid, checkedoutbyid, currenttimestamp, approved, imagefileid, location, portalcardid) VALUES
	(500, 101, 10, 2, 'Site plan.txt', 'Jane Doe', 'Pages', 200, '2010-04-03', '2010-04-10', 3000, 3, 9, 200, 0, '2010-04-10', 1, -1, 'plan3.ACT', NULL),
	(501, 0, 10, 2, 'Plan notes.txt', 'Jane Doe', NULL, 200, '2010-04-03', '2010-04-03', 1000, 1, 9, 200, 0, NULL, 1, -1, 'notes.ACT', NULL),
	(502, 101, 10, -1, 'Deleted plan.txt', 'Jane Doe', NULL, 200, '2010-04-03', '2010-04-03', 1000, 1, 9, 200, 0, NULL, 1, -1, 'plan1.ACT', NULL),
	(510, 0, 10, 2, 'Minutes.doc', 'Jane Doe', NULL, 200, '2010-04-03', '2010-04-03', 1000, 1, 11, 200, 0, NULL, 1, -1, 'minutes.ACT', 304),
	(1001, 1000, 30, 2, 'Old plan.txt', 'Administrator', NULL, 1, '2008-01-02', '2008-01-03', 2000, 2, 8, 1, 0, NULL, 1, -1, 'old2.ACT', NULL);
INSERT INTO csfilehistory VALUES (500, 1000, '2010-04-03', 200, 'Jane Doe', 'first', 9, 'plan1.ACT'),
	(500, 2000, '2010-04-05', 200, 'Jane Doe', 'second', 9, 'plan2.ACT'), (500, 3000, '2010-04-10', 200, 'Jane Doe', 'third', 9, 'plan3.ACT'),
	(1001, 1000, '2008-01-02', 1, 'Administrator', 'old', 8, 'old1.ACT'), (1001, 2000, '2008-01-03', 1, 'Administrator', 'new', 8, 'old2.ACT');
INSERT INTO csobjectmap VALUES (510, 'a0000000-0000-0000-0000-000000000304');
INSERT INTO csobjectreference VALUES (500, 501, 30, 'Plan notes.txt'), (600, 501, 30, 'Plan notes.txt'), (150, 501, 30, 'Plan notes.txt');
INSERT INTO cscalendaritems VALUES
	(600, 10, 2, 0, 'Write copy', 'Texts of the pages', 200, '2010-04-01', '2010-04-02', '2010-04-06', '2010-04-20', 50, 2, NULL, 0, NULL, NULL, NULL, NULL),
	(601, 10, -1, 0, 'Dropped task', NULL, 200, '2010-04-01', '2010-04-02', '2010-04-06', '2010-04-20', 0, 0, NULL, 0, NULL, NULL, NULL, NULL),
	(800, 10, 2, 0, 'Weekly meeting', NULL, 200, '2010-04-01', '2010-04-01', '2010-04-05 10:00', '2010-04-05 11:00', 0, 0, 'Room 1', 2, '2051-02-01 12:00', 1, 0, 0),
	(801, 10, 2, 0, 'Launch party', NULL, 200, '2010-04-01', '2010-04-01', '2010-05-01 18:00', '2010-05-01 22:00', 0, 0, 'Roof', 0, NULL, NULL, NULL, NULL),
	(802, 10, 2, 0, 'Yearly review', NULL, 200, '2010-04-01', '2010-04-01', '2010-12-01 09:00', '2010-12-01 10:00', 0, 0, NULL, 8, '2015-12-01 09:00', 1, 0, 0),
	(1101, 30, 2, 0, 'Old task', NULL, 1, '2008-01-02', '2008-01-03', '2008-01-04', '2008-01-10', 100, 0, NULL, 0, NULL, NULL, NULL, NULL);
INSERT INTO cstasklisthistory VALUES (150, 600, 1, NULL), (150, 601, 1, NULL), (150, 600, 4, 'First draft done'), (1100, 1101, 1, NULL);
INSERT INTO cstaskassignment VALUES (600, 200), (1101, 1);
INSERT INTO csforummessage VALUES (700, 160, 10, 0, 2, 'Colours?', NULL, 200, '2010-04-02', '2010-04-02', 'Blue ', 'or green?', NULL, 1),
	(701, 160, 10, 700, 2, 'Re: Colours?', NULL, 1, '2010-04-03', '2010-04-03', 'Blue.', NULL, NULL, 0),
	(702, 160, 10, 0, -1, 'Deleted', NULL, 200, '2010-04-04', '2010-04-04', 'Gone', NULL, NULL, 1),
	(1201, 1200, 30, 0, 2, 'Old question', NULL, 1, '2008-01-02', '2008-01-02', 'Why?', NULL, NULL, 1),
	(1202, 1200, 30, 1201, 2, 'Old answer', NULL, 1, '2008-01-03', '2008-01-03', 'Because.', NULL, NULL, 1);
INSERT INTO csdiscussionmoderators VALUES (160, 200), (1200, 1);
INSERT INTO csannouncements VALUES (900, 10, 2, 'The site goes live on Monday.', 2, 200, '2010-04-20', '2010-04-21');
INSERT INTO csfolders VALUES (1000, 30, 0, 'Documents', NULL, 1, '2008-01-01', '2008-01-01');
INSERT INTO csschedules VALUES (1100, 30, 'Old tasks', NULL, 1, '2008-01-01', '2008-01-01', NULL, NULL, 0);
INSERT INTO csforum VALUES (1200, 30, 'Old talk', NULL, 1, '2008-01-01', '2008-01-01', 1, 'Closed');
