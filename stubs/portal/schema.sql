-- Stand-in for the AquaLogic portal, collaboration and publisher databases (one PostgreSQL 15 database).
-- Load as the owning role:  psql -h 127.0.0.1 -U portal -d portal -v ON_ERROR_STOP=1 -f schema.sql
-- Schema portal:    PT* tables; found unqualified through search_path "$user" (role portal), or as portal.portal.<table>
-- Schema collab:    cs* tables; the exporters' prefix <CollabDB>.<CollabLogin>. = portal.collab.
-- Schema publisher: pcs* tables; the prefix <ConnectionDatabase>.<ConnectionUser>. = portal.publisher.
-- Ids integer, dates timestamp, flags integer 0/1, texts text. Class ids: 1 user, 2 group, 17 folder, 18 card.
-- Portal access levels: 1 read, 3 select, 7 edit, 15 admin. tid: 2 live, < 0 deleted.
CREATE SCHEMA portal;
CREATE SCHEMA collab;
CREATE SCHEMA publisher;

-- users, groups, communities
CREATE TABLE portal.ptusers (objectid integer PRIMARY KEY, name text, loginname text, password text, description text);
CREATE TABLE portal.ptusergroups (objectid integer PRIMARY KEY, name text, description text);
CREATE TABLE portal.ptgroupmembership (groupid integer, memberid integer, memberclassid integer); -- member: user (1) or group (2)
CREATE TABLE portal.ptcommunities (objectid integer PRIMARY KEY, name text);
CREATE TABLE portal.ptserverconfig (settingid integer PRIMARY KEY, value text); -- 2: portal base url, no trailing /

-- Knowledge Directory: folders, cards (documents and links), properties, ACLs
CREATE TABLE portal.ptfolders (objectid integer PRIMARY KEY, parentfolderid integer, name text, description text,
	ownerid integer, created timestamp, lastmodified timestamp, lastmodifiedby integer, islocalized integer, language text);
CREATE TABLE portal.ptfolderpaths (objectid integer PRIMARY KEY, folderlevel integer,
	nameatlevel1 text, nameatlevel2 text, nameatlevel3 text, nameatlevel4 text, nameatlevel5 text, nameatlevel6 text,
	nameatlevel7 text, nameatlevel8 text, nameatlevel9 text, nameatlevel10 text, nameatlevel11 text, nameatlevel12 text,
	nameatlevel13 text, nameatlevel14 text, nameatlevel15 text, nameatlevel16 text, nameatlevel17 text, nameatlevel18 text,
	nameatlevel19 text, nameatlevel20 text, nameatlevel21 text, nameatlevel22 text, nameatlevel23 text, nameatlevel24 text,
	nameatlevel25 text, nameatlevel26 text);
CREATE TABLE portal.ptdatasources (objectid integer PRIMARY KEY, name text, description text);
-- url: DocumentProperty.URL and GetDocumentURL; ptc_unique, ptc_doc_id: the document location's PTC_UNIQUE, PTC_DOC_ID
-- (a crawled web link: ptc_unique its url, ptc_doc_id its url followed by |text/html, property 106 its url)
CREATE TABLE portal.ptcards (objectid integer PRIMARY KEY, name text, description text, ownerid integer,
	created timestamp, lastmodified timestamp, lastmodifiedby integer, islocalized integer, language text,
	contentlanguage text, uuid text, documenttypeid integer, datasourceid integer, url text,
	ptc_unique text, ptc_doc_id text, crawlertag text);
CREATE TABLE portal.ptfoldercards (folderid integer, cardid integer, cardstate integer); -- cardstate 2: approved
CREATE TABLE portal.ptcardstatistics (cardid integer PRIMARY KEY, lasthit timestamp, hitcount integer, popularity integer);
CREATE TABLE portal.ptproperties (objectid integer PRIMARY KEY, name text, valuetype integer, cardproperty integer,
	href integer, mandatory integer, picktype integer);
CREATE TABLE portal.ptpicklistdata (objectid integer, propertyid integer, pickdata text);
CREATE TABLE portal.ptcardproperties (cardid integer, propertyid integer, value text, overridevalue text);
CREATE TABLE portal.ptobjectsecurity (classid integer, objectid integer, memberclassid integer, memberid integer,
	accesslevel integer);

-- collaboration: project folders and projects (csprojects.type 2 archived, 4 my project); the archive is the project
-- folder 5 (type 5), archived projects have projectfolderid 5, top-level projects 0
CREATE TABLE collab.csprojectfolder (objectid integer PRIMARY KEY, parentid integer, type integer, name text);
CREATE TABLE collab.csprojects (objectid integer PRIMARY KEY, projectid integer, projectfolderid integer, type integer,
	name text, description text, ownerid integer, created timestamp, modified timestamp, startdate timestamp,
	status integer, language text);
-- roles: objectid = projectid + 1 + type (RoleTypes); members: ptgroupid > 0 group id, < 0 minus a user id
CREATE TABLE collab.csroles (objectid integer PRIMARY KEY, projectid integer, type integer);
CREATE TABLE collab.csrolemembership (objectid integer, projectid integer, ptgroupid integer, communityid integer);

-- documents: folders (parentid 0 = top), files, versions (version = number * 1000), uuids, attachments
CREATE TABLE collab.csfolders (objectid integer PRIMARY KEY, projectid integer, parentid integer, name text,
	description text, ownerid integer, created timestamp, modified timestamp);
CREATE TABLE collab.csfiles (objectid integer PRIMARY KEY, parentid integer, projectid integer, tid integer, name text,
	author text, description text, ownerid integer, created timestamp, modified timestamp, currentversion integer,
	highestversion integer, numbytes integer, lastcheckinid integer, lastcheckinname text, checkedoutbyid integer,
	currenttimestamp timestamp, lastpublisheddate timestamp, language text, approved integer, imagefileid integer,
	location text, portalcardid integer); -- location: path under the document repository; imagefileid -1: own file
CREATE TABLE collab.csfilehistory (objectid integer, version integer, timestamp timestamp, userid integer,
	username text, usercomment text, numbytes integer, location text);
CREATE TABLE collab.csobjectmap (objectid integer, uuid text);
CREATE TABLE collab.csobjectreference (objectid integer, associatedobjectid integer, associatedtypeid integer,
	associatedobjectname text); -- associatedtypeid 30: attached file (a csfiles row)

-- task lists (csschedules), tasks and events (cscalendaritems), task history (actiontype 4: note)
CREATE TABLE collab.csschedules (objectid integer PRIMARY KEY, projectid integer, name text, description text,
	ownerid integer, created timestamp, modified timestamp, startdate timestamp, enddate timestamp, status integer);
CREATE TABLE collab.cscalendaritems (objectid integer PRIMARY KEY, projectid integer, tid integer, type integer,
	name text, description text, ownerid integer, created timestamp, modified timestamp, startdate timestamp,
	enddate timestamp, status integer, risk integer, location text, recurrenceperiod integer,
	recurrenceenddate timestamp, recurrencefrequency integer, recurrencemonthlytype integer,
	recurrencemonthlytypeday integer); -- type 1: milestone
CREATE TABLE collab.cstasklisthistory (tasklistid integer, taskid integer, actiontype integer, newvalue text);
CREATE TABLE collab.cstaskassignment (taskid integer, userid integer);

-- discussions, messages (parentid 0 = top message), moderators, announcements
CREATE TABLE collab.csforum (objectid integer PRIMARY KEY, projectid integer, name text, description text,
	ownerid integer, created timestamp, modified timestamp, status integer, resolution text);
CREATE TABLE collab.csforummessage (objectid integer PRIMARY KEY, forumid integer, projectid integer, parentid integer,
	tid integer, name text, description text, ownerid integer, created timestamp, modified timestamp,
	body1 text, body2 text, body3 text, approved integer);
CREATE TABLE collab.csdiscussionmoderators (discussionid integer, userid integer);
CREATE TABLE collab.csannouncements (objectid integer PRIMARY KEY, projectid integer, tid integer, description text,
	status integer, ownerid integer, created timestamp, modified timestamp);

-- role access per object (accesslevel 0 none, 1 read, 3 write, 7 edit, 15 admin; isdefault 1: inherits its container's security)
CREATE TABLE collab.csprojectsecurity (objectid integer, projectid integer, roleid integer, accesslevel integer,
	isdefault integer);
CREATE TABLE collab.csfoldersecurity (LIKE collab.csprojectsecurity);
CREATE TABLE collab.csfilesecurity (LIKE collab.csprojectsecurity);
CREATE TABLE collab.csforumsecurity (LIKE collab.csprojectsecurity);
CREATE TABLE collab.csschedsecurity (LIKE collab.csprojectsecurity);
CREATE TABLE collab.cscalitemsecurity (LIKE collab.csprojectsecurity);

-- publisher: the published file of a card, as a file url
CREATE TABLE publisher.pcsdirectory (cardid integer PRIMARY KEY, publishedtransferurl text);
