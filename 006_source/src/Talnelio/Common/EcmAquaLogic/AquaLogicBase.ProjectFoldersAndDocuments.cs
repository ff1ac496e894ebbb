/*
 * Reads project content from the ALUI collaboration server into the exporter's folder and item
 * tree. Announcements come from SQL on the collaboration schema, and the project's top-level
 * document folder and its subfolders come from the document manager. Documents combine manager
 * calls with SQL for their versions, attachments and properties. Each Get method parses a numeric
 * ID from the Href of a parent Folder and appends its results to an output collection the caller
 * supplies, and a folder's Href set here is the document folder ID that the next level's methods
 * parse. Loops check the shared _psi signals: a stop returns early, and a pause blocks in WaitOne
 * until it is resumed. Most failures are logged and added to _executionReport per record and per
 * call rather than thrown, while the attachment and discussion helpers swallow theirs silently.
 */
using System;
using System.Text;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using Talnelio.Common.ExecutionReport;
using Talnelio.Common.EcmExporter;
using Plumtree.Remote.PRC;
using Plumtree.Remote.PRC.Collaboration.Discussion;
using Plumtree.Remote.PRC.Collaboration.Project;
using Plumtree.Remote.PRC.Collaboration.Document;

namespace Talnelio.Common.EcmAquaLogic {
	/// <summary>
	/// Abstract class for Export connectors for ALUI.
	/// </summary>
	public abstract partial class AquaLogicBase : Talnelio.Common.EcmExporter.PauseAndResume, IEcmXmlStoreExporter {
		#region Implementation of folders, announcements and documents

        /// <summary>
        /// Appends one DataItem per announcement row of the project whose ID starts parent.Href. It
        /// stops once outItems holds numberOfItems entries, unless numberOfItems is -1. A failing
        /// row is logged and skipped. A failing query is logged once and ends the method without
        /// throwing.
        /// </summary>
        private void GetAnnouncements(Folder parent, ICollection<Item> outItems,
                                      int numberOfItems) {
            try {
                // Only the part of the Href before the first '#' is the project ID, so an Href of
                // "42#x" yields "42". int.Parse throws on a non-numeric value, and the outer catch
                // reports that.
                string linkID = parent.Href.Split(new char[] {'#'})[0];
                // ABS matches rows whether projectid holds the ID or its negative. The tid filter
                // value is used as given.
                String strSQL = "SELECT * " +
                                "FROM " + _dbCollabSchema + "csannouncements " +
                                "WHERE ABS(projectid)= " + int.Parse(linkID).ToString() + " AND tid = 2";
                // The using block disposes the record set on every exit path, including the early
                // returns for a stop request or a full outItems.
                using (IALRecordSet rsA = GetRecordSet(strSQL)) {
                    rsA.OpenRecordSet();
                    while (rsA.MoveNext()) {
                        // Stop/Pause processing if requested by the user.
                        if (_psi.StopSignaled) return;
                        if (_psi.PausedSignaled) WaitOne(); // Wait until Resume.

                        // The cap counts items already in outItems. With numberOfItems 10 and 8
                        // items present, at most 2 announcements are added.
                        if (numberOfItems != -1 && outItems.Count >= numberOfItems)
                            return;

                        // item stays null unless every property below was set, so a row that
                        // throws midway is never added half-built.
                        Item item = null;
                        try
                        {
                            int announcementId = rsA.GetInt("ObjectID");
                            // ObjectID is used as the name suffix, the Href and the last ID
                            // argument. The title property below rebuilds the same text with
                            // invariant culture.
                            var newItem = new DataItem(parent, "Announcement " + announcementId.ToString(), announcementId.ToString(), AquaLogicPropertySets.AnnouncementPropertySet, announcementId.ToString(), "");
                            AddPropertyValue(newItem, AquaLogicProperties.IdProperty, announcementId);
                            AddPropertyValue(newItem, AquaLogicProperties.TypeProperty, "Announcement");
                            AddPropertyValue(newItem, AquaLogicProperties.TitleProperty,
                                         "Announcement " +
                                         rsA.GetInt("ObjectID").ToString(CultureInfo.InvariantCulture));
                            AddPropertyValue(newItem, AquaLogicProperties.BodyProperty, rsA.GetString("Description"));
                            // Status codes are translated through _statusDesc. Any exception from
                            // that lookup drops only this announcement through the catch below.
                            AddPropertyValue(newItem, AquaLogicProperties.StatusTypeProperty,
                                             _statusDesc[rsA.GetInt("Status")]);
                            SetUserProperty(newItem, AquaLogicProperties.PostedByProperty, rsA.GetInt("OwnerID"));
                            bool dtOK;
                            // Dates are added only when GetDate reports success through dtOK, and
                            // they are converted to UTC first. An unreadable date leaves the
                            // property absent rather than set to a default.
                            DateTime d = rsA.GetDate("created", out dtOK);
                            if (dtOK)
                            {
                                AddPropertyValue(newItem, AquaLogicProperties.CreatedDateProperty,
                                                 d.ToUniversalTime());
                            }
                            d = rsA.GetDate("modified", out dtOK);
                            if (dtOK)
                            {
                                AddPropertyValue(newItem, AquaLogicProperties.LastModifiedDateProperty,
                                                 d.ToUniversalTime());
                            }
                            AddPropertyValue(newItem, AquaLogicProperties.ParentFolderName, parent.Name);
                            item = newItem;
                        }
                        catch(Exception e) {
                            // The project's name and handle come from parent's own parent, cast to
                            // Item. Without one, a generic message is used, and the query-level
                            // catch below splits the same way.
                            if (parent.Parent != null)
                            {
                                Log.WriteLine(LogLevel.ERROR, this, "Failed reading an Announcement of project '{0}' (Handle: '{1}').", 
                                    ((Item) parent.Parent).Name, ((Item) parent.Parent).Href, e);
                                _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                                          "Failed reading an Announcement of project '{0}' (Handle: '{1}'). See logs for details.",
                                                          ((Item) parent.Parent).Name, ((Item) parent.Parent).Href);
                            }
                            else
                            {
                                Log.WriteLine(LogLevel.ERROR, this, "Failed reading an Announcement.", e);
                                _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                                          "Failed reading an Announcement. See logs for details.");
                            }
                        }
                        if (item == null)
                            continue; // we already had an exception/error when reading this item

                        outItems.Add(item);
                    }
                }
            }
            catch(Exception e) {
                // Reached when the Href parse, the query or anything outside the per-row try
                // fails. Announcements added before the failure stay in outItems.
                if (parent.Parent != null)
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed reading Announcements of project '{0}' (Handle: '{1}').",
                                  ((Item) parent.Parent).Name, ((Item) parent.Parent).Href, e);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                              "Failed reading Announcements of project '{0}' (Handle: '{1}'). See logs for details.",
                                              ((Item) parent.Parent).Name, ((Item) parent.Parent).Href);
                }
                else
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed reading Announcements.", e);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                              "Failed reading Announcements. See logs for details.");
                }
            }
        }


          // Creates sub folder "Documents" of a project.
        private void GetProjectTopLevelFolder(Folder parent, ICollection<Folder> outFolders) {
            try {
                // Adds the top-level document folder of the project whose plain numeric ID is
                // parent.Href. That folder's ID becomes the new Folder's Href, so later calls can
                // query it as a document folder.
                IProject iProject = GetProjectManager().GetProject(int.Parse(parent.Href, CultureInfo.InvariantCulture));

                IDocumentFolder iDocumentFolder = GetCollaborationDocumentManager().GetTopLevelFolder(iProject);

                string href     = iDocumentFolder.ID.ToString();
                // An existing subfolder with the same Href is reused without touching its
                // properties, so repeated calls do not create a second "Documents" folder. Either
                // way it is added to outFolders.
                Folder outFolder = parent.GetSubfolderByHref(href);
                if (outFolder == null) {
                    outFolder = new Folder(parent, "Documents", href,
                                           AquaLogicPropertySets.ProjectDocumentFolderPropertySet);
                    AddPropertyValue(outFolder, AquaLogicProperties.IdProperty, href);
                    AddPropertyValue(outFolder, AquaLogicProperties.TypeProperty, "ProjectFolder");
                    AddPropertyValue(outFolder, AquaLogicProperties.TitleProperty, "Documents");
                    // The created and modified dates are set only when the folder reports having
                    // them.
                    if (iDocumentFolder.HasCreatedDate())
                        AddPropertyValue(outFolder, AquaLogicProperties.CreatedDateProperty,
                                         iDocumentFolder.CreatedDate);
                    AddPropertyValue(outFolder, AquaLogicProperties.DescriptionProperty,
                                        iDocumentFolder.Description);
                    if (iDocumentFolder.HasLastModifiedDate())
                        AddPropertyValue(outFolder, AquaLogicProperties.LastModifiedDateProperty,
                                         iDocumentFolder.LastModifiedDate);
                    SetUserProperty(outFolder, AquaLogicProperties.OwnerIdProperty, iDocumentFolder.OwnerUserID);
                    // The folder owner is recorded both as owner and as creator.
                    SetUserProperty(outFolder, AquaLogicProperties.CreatedByProperty, iDocumentFolder.OwnerUserID);
                    try
                    {
                        // The project's target URL is reused with every "project" substring
                        // replaced by "document". If reading or converting the parent's property
                        // throws, the empty catch leaves the folder without a target URL instead
                        // of failing the folder.
                        String targetUrl = parent.GetPropertyValue(AquaLogicProperties.TargetUrlProperty).ToString();
                        if (!String.IsNullOrEmpty(targetUrl))
                            AddPropertyValue(outFolder, AquaLogicProperties.TargetUrlProperty,
                                             targetUrl.Replace("project", "document"));
                    }
                    catch
                    {
                    }
                    AddPropertyValue(outFolder, AquaLogicProperties.IsArchivedProperty, false);
                }
                outFolders.Add(outFolder);
            }
            catch (Exception e) { // log it
            	// Any failure, including a non-numeric Href, is logged with the project's name and
            	// handle, and nothing is added to outFolders.
            	Log.WriteLine(LogLevel.ERROR, this, "Failed reading Top Level Folder of project '{0}' (Handle: '{1}').", 
            	    parent.Name, parent.Href, e);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Top Level Folder of project '{0}' (Handle: '{1}'). See logs for details.",
				                          parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// Lists the direct subfolders of the document folder whose ID is parent.Href and adds one
        /// Folder per subfolder to outFolders. A subfolder that fails is logged and skipped. A
        /// failure of the query itself is logged once.
        /// </summary>
        private void GetProjectFolders(Folder parent, ICollection<Folder> outFolders) {
            try {
                // A default filter is created and passed unchanged, so the query returns whatever
                // that default selects.
                IDocumentFolderFilter iProjectFolderFilter = GetCollaborationDocumentManager().CreateDocumentFolderFilter();
                IDocumentFolder iProjectFolder = GetCollaborationDocumentManager().GetDocumentFolder(int.Parse(parent.Href, CultureInfo.InvariantCulture)); //parentId
                IDocumentFolder[] iProjectFolders = GetCollaborationDocumentManager().QueryFolders(iProjectFolder,iProjectFolderFilter);

                // On a stop request the method returns with the folders gathered so far. A pause
                // blocks before the next folder is read.
                for (int i = 0, iLen = iProjectFolders.Length; i < iLen; i++) {
                    // Stop/Pause processing if requested by the user.
                    if (_psi.StopSignaled) return;
                    if (_psi.PausedSignaled) WaitOne(); // Wait until Resume.

                    try {
                        IDocumentFolder iDocumentFolder  = iProjectFolders[i];
                        string href                           = iDocumentFolder.ID.ToString(CultureInfo.InvariantCulture);
                        // The lookup by Href reuses a folder already in the tree, so re-reading a
                        // parent keeps its children unique. Only new folders get properties.
                        Folder outFolder             = parent.GetSubfolderByHref(href);
                        if (outFolder == null) {
                            // The display name goes through GetValidName with the parent and true,
                            // while the Title property keeps the server's raw name.
                            outFolder = new Folder(parent, GetValidName(iDocumentFolder.Name,parent,true), href,
                                                   AquaLogicPropertySets.ProjectDocumentFolderPropertySet);
                            AddPropertyValue(outFolder, AquaLogicProperties.IdProperty, href);
                            AddPropertyValue(outFolder, AquaLogicProperties.TypeProperty, "ProjectFolder");
                            AddPropertyValue(outFolder, AquaLogicProperties.TitleProperty, iDocumentFolder.Name);
                            if (iDocumentFolder.HasCreatedDate())
                                AddPropertyValue(outFolder, AquaLogicProperties.CreatedDateProperty,
                                                 iDocumentFolder.CreatedDate);
                            AddPropertyValue(outFolder, AquaLogicProperties.DescriptionProperty,
                                             iDocumentFolder.Description);
                            if (iDocumentFolder.HasLastModifiedDate())
                                AddPropertyValue(outFolder, AquaLogicProperties.LastModifiedDateProperty,
                                                 iDocumentFolder.LastModifiedDate);
                            SetUserProperty(outFolder, AquaLogicProperties.OwnerIdProperty,
                                            iDocumentFolder.OwnerUserID);
                            SetUserProperty(outFolder, AquaLogicProperties.CreatedByProperty,
                                            iDocumentFolder.OwnerUserID);
                            // Unlike the top-level folder, this folder's target URL comes straight
                            // from its DetailsURL.
                            AddPropertyValue(outFolder, AquaLogicProperties.TargetUrlProperty,
                                             iDocumentFolder.DetailsURL);
                            AddPropertyValue(outFolder, AquaLogicProperties.IsArchivedProperty, false);
                        }
                        outFolders.Add(outFolder);
                    }
                    catch(Exception e) { // log it & continue
                    	// The message names the parent folder and its handle, not the failing
                    	// subfolder. The loop then continues with the next subfolder.
                    	Log.WriteLine(LogLevel.ERROR, this, "Failed reading Project's Sub Folder of folder '{0}' (Handle: '{1}').", 
                    	    parent.Name, parent.Href, e);
						_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Project's Sub Folder of folder '{0}' (Handle: '{1}'). See logs for details.",
				                                  parent.Name, parent.Href);
                    }
                }
            }
            catch(Exception e) { // log it
            	Log.WriteLine(LogLevel.ERROR, this, "Failed reading Project's Sub Folders of folder '{0}' (Handle: '{1}').", 
            	    parent.Name, parent.Href, e);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Project's Sub Folders of folder '{0}' (Handle: '{1}'). See logs for details.",
				                          parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// Adds the documents of the document folder whose ID is parent.Href. Each becomes either a
        /// link item or a Document holding its current version, optionally followed by other
        /// versions. numberOfItems caps the count unless it is -1.
        /// </summary>
        private void GetProjectFolderDocuments(Folder parent, ICollection<Item> outItems,
                                               int numberOfItems) {
            try {
                IDocumentFilter iProjectFolderDocumentFilter = GetCollaborationDocumentManager().CreateDocumentFilter();
                IDocumentFolder iProjectFolder = GetCollaborationDocumentManager().GetDocumentFolder(int.Parse(parent.Href, CultureInfo.InvariantCulture)); // parentId
                // The manager objects supply name, dates, owner, author and URLs. The SQL below
                // adds version, size, check-in, check-out, approval and language fields.
                IDocument[] iProjectFolderDocuments = GetCollaborationDocumentManager().QueryDocuments(iProjectFolder,iProjectFolderDocumentFilter);
                for (int i = 0; i < iProjectFolderDocuments.Length; i++) {
                    // Stop/Pause processing if requested by the user.
                    if (_psi.StopSignaled) return;
                    if (_psi.PausedSignaled) WaitOne(); // Wait until Resume.
                    // The cap is checked only before each document. Version entries added for one
                    // document are not counted against it until the next document starts.
                    if (numberOfItems != -1 && outItems.Count >= numberOfItems)
                        return;
                    IDocument iProjectFolderDocument = iProjectFolderDocuments[i];
                    try {
                        // Get the Document related properties
                        string fileProperties =
                                                "SELECT author,lastcheckinname,currenttimestamp,currentversion, highestversion, numbytes, lastcheckinid, checkedoutbyid, lastpublisheddate, language, approved, imagefileid " +
                                                "FROM " + _dbCollabSchema + "csfiles " +
                                                "WHERE objectid = " + iProjectFolderDocument.ID.ToString() +
                                                " AND parentid = " + parent.Href;
                        // parent.Href was already parsed as a number above and is inserted into
                        // the query directly. The query matches both the document ID and that
                        // parent.
                        using (IALRecordSet documentProperties = GetRecordSet(fileProperties)) {
                            documentProperties.OpenRecordSet(1);
                            // These defaults survive when the row cannot be read: versionNbr 1
                            // gives version 0 after division by 1000, fileSize is -1, there is no
                            // check-in or check-out user, no published date, no approval and no
                            // language.
                            int   versionNbr = 1;
                            int   highestVersion = 0;
                            int   latestVerCheckinId = 0;
                            int   currVerCheckoutId = 0;
                            DateTime publishedDate = default(DateTime);
                            bool  incCheckPublishDate = false;
                            long  fileSize = -1;
                            bool  isApprovedDoc = false;
                            string language = "";

                            // Columns are read one by one, so a failure keeps the values already
                            // read and the defaults for the rest. The empty catch lets the
                            // document still be exported. Only the first row is read.
                            try {
                                documentProperties.MoveNext();
                                versionNbr = documentProperties.GetInt("currentversion");
                                highestVersion = documentProperties.GetInt("highestversion");
                                fileSize = documentProperties.GetInt("numbytes");
                                latestVerCheckinId = documentProperties.GetInt("lastcheckinid");
                                currVerCheckoutId = documentProperties.GetInt("checkedoutbyid");
                                // incCheckPublishDate becomes true only when the published date is
                                // read successfully, and it gates the PublishedDate property
                                // below.
                                publishedDate = documentProperties.GetDate("lastpublisheddate", out incCheckPublishDate);
                                if (documentProperties.GetInt("APPROVED") == 1)
                                    isApprovedDoc = true;
                                language = documentProperties.GetString("LANGUAGE");
                            }
                            catch {
                            }
                            // Documents pass false to GetValidName, folders pass true. The
                            // resulting name is also the title of every version of this document.
                            var validName = GetValidName(iProjectFolderDocument.Name, parent, false);
                            Item outItem;
                            // With ExportShortcutsAsLink set, a row whose IMAGEFILEID is not -1
                            // becomes a link DataItem instead of a Document. This read sits
                            // outside the inner try, so if it throws, the per-document catch
                            // reports the whole document.
                            if (_customOptions.ExportShortcutsAsLink && documentProperties.GetInt("IMAGEFILEID") != -1) {
                                outItem = new DataItem(parent, validName,
                                             iProjectFolderDocument.ID.ToString(CultureInfo.InvariantCulture),AquaLogicPropertySets.LinkPropertySet,
                                             "", "");
                                // The target URL joins ContentURL and the valid name with a comma
                                // and a space.
                                AddPropertyValue(outItem, AquaLogicProperties.TargetUrlProperty, String.Format("{0}, {1}", iProjectFolderDocument.ContentURL, validName));
                            }
                            else {
                                // currentversion is scaled by 1000 relative to highestversion.
                                // With MaxNosOfVersions 2 and highestVersion 5, the kept range
                                // starts at 5-2+1 = 4, so a current version of 3000 (version 3)
                                // falls outside it. Then only the in-range versions are exported,
                                // with no main Document, and the loop moves on. A limit of 0
                                // disables this check.
                                if ((_customOptions.MaxNosOfVersions != 0) && ((int)(versionNbr/1000) < (highestVersion - _customOptions.MaxNosOfVersions + 1))) {
                                    _executionReport.AddEntry(ExecutionReportEntryType.Warning,
                                                              "Preferred version (Version: {0}) of document '{1}' not exported as it does not fall in the selected range.",
                                                              versionNbr/1000, validName);
                                    GetProjectFolderDocumentVersions(parent, outItems, validName, null, iProjectFolderDocument, highestVersion);
                                    continue;
                                }
                                // The version string is versionNbr/1000, so 3000 becomes "3".
                                // GetProjectFolderDocumentVersions compares history rows against
                                // this string to avoid a duplicate.
                                var outDoc = new Document(parent, validName, iProjectFolderDocument.ID.ToString(CultureInfo.InvariantCulture), AquaLogicPropertySets.ProjectDocumentPropertySet,"",(versionNbr/1000).ToString(), "", false, false, DocumentType.EDocument);
                                outDoc.Size = fileSize;
                                bool tmsOK;
                                // The timestamp is added only when it is valid.
                                // LastModifiedDateProperty is added again further down from the
                                // document's own LastModifiedDate when it has one.
                                DateTime tms = documentProperties.GetDate("CURRENTTIMESTAMP", out tmsOK);

                                // The last check-in user and the creator are stored as plain
                                // strings prefixed with "u", whereas the check-in and check-out
                                // users below go through SetUserProperty.
                                AddPropertyValue(outDoc, AquaLogicProperties.LastModifiedByProperty, "u" + documentProperties.GetInt("LASTCHECKINID"));
                                AddPropertyValue(outDoc, AquaLogicProperties.CreatedByProperty, "u" + iProjectFolderDocument.OwnerUserID);
                                if (tmsOK)
                                    AddPropertyValue(outDoc, AquaLogicProperties.LastModifiedDateProperty, tms.ToUniversalTime());
                                AddPropertyValue(outDoc, AquaLogicProperties.DocumentSizeProperty, fileSize);
                                // Zero is the default for "no user", so the check-in and check-out
                                // users are set only when the row supplied a nonzero ID.
                                if (latestVerCheckinId != 0) {
                                    SetUserProperty(outDoc, AquaLogicProperties.CheckedInByProperty, latestVerCheckinId);
                                }
                                if (currVerCheckoutId != 0) {
                                    SetUserProperty(outDoc, AquaLogicProperties.CheckedOutByProperty, currVerCheckoutId);
                                }
                                if (incCheckPublishDate)
                                {
                                    AddPropertyValue(outDoc, AquaLogicProperties.PublishedDateProperty, publishedDate.ToUniversalTime());
                                }
                                // The author is taken from the document only for rows whose
                                // IMAGEFILEID is -1.
                                if (documentProperties.GetInt("IMAGEFILEID") == -1)
                                {
                                    AddPropertyValue(outDoc, AquaLogicProperties.AuthorProperty, iProjectFolderDocument.Author);
                                }
                                // The main Document is marked current. Versions added later check
                                // for it so that none of them also claims the flag.
                                AddPropertyValue(outDoc, AquaLogicProperties.IsCurrentVersionProperty, true);
                                outItem = outDoc;
                            }
                            // The properties from here on apply to both link items and Documents.
                            AddPropertyValue(outItem, AquaLogicProperties.IdProperty, iProjectFolderDocument.ID);
                            AddPropertyValue(outItem, AquaLogicProperties.TypeProperty, "ProjectDocument");
                            AddPropertyValue(outItem, AquaLogicProperties.TitleProperty, iProjectFolderDocument.Name);
                            if (iProjectFolderDocument.HasCreatedDate())
                                AddPropertyValue(outItem, AquaLogicProperties.CreatedDateProperty,
                                                 iProjectFolderDocument.CreatedDate);
                            AddPropertyValue(outItem, AquaLogicProperties.DescriptionProperty,
                                             iProjectFolderDocument.Description);
                            if (iProjectFolderDocument.HasLastModifiedDate())
                                AddPropertyValue(outItem, AquaLogicProperties.LastModifiedDateProperty,
                                                 iProjectFolderDocument.LastModifiedDate);
                            SetUserProperty(outItem, AquaLogicProperties.OwnerIdProperty,
                                            iProjectFolderDocument.OwnerUserID);

                            // With Metadata handling, the attachment IDs become one
                            // comma-separated property. Otherwise Attachment objects are added to
                            // the item. Both helpers swallow their own errors, so a failed lookup
                            // gives an empty or partial result instead of failing the document.
                            if (_customOptions.Attachments == AttachmentsHandling.Metadata)
                            {
                                AddPropertyValue(outItem, AquaLogicProperties.AttachmentsProperty, GetAttachmentsValues(iProjectFolderDocument.ID));
                            }
                            else
                            {
                                outItem.Attachments.AddRange(GetAttachments(iProjectFolderDocument.ID));
                            }
                            AddPropertyValue(outItem, AquaLogicProperties.ApprovedProperty, isApprovedDoc);
                            if (!string.IsNullOrEmpty(language))
                            {
                                AddPropertyValue(outItem, AquaLogicProperties.LanguageProperty, language);
                            }
                            AddPropertyValue(outItem, AquaLogicProperties.IsArchivedProperty, false);
                            outItems.Add(outItem);
                            // Other versions are exported only for Documents, only when versions
                            // are exported, and only when MaxNosOfVersions is not 1. With a limit
                            // of 1, the current version alone is exported. The versions are
                            // appended right after the main item.
                            if (_customOptions.ExportVersions && _customOptions.MaxNosOfVersions!=1 && outItem is Document)
                                GetProjectFolderDocumentVersions(parent, outItems, validName, (Document)outItem, iProjectFolderDocument, highestVersion);
                        }
                    }
                    catch(Exception e) { // log it
                        // The message includes the document name when it is known. The document
                        // variable is assigned before the try, so it is in scope here.
                        string info;
                        if (iProjectFolderDocument != null && !string.IsNullOrEmpty(iProjectFolderDocument.Name))
                            info = string.Format("Failed reading an Item '{0}' of project sub folder '{1}' (Handle: '{2}').", iProjectFolderDocument.Name, parent.Name, parent.Href);
                        else
                            info = string.Format("Failed reading an Item of project sub folder '{0}' (Handle: '{1}').", parent.Name, parent.Href);
                    	Log.WriteLine(LogLevel.ERROR, this, info, e);
						_executionReport.AddEntry(ExecutionReportEntryType.ERROR, info + " See logs for details.");
                    }
                }
            } catch(Exception e) { // log it
            	// Reached when the manager calls or the Href parse fail. Documents added before
            	// the failure are kept.
            	Log.WriteLine(LogLevel.ERROR, this, "Failed reading Items of project sub folder '{0}' (Handle: '{1}').", 
            	    parent.Name, parent.Href, e);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Items of project sub folder '{0}' (Handle: '{1}'). See logs for details.",
				                          parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// Adds one Document per history row of aDocument, limited to the newest MaxNosOfVersions
        /// versions unless that is 0. mainVersion is the current Document already exported, or null
        /// when the current version fell outside the range. Each version's Href is the document ID,
        /// "#" and the version, for example "812#2".
        /// </summary>
        private void GetProjectFolderDocumentVersions(Folder parent, ICollection<Item> outItems, string sTitle,Document mainVersion,IDocument aDocument, int highestVersion)
        {
            try
            {
                string versionSQL = "SELECT a.version, a.timestamp,a.username, a.usercomment, a.userid, a.numbytes, b.author, b.highestversion "+
                                "FROM " + _dbCollabSchema + "csfilehistory a, " + _dbCollabSchema + "csfiles b " +
                                "WHERE a.objectid = b.objectid AND b.objectid = " + aDocument.ID.ToString();
                // Keeps history rows above highestversion*1000 minus MaxNosOfVersions*1000. With
                // highestversion 5 and a limit of 2 that means above 3000, so 4000 and 5000
                // (versions 4 and 5) remain.
                if (_customOptions.MaxNosOfVersions != 0)
                {
                    //filter the version
                    versionSQL += " AND a.version > b.highestversion * 1000 - " + (_customOptions.MaxNosOfVersions * 1000).ToString();
                }

                using (IALRecordSet rsVersions = GetRecordSet(versionSQL)) {
                    rsVersions.OpenRecordSet(-1);
                    // isPresent records whether a main Document exists. It decides both the skip
                    // below and whether any version may be flagged current.
                    bool isPresent = (mainVersion != null);
                    while (rsVersions.MoveNext()) {
                        // A stop request returns with the versions added so far. A pause blocks
                        // before the next row is read.
                        if (_psi.StopSignaled) return;
                        if (_psi.PausedSignaled) WaitOne(); // Wait until Resume.
                        try
                        {
                            bool dtOK;
                            int dbVersion = rsVersions.GetInt("VERSION");
                            string tmpVersion = (dbVersion/1000).ToString();
                            // skip the version that was already created
                            if (isPresent && mainVersion.Version.CompareTo(tmpVersion) == 0) {
                                mainVersion.VersionComments = rsVersions.GetString("USERCOMMENT");
                                continue;
                            }

                            // Every version shares the main Document's name and title, and carries
                            // the row's user comment as its version comment.
                            Document vDocument = new Document(parent, sTitle, aDocument.ID.ToString() + "#" + tmpVersion, AquaLogicPropertySets.ProjectDocumentPropertySet, "", tmpVersion, rsVersions.GetString("USERCOMMENT"), false, false, DocumentType.EDocument);
                            vDocument.Size = rsVersions.GetInt("NUMBYTES");

                            AddPropertyValue(vDocument, AquaLogicProperties.IdProperty, aDocument.ID);
                            AddPropertyValue(vDocument, AquaLogicProperties.TypeProperty,
                                             "ProjectDocument");
                            AddPropertyValue(vDocument, AquaLogicProperties.TitleProperty, aDocument.Name);
                            AddPropertyValue(vDocument, AquaLogicProperties.DocumentSizeProperty, vDocument.Size);
                            // The history timestamp serves as both the created and the
                            // last-modified date, each set only when it was read successfully.
                            DateTime tms = rsVersions.GetDate("TIMESTAMP", out dtOK);
                            if (dtOK)
                                AddPropertyValue(vDocument, AquaLogicProperties.CreatedDateProperty, tms.ToUniversalTime());
                            AddPropertyValue(vDocument, AquaLogicProperties.DescriptionProperty, aDocument.Description);
                            if (dtOK)
                                AddPropertyValue(vDocument, AquaLogicProperties.LastModifiedDateProperty, tms.ToUniversalTime());
                            SetUserProperty(vDocument, AquaLogicProperties.OwnerIdProperty, aDocument.OwnerUserID);

                            AddPropertyValue(vDocument, AquaLogicProperties.AuthorProperty, rsVersions.GetString("AUTHOR"));
                            AddPropertyValue(vDocument, AquaLogicProperties.LastModifiedByProperty, "u" + rsVersions.GetInt("USERID"));
                            AddPropertyValue(vDocument, AquaLogicProperties.CreatedByProperty, "u" + aDocument.OwnerUserID);
                            AddPropertyValue(vDocument, AquaLogicProperties.IsArchivedProperty, false);
                            // Without a main Document, the row at highestVersion is flagged
                            // current. With one, every remaining row is flagged not current,
                            // because the main Document already holds that flag.
                            if (!isPresent && (int)(dbVersion / 1000) == highestVersion)
                            {
                                AddPropertyValue(vDocument, AquaLogicProperties.IsCurrentVersionProperty, true);
                            }
                            else
                            {
                                AddPropertyValue(vDocument, AquaLogicProperties.IsCurrentVersionProperty, false);
                            }

                            outItems.Add(vDocument);
                        }
                        catch (Exception e) {
                            // A failing row is logged with the document and folder and then
                            // skipped. The outer catch covers the query and the read loop itself.
                            Log.WriteLine(LogLevel.ERROR, this, "Failed reading Version of document '{0}' (Handle: '{1}') from folder '{2}' (Handle: '{3}').",
                                sTitle, aDocument.ID, parent.Name, parent.Href, e);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Version of document '{0}' (Handle: '{1}') from folder '{2}' (Handle: '{3}'). See logs for details.",
                                sTitle, aDocument.ID, parent.Name, parent.Href);
                        }
                    }
                }
            } catch (Exception e) {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Versions of document '{0}' (Handle: '{1}') from folder '{2}' (Handle: '{3}').",
                    sTitle, aDocument.ID, parent.Name, parent.Href, e);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Versions of document '{0}' (Handle: '{1}') from folder '{2}' (Handle: '{3}'). See logs for details.",
                    sTitle, aDocument.ID, parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// Returns the associated object IDs of objectId joined by commas. Rows 17 and 23 give
        /// ",17,23", which trimming turns into "17,23", and no rows give an empty string. Errors
        /// are swallowed and the IDs gathered so far are returned. This loop honours only a pause,
        /// not a stop.
        /// </summary>
        private string GetAttachmentsValues(int objectId)
        {
            var values = new StringBuilder();
            try
            {
                string sql =
                    "SELECT objectid, associatedobjectid " +
                    "FROM " + _dbCollabSchema + "csobjectreference " +
                    "WHERE objectid=" + objectId.ToString();

                using (IALRecordSet rs = GetRecordSet(sql))
                {
                    rs.OpenRecordSet();
                    while (rs.MoveNext())
                    {
                        // Pause processing if requested by the user.
                        if (_psi.PausedSignaled) WaitOne(); // Wait until Resume.
                        values.Append("," + rs.GetInt("ASSOCIATEDOBJECTID").ToString());
                    }
                }
            }
            catch (Exception)
            {
                // no failure requested - simply ignore
            }
            return values.ToString().TrimStart(new char[]{','});
        }

        /// <summary>
        /// Returns one Attachment per reference row of objectId whose associatedtypeid is 30, named
        /// by associatedobjectname and identified by associatedobjectid. The type is checked in
        /// both the SQL and the loop. On any error it returns the attachments gathered so far,
        /// possibly none. Only a pause is honoured.
        /// </summary>
        private IEnumerable<Attachment> GetAttachments(int objectId)
        {
            var values = new List<Attachment>();
            try
            {
                string sql =
                    "SELECT * " +
                    "FROM " + _dbCollabSchema + "csobjectreference " +
                    "WHERE objectid=" + objectId.ToString() +
                    " AND associatedtypeid = 30";

                using (IALRecordSet rs = GetRecordSet(sql))
                {
                    rs.OpenRecordSet();
                    while (rs.MoveNext())
                    {
                        // Pause processing if requested by the user.
                        if (_psi.PausedSignaled) WaitOne(); // Wait until Resume.
                        if (rs.GetInt("associatedtypeid") == 30)
                        {
                            var att = new Attachment(rs.GetString("associatedobjectname"), string.Empty, rs.GetInt("ASSOCIATEDOBJECTID").ToString());
                            values.Add(att);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // no failure requested - simply ignore
            }
            return values;
        }

        /// <summary>
        /// Fills statusDiscussion with each forum row's status, and resolutionDiscussion with its
        /// non-empty resolution, keyed by objectid. Rows match projectId regardless of the sign of
        /// projectid. IDictionary.Add throws for a key already present, and that or any other error
        /// silently stops filling, leaving earlier entries in place.
        /// </summary>
        private void GetDiscussionStatusResolution(int projectId, IDictionary<int, int> statusDiscussion, IDictionary<int,string> resolutionDiscussion)
        {
            try
            {
                // Get the Status/Resolution column of the discussion
                string status =
                    "SELECT objectid, status, resolution " +
                    "FROM " + _dbCollabSchema + "csforum " +
                    "WHERE ABS(projectid)=" + projectId.ToString();
                using (IALRecordSet rsSR = GetRecordSet(status))
                {
                    rsSR.OpenRecordSet();
                    while (rsSR.MoveNext())
                    {
                        // Pause processing if requested by the user.
                        if (_psi.PausedSignaled) WaitOne(); // Wait until Resume.
                        int objectId = rsSR.GetInt("OBJECTID");
                        statusDiscussion.Add(objectId, rsSR.GetInt("STATUS"));
                        string resolution = rsSR.GetString("RESOLUTION");
                        if (!string.IsNullOrEmpty(resolution))
                            resolutionDiscussion.Add(objectId, resolution);
                    }
                }
            }
            catch (Exception)
            {
                // no failure requested - simply ignore
            }
        }

        #endregion
		
        /// <summary>
        /// This is a virtual hook; the base version writes one debug line naming the server.
        /// </summary>
        protected virtual void LogDataSources() {
            Log.WriteLine(LogLevel.Debug, this, "List of all the Data Sources available in the " + Name + " Server.");
        }

        /// <summary>
        /// item.Href must be the numeric document ID. The ACL queried from the document manager is
        /// passed to GetACL together with the item to fill outACL. Any failure is logged, and
        /// outACL keeps whatever was added before it.
        /// </summary>
        private void GetACLKnowledgeDirectoryDocument(Item item, AccessControlList outACL) {
            try {
                IACL processACL = GetDocumentManager().QueryACL(int.Parse(item.Href, CultureInfo.InvariantCulture));
                GetACL(item, outACL, processACL);
            }
            catch(Exception e) {
            	Log.WriteLine(LogLevel.ERROR, this, "Failed reading ACL of knowledge directory document '{0}' (Handle: '{1}').", item.Name, item.Href, e);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading ACL of knowledge directory document '{0}' (Handle: '{1}'). See logs for details.", item.Name, item.Href);
            }
        }

        /// <summary>
        /// Removes every "MP" from item.Href and parses the rest, so "MP105" gives 105. The ID is
        /// tried as a user first, then as a group. The match gets one entry with the admin
        /// permission mask, and if neither is found, outACL is left unchanged.
        /// </summary>
        private void GetACLMyProjectsUser(Item item, AccessControlList outACL) {
            try {
                User userDetails = GetUserDetails(int.Parse(item.Href.Replace("MP", "")));
                if (userDetails == null) {
                    Group groupDetails = GetGroupDetails(int.Parse(item.Href.Replace("MP", "")));
                    if (groupDetails == null)
                        return;
                    outACL.AddEntry(new AccessControlEntry(AquaLogicPermissions.PermissionAdmin.Mask, groupDetails));
                }
                else {
                    outACL.AddEntry(new AccessControlEntry(AquaLogicPermissions.PermissionAdmin.Mask, userDetails));
                }
            }
            catch(Exception e) {
            	Log.WriteLine(LogLevel.ERROR, this, "Failed reading ACL of My Project's user folder '{0}' (Handle: '{1}').", item.Name, item.Href, e);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading ACL of My Project's user folder '{0}' (Handle: '{1}'). See logs for details.", 
				                          item.Name, item.Href);
            }
        }
    }
}
