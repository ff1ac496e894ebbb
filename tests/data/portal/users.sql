-- Users (login name, password) of the stand-in portal, a group of them, and the portal's base url.
INSERT INTO portal.ptusers VALUES (1, 'Administrator', 'administrator', 'admin', NULL), (200, 'Jane Doe', 'jane', 'secret', NULL);
INSERT INTO portal.ptusergroups VALUES (51, 'Everyone', NULL);
INSERT INTO portal.ptgroupmembership VALUES (51, 1, 1), (51, 200, 1);
INSERT INTO portal.ptserverconfig VALUES (2, 'http://127.0.0.1:8080/portal');
