/*
 * Reads content from the portal and turns it into exporter items and folders that are appended to
 * collections owned by the caller. GetKnowledgeDirectoryDocuments queries one knowledge-directory
 * folder and builds a Document or DataItem for each row. It fills each item from the query row,
 * from two portal-database queries and from GetDocumentCustomProperties. GetProjectObjects and
 * GetMyProjectObjects pick the root folders to add for a project from the export options, and
 * GetTaskLists turns a project's task lists into folders. Every method checks the stop flag in
 * _psi between units of work, and failures are caught per unit and sent to both Log and
 * _executionReport, so one bad entry does not end the whole walk.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Collections;
using com.dalrilia.openfoundation.util;
using Plumtree.Remote.PRC;
using Plumtree.Remote.PRC.Collaboration.Project;
using Plumtree.Remote.PRC.Collaboration.Tasklist;
using Plumtree.Remote.PRC.Collaboration.Discussion;
using Plumtree.Remote.PRC.Collaboration.Calendar;
using Plumtree.Remote.PRC.Collaboration.Security;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;

namespace Talnelio.Common.EcmAquaLogic
{
    public abstract partial class AquaLogicBase : PauseAndResume, IEcmXmlStoreExporter
    {
        /// <summary>
        /// Appends one item per document row of the folder to outItems, stopping early on a stop
        /// signal or once outItems reaches numberOfItems. A numberOfItems of -1 means there is no
        /// limit.
        /// </summary>
        private void GetKnowledgeDirectoryDocuments(Folder parent, ICollection<Item> outItems, int numberOfItems)
        {
            try
            {
                // The query is built from the folder id, which is the integer that follows the
                // first two characters of parent.Href. If that remainder is not numeric,
                // Int32.Parse throws, and the outer catch logs a failure for the whole folder.
                IDocumentQuery aQuery = GetDocumentManager().CreateQuery(Int32.Parse(parent.Href.Substring(2), CultureInfo.InvariantCulture));
                aQuery.SetFilters(new QueryFilter[] { });
                IObjectQuery objectQuery = aQuery.Execute();
                for (int rowIndex = 0, rowCount = objectQuery.GetRowCount(); rowIndex < rowCount; ++rowIndex)
                {
                    // Stopping
                    if (this._psi.StopSignaled) return;
                    // The count includes items that were in outItems before this call. For
                    // example, with numberOfItems 10 and 10 items already present, the method
                    // returns before reading any row.
                    if (numberOfItems != -1 && outItems.Count >= numberOfItems) return;

                    // Declared outside the inner try so the catch can name the failing row. It
                    // stays empty when the failure happens before the row's name is read.
                    string itemName = "";
                    try
                    {
                        IObjectQueryRow aQueryRow = objectQuery.GetRow(rowIndex);                        
                        Item item;
                        
                        string name = aQueryRow.GetName();
                        // objectName keeps the name exactly as read, because the link-as-file
                        // branch may add an extension to name. The target URL text and the
                        // DataItem title still need the bare name.
                        string objectName = name;
                        itemName = name;

                        string linkUrl = aQueryRow.GetStringValue(DocumentProperty.URL);

                        // Rows where both the document type id and the data source id match these
                        // two values take the link path, as the type values written below show.
                        // Every other row is exported as an ordinary document.
                        if ((int)aQueryRow.GetIntegerValue(DocumentProperty.DocumentTypeID) == 106 &&
                            (int)aQueryRow.GetIntegerValue(DocumentProperty.DatasourceID) == 104)
                        {
                            if (!_customOptions.ExportLinksAsFiles)
                            {
                                item = new DataItem(parent, aQueryRow.GetID().ToString(),
                                    aQueryRow.GetID().ToString(CultureInfo.InvariantCulture), AquaLogicPropertySets.LinkPropertySet, "", "");
                                AddPropertyValue(item, AquaLogicProperties.TitleProperty, objectName);
                                AddPropertyValue(item, AquaLogicProperties.TypeProperty, "KnowledgeDirectoryLink");
                            }
                            else
                            {
                                // The property set is reached through the AquaLogicPropertySets
                                // class, so every document built with it sees this change. The
                                // Contains check keeps TargetUrl from being added a second time.
                                if(!AquaLogicPropertySets.KnowledgeDocumentPropertySet.Contains(AquaLogicProperties.TargetUrlProperty))
                                    AquaLogicPropertySets.KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.TargetUrlProperty);

                                // The extension test ignores case. If the configured type's text
                                // is X, "Home" becomes "Home.X", while "Home.x" is left as it is.
                                if (!name.EndsWith("." + _customOptions.LinksAsFilesType.ToString(), true, CultureInfo.InvariantCulture))
                                    name = name + "." + _customOptions.LinksAsFilesType.ToString();
                                itemName = name;

                                // The file name goes through parent.GetUnusedName, but the title
                                // keeps the name with the extension added.
                                item = new Document(parent, parent.GetUnusedName(itemName),
                                    aQueryRow.GetID().ToString(CultureInfo.InvariantCulture), AquaLogicPropertySets.KnowledgeDocumentPropertySet, "", "", "", false, false, DocumentType.Normal);
                                AddPropertyValue(item, AquaLogicProperties.TitleProperty, name);
                                AddPropertyValue(item, AquaLogicProperties.TypeProperty, "KnowledgeDirectoryLinkAsFile");
                            }
                            AddPropertyValue(item, AquaLogicProperties.TargetUrlProperty, String.Format("{0}, {1}", aQueryRow.GetStringValue(DocumentProperty.URL), objectName));
                        }
                        else
                        {
                            string extension = itemName.Contains(".") ? itemName.Substring(itemName.LastIndexOf(".")) : "";
                            if (extension == "")
                            {
                                extension = linkUrl.Contains(".") ? linkUrl.Substring(linkUrl.LastIndexOf(".")) : "";

                                if (extension != "")
                                {
                                    itemName += extension;
                                }
                                else
                                {
                                    // Файл без расширения файла. Попытаемся подобрать.
                                    int documentTypeId = (int)aQueryRow.GetIntegerValue(DocumentProperty.DocumentTypeID);
                                    // When neither the name nor the URL gives an extension, one is
                                    // looked up by document type id. If the id is not in
                                    // _contentTypeIDToExtension, the name stays without an
                                    // extension.
                                    if (_contentTypeIDToExtension.ContainsKey(documentTypeId))
                                        itemName += _contentTypeIDToExtension[documentTypeId];
                                }
                            }
                            // The stored name is the result of GetValidName, but the title keeps
                            // itemName as built above, extension included.
                            item = new Document(parent, GetValidName(itemName,parent,false),
                                aQueryRow.GetID().ToString(CultureInfo.InvariantCulture), AquaLogicPropertySets.KnowledgeDocumentPropertySet, "", "", "", false, false, DocumentType.Normal);
                            AddPropertyValue(item, AquaLogicProperties.TypeProperty, "KnowledgeDirectoryDocument");
                            AddPropertyValue(item, AquaLogicProperties.TitleProperty, itemName);
                        }
                        #region Knowledge directory info
                        // These metadata properties are set for every item, whichever branch built
                        // it. Dates are converted to UTC, and IsLocalized becomes true only when
                        // the stored integer is exactly 1.
                        AddPropertyValue(item, AquaLogicProperties.IdProperty, aQueryRow.GetID());
                        AddPropertyValue(item, AquaLogicProperties.CreatedDateProperty, aQueryRow.GetCreated().ToUniversalTime());
                        AddPropertyValue(item, AquaLogicProperties.LastModifiedDateProperty, aQueryRow.GetLastModified().ToUniversalTime());
                        SetUserProperty(item, AquaLogicProperties.OwnerIdProperty, aQueryRow.GetOwner());
                        SetUserProperty(item, AquaLogicProperties.LastModifiedByProperty, (int)aQueryRow.GetIntegerValue(ObjectProperty.LastModifiedBy));
                        AddPropertyValue(item, AquaLogicProperties.DescriptionProperty, aQueryRow.GetDescription());
                        AddPropertyValue(item, AquaLogicProperties.IsLocalizedProperty, (int)aQueryRow.GetIntegerValue(ObjectProperty.IsLocalized) == 1);
                        AddPropertyValue(item, AquaLogicProperties.LanguageProperty, aQueryRow.GetStringValue(ObjectProperty.Language));
                        AddPropertyValue(item, AquaLogicProperties.DocumentTypeIdProperty, aQueryRow.GetIntegerValue(DocumentProperty.DocumentTypeID));
                        AddPropertyValue(item, AquaLogicProperties.ContentLanguageProperty, aQueryRow.GetStringValue(DocumentProperty.ContentLanguage));
                        AddPropertyValue(item, AquaLogicProperties.ContentTagProperty, this.GetCrawlerContentTag(aQueryRow.GetID()));
                        AddPropertyValue(item, AquaLogicProperties.UUIDProperty, aQueryRow.GetValue(ObjectProperty.UUID));
                        AddPropertyValue(item, AquaLogicProperties.ClassIdProperty, aQueryRow.GetValue(ObjectProperty.ClassID));
                        #endregion
                        // Records the name of the folder the document was listed under.
                        AddPropertyValue(item, AquaLogicProperties.ParentFolderName, parent.Name);

                        // Reads access statistics for this document's card id from the portal
                        // schema named by _dbPortalSchema.
                        String strSQL = "SELECT lasthit, hitcount, popularity FROM " + _dbPortalSchema + "ptcardstatistics WHERE cardid = " + aQueryRow.GetID().ToString();
                        using (IALRecordSet aRecordSet = this.GetRecordSetPortal(strSQL))
                        {
                            // A failure while reading the statistics leaves those properties unset
                            // and does not stop the item from being exported.
                            try
                            {
                                aRecordSet.OpenRecordSet();
                                // Only the first row is used, because of the break below. When
                                // there is no row, no popularity, last-access or hit-count
                                // property is added.
                                while (aRecordSet.MoveNext())
                                {
                                    AddPropertyValue(item, AquaLogicProperties.PopularityProperty, aRecordSet.GetInt("popularity"));
                                    bool found;
                                    DateTime date = aRecordSet.GetDate("lasthit", out found);
                                    // LastAccess is added only when GetDate reports a value for
                                    // lasthit.
                                    if (found)
                                        AddPropertyValue(item, AquaLogicProperties.LastAccessProperty, date.ToUniversalTime());
                                    AddPropertyValue(item, AquaLogicProperties.NumberOfTimesAccessedProperty, aRecordSet.GetInt("hitcount"));
                                    break;
                                }

                            }
                            catch { }
                        }

                        // Fetches one row for each folder that holds this card, with the folder's
                        // depth and the folder name at each level up to 26.
                        strSQL = "SELECT c.folderid, c.cardstate, folderlevel, nameatlevel1, nameatlevel2, nameatlevel3, nameatlevel4, nameatlevel5, nameatlevel6, nameatlevel7, nameatlevel8, nameatlevel9, nameatlevel10, nameatlevel11, nameatlevel12, nameatlevel13, nameatlevel14, nameatlevel15, nameatlevel16, nameatlevel17, nameatlevel18,nameatlevel19, nameatlevel20, nameatlevel21, nameatlevel22, nameatlevel23, nameatlevel24, nameatlevel25, nameatlevel26 FROM " +
                                    _dbPortalSchema + "ptfoldercards c ," + _dbPortalSchema + "ptfolderpaths  f WHERE  c.folderid = f.objectid AND   c.cardid = " + aQueryRow.GetID().ToString();
                        using (IALRecordSet aRecordSet = this.GetRecordSetPortal(strSQL))
                        {
                            try
                            {
                                // Collects one HTML link per folder row. Links after the first are
                                // preceded by "<BR>".
                                StringBuilder sb1 = new StringBuilder();
                                aRecordSet.OpenRecordSet();
                                while (aRecordSet.MoveNext())
                                {
                                    StringBuilder FolderPath = new StringBuilder();
                                    // Joins the names at levels 1 to FOLDERLEVEL with "/". For
                                    // example, level 3 with names A, B and C gives "A/B/C".
                                    for (int i = 1; i <= aRecordSet.GetInt("FOLDERLEVEL"); i++)
                                    {
                                        FolderPath.Append((i > 1 ? "/" : "") + aRecordSet.GetString("NAMEATLEVEL" + i.ToString()));
                                    }
                                    if (sb1.Length > 0)
                                    {
                                        sb1.AppendFormat("<BR><A HREF='");
                                    }
                                    else
                                    {
                                        sb1.AppendFormat("<A HREF='");
                                    }
                                    // Each link opens that folder in the portal's directory view:
                                    // the server URL, then
                                    // "?space=Dir&control=OpenSubFolder&subfolderID=" and the
                                    // folder id, then "&DirMode=1'>", the path and "</A>".
                                    sb1.Append(_portalServerUrl);
                                    sb1.AppendFormat("?space=Dir&control=OpenSubFolder&subfolderID=");
                                    sb1.AppendFormat(aRecordSet.GetInt("FOLDERID").ToString());
                                    sb1.AppendFormat("&DirMode=1'>");

                                    sb1.Append(FolderPath.ToString());

                                    sb1.AppendFormat("</A>");
                                    // Approved is added once per folder row and is true only when
                                    // that row's CARDSTATE is 2.
                                    AddPropertyValue(item, AquaLogicProperties.ApprovedProperty, aRecordSet.GetInt("CARDSTATE") == 2);
                                }
                                // The property is set only when at least one folder row was read.
                                if(sb1.Length > 0) AddPropertyValue(item,AquaLogicProperties.MoreDocumentsLikeThisProperty,sb1.ToString());
                            }
                            catch { }
                        }

                        // Custom properties are added last. The item joins outItems only if
                        // everything above ran without throwing, and a failure skips just this
                        // row.
                        GetDocumentCustomProperties(aQueryRow, item);

                        outItems.Add(item);
                    }
                    catch (Exception ex)
                    {
                        string ExecutionReportMessage;
                        // The message names the document only if its name was read before the
                        // failure.
                        if (!String.IsNullOrEmpty(itemName)) 
                        {
                            ExecutionReportMessage = String.Format("Failed reading a Document '{0}' of knowledge directory '{1}' (Handle: '{2}').", itemName, parent.Name, parent.Href);
                        }
                        else
                        {
                            ExecutionReportMessage = String.Format("Failed reading a Document of knowledge directory '{0}' (Handle: '{1}').", parent.Name, parent.Href);
                        }
                
                        Log.WriteLine(LogLevel.ERROR, this, ExecutionReportMessage, ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, ExecutionReportMessage + " See logs for details.");                                                                        
                    }
                }
            }
            catch (Exception ex)
            {
                // This is reached when creating or running the query fails. Items already added to
                // outItems stay there.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Documents of knowledge directory '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Documents of knowledge directory '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// Adds this document's custom property values to the item. Values are read by document id,
        /// and each one is converted according to its PropertyType before AddPropertyValue is
        /// called.
        /// </summary>
        private void GetDocumentCustomProperties(IObjectQueryRow aQueryRow, Item item)
        {
            try
            {
                Dictionary<int, object> Props = this.GetPropertiesValueOfKDDocument(aQueryRow.GetID());
                // Stopping
                foreach (KeyValuePair<int, object> Prop in Props)
                {
                    // The stop signal is checked before each property, so a stop can leave the
                    // item with only part of its custom properties.
                    if (this._psi.StopSignaled) return;


                    try
                    {
                        CustomProperty customProperty;
                        // Property ids not found in _customPropertiesInfo are skipped without a
                        // log entry.
                        if (!_customPropertiesInfo.TryGetValue(Prop.Key, out customProperty))
                            continue;

                        try
                        {
                            object value = null;
                            if (_customProperties[Prop.Key].PropertyType == PropertyType.Url)
                            {
                                if (Props[Prop.Key].ToString().IndexOf("://") > 0)
                                    value = String.Format("{0}, {1}", Prop.Value, aQueryRow.GetName());
                                else if(Props[Prop.Key].ToString() != "")
                                    value = String.Format("{0}{1}, {2}", _portalBaseUrl, Prop.Value, aQueryRow.GetName());
                            }
                            else if (_customProperties[Prop.Key].PropertyType == PropertyType.Date)
                            {
                                // The text from the last space onward is removed before parsing,
                                // so "A B C" is parsed as "A B". A value with no space makes
                                // Remove(-1) throw, and the per-property catch logs it.
                                // DateTime.Parse uses the current culture.
                                value = DateTime.Parse(Prop.Value.ToString().Remove(Prop.Value.ToString().LastIndexOf(' ')));
                            }
                            else
                            {
                                value = Prop.Value;
                            }

                            // A null value, as for an empty URL, adds nothing.
                            if (value != null) AddPropertyValue(item, _customProperties[Prop.Key], value);

                        }
                        catch (XPNullPointerException)
                        {
                            // This exception type skips the property with no log entry. Other
                            // exceptions go to the catch below and are logged.
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading a Custom Property of document '{0}' (Handle: '{1}').", aQueryRow.GetName(), aQueryRow.GetID(), ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading a Custom Property of document '{0}' (Handle: '{1}'). See logs for details.", aQueryRow.GetName(), aQueryRow.GetID());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Custom Properties of document '{0}' (Handle: '{1}').", aQueryRow.GetName(), aQueryRow.GetID(), ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Custom Properties of document '{0}' (Handle: '{1}'). See logs for details.", aQueryRow.GetName(), aQueryRow.GetID());
            }
        }

        /// <summary>
        /// Adds the project's root folders in a fixed order: documents, tasks, discussions,
        /// calendars, then announcements. Each one is added only if its export option is on, and a
        /// stop signal between steps ends the method early.
        /// </summary>
        private void GetProjectObjects(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                // Each of the called methods catches and logs its own failures, so one failing
                // folder does not keep the later ones from being added.
                if (this._customOptions.ExportProjectDocuments)
                    GetProjectTopLevelFolder(parent, outFolders);

                // Stopping
                if (this._psi.StopSignaled) return;

                if (this._customOptions.ExportTaskLists)
                    GetProjectTasksRootFolder(parent, outFolders);

                // Stopping
                if (this._psi.StopSignaled) return;

                if (this._customOptions.ExportDiscussions)
                    GetProjectDiscussionsRootFolder(parent, outFolders);

                // Stopping
                if (this._psi.StopSignaled) return;

                if (this._customOptions.ExportCalendars)
                    GetCalendarsRootFolder(parent, outFolders);

                // Stopping
                if (this._psi.StopSignaled) return;

                if (this._customOptions.ExportAnnouncements)
                    GetAnnouncementsRootFolder(parent, outFolders);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Objects of the project '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Objects of the project '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// Follows the same order and the same options as GetProjectObjects. It also calls the base
        /// class's WaitOne before each later step whenever a pause is signalled.
        /// </summary>
        private void GetMyProjectObjects(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                if (this._customOptions.ExportProjectDocuments)
                    GetProjectTopLevelFolder(parent, outFolders);

                // Stopping
                if (this._psi.StopSignaled) return;
                // The pause check comes after the stop check, so a stop signalled during a pause
                // is only seen at the next step.
                if (this._psi.PausedSignaled) base.WaitOne();
                if (this._customOptions.ExportTaskLists)
                    GetProjectTasksRootFolder(parent, outFolders);

                // Stopping
                if (this._psi.StopSignaled) return;
                if (this._psi.PausedSignaled) base.WaitOne();
                if (this._customOptions.ExportDiscussions)
                    GetProjectDiscussionsRootFolder(parent, outFolders);

                // Stopping
                if (this._psi.StopSignaled) return;
                if (this._psi.PausedSignaled) base.WaitOne();
                if (this._customOptions.ExportCalendars)
                    GetCalendarsRootFolder(parent, outFolders);

                // Stopping
                if (this._psi.StopSignaled)
                    return;

                if (this._psi.PausedSignaled)
                    base.WaitOne();
                if (this._customOptions.ExportAnnouncements)
                    GetAnnouncementsRootFolder(parent, outFolders);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading objects of My Project '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading objects of My Project '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// Adds the project's Calendar root folder. An existing subfolder with the same href is
        /// reused, so repeated calls do not create a second folder.
        /// </summary>
        private void GetCalendarsRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                // Root folders are keyed by the parent's href plus a fixed fragment, for example
                // "P#Calendar" for a parent with href "P".
                Folder folder = parent.GetSubfolderByHref(parent.Href + "#Calendar");
                if (folder == null)
                {
                    folder = new Folder(parent, "Calendar", parent.Href + "#Calendar", AquaLogicPropertySets.RootPropertySet, null);
                    // The Id property holds the parent project's href, not an id of the folder
                    // itself.
                    AddPropertyValue(folder, AquaLogicProperties.IdProperty, parent.Href);
                    AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "Calendar");
                    AddPropertyValue(folder, AquaLogicProperties.TitleProperty, "Calendar");
                    try
                    {
                        // String.Replace changes every case-sensitive occurrence, so
                        // ".../project/12" becomes ".../calendar/12". If reading the parent's
                        // target URL throws, the folder is kept without one.
                        string TargetUrl = parent.GetPropertyValue(AquaLogicProperties.TargetUrlProperty).ToString();
                        if (!String.IsNullOrEmpty(TargetUrl)) AddPropertyValue(folder, AquaLogicProperties.TargetUrlProperty, TargetUrl.Replace("project", "calendar"));
                    }
                    catch { }
                    AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, false);
                }
                // An existing folder is added again as it is, without its properties being set a
                // second time.
                outFolders.Add(folder);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root Calendar folder of project '{0}'.", parent.Name, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading root Calendar folder of project '{0}'. See logs for details.", parent.Name);
            }
        }

        /// <summary>
        /// Works like the Calendar root, with the fragment "#Announcements" and "overview" as the
        /// URL replacement.
        /// </summary>
        private void GetAnnouncementsRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                Folder folder = parent.GetSubfolderByHref(parent.Href + "#Announcements");
                if (folder == null)
                {
                    folder = new Folder(parent, "Announcements", parent.Href + "#Announcements", AquaLogicPropertySets.RootPropertySet, null);
                    AddPropertyValue(folder, AquaLogicProperties.IdProperty, parent.Href);
                    AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "Announcement");
                    AddPropertyValue(folder, AquaLogicProperties.TitleProperty, "Announcements");
                    try
                    {
                        // There is no empty-string check here, and the IsArchived property is not
                        // set on this folder.
                        string TargetUrl = parent.GetPropertyValue(AquaLogicProperties.TargetUrlProperty).ToString();
                        AddPropertyValue(folder, AquaLogicProperties.TargetUrlProperty, TargetUrl.Replace("project", "overview"));
                    }
                    catch { }
                }
                outFolders.Add(folder);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root Announcements folder of project '{0}'.", parent.Name, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading root Announcements folder of project '{0}'. See logs for details.", parent.Name);
            }
        }

        /// <summary>
        /// Works like the Calendar root, with the fragment "#Tasks", the type "TasksRoot" and
        /// "tasklist" as the URL replacement.
        /// </summary>
        private void GetProjectTasksRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                Folder folder = parent.GetSubfolderByHref(parent.Href + "#Tasks");
                if (folder == null)
                {
                    folder = new Folder(parent, "Tasks", parent.Href + "#Tasks", AquaLogicPropertySets.RootPropertySet, null);
                    AddPropertyValue(folder, AquaLogicProperties.IdProperty, parent.Href);
                    AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "TasksRoot");
                    AddPropertyValue(folder, AquaLogicProperties.TitleProperty, "Tasks");
                    try
                    {
                        string TargetUrl = parent.GetPropertyValue(AquaLogicProperties.TargetUrlProperty).ToString();
                        if (!String.IsNullOrEmpty(TargetUrl)) AddPropertyValue(folder, AquaLogicProperties.TargetUrlProperty, TargetUrl.Replace("project", "tasklist"));
                    }
                    catch { }
                    AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, false);
                }
                outFolders.Add(folder);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root Tasks folder of project '{0}'.", parent.Name, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading root Tasks folder of project '{0}'. See logs for details.", parent.Name);
            }
        }

        /// <summary>
        /// Works like the Calendar root, with the fragment "#Discussions", the type
        /// "DiscussionsRoot" and "discussion" as the URL replacement.
        /// </summary>
        private void GetProjectDiscussionsRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                Folder folder = parent.GetSubfolderByHref(parent.Href + "#Discussions");
                if (folder == null)
                {
                    folder = new Folder(parent, "Discussions", parent.Href + "#Discussions", AquaLogicPropertySets.RootPropertySet, null);
                    AddPropertyValue(folder, AquaLogicProperties.IdProperty, parent.Href);
                    AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "DiscussionsRoot");
                    AddPropertyValue(folder, AquaLogicProperties.TitleProperty, "Discussions");
                    try
                    {
                        string TargetUrl = parent.GetPropertyValue(AquaLogicProperties.TargetUrlProperty).ToString();
                        if (!String.IsNullOrEmpty(TargetUrl)) AddPropertyValue(folder, AquaLogicProperties.TargetUrlProperty, TargetUrl.Replace("project", "discussion"));
                    }
                    catch { }
                    AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, false);
                }
                outFolders.Add(folder);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root Discussions folder of project '{0}'.", parent.Name, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading root Discussions folder of project '{0}'. See logs for details.", parent.Name);
            }
        }

        /// <summary>
        /// Adds one folder to outFolders for each task list of the project, using the project id
        /// stored in parent's Id property.
        /// </summary>
        private void GetTaskLists(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                // Convert.ToInt32 throws if the Id property cannot be converted. The outer catch
                // then logs a failure for all of the project's task lists.
                IProject project = GetProjectManager().GetProject(Convert.ToInt32(parent.GetPropertyValue(AquaLogicProperties.IdProperty)));
                ITaskListFilter filter = GetTaskListManager().CreateTaskListFilter();
                // The filter covers every completion state, sets MaximumResults to 0 and
                // RestoreSecurity to false, and orders the results by name.
                filter.CompletionType = TaskListCompletionFilterTypes.All;
                filter.MaximumResults = 0;
                filter.RestoreSecurity = false;
                TaskListQueryOrder order = new TaskListQueryOrder(TaskListAttributes.Name, true);
                filter.QueryOrders = new TaskListQueryOrder[] { order };
                ITaskList[] taskListArr = GetTaskListManager().QueryTaskLists(project, filter);
                for (int j = taskListArr.Length, k = 0; k < j; ++k)
                {
                    // Stopping
                    if (this._psi.StopSignaled) return;
                    if (this._psi.PausedSignaled) base.WaitOne();

                    try
                    {
                        ITaskList taskList = taskListArr[k];
                        String id = taskList.ID.ToString();
                        // Task-list folders are keyed by the task list's id, so a folder that
                        // already exists is reused instead of created.
                        Folder folder = parent.GetSubfolderByHref(id);
                        if (folder == null)
                        {
                            // The folder name goes through GetValidName, while the title keeps the
                            // task list's raw name.
                            folder = new Folder(parent, GetValidName(taskList.Name, parent, true),id , AquaLogicPropertySets.TaskListPropertySet);
                            AddPropertyValue(folder, AquaLogicProperties.IdProperty, id);
                            AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "TaskList");
                            AddPropertyValue(folder, AquaLogicProperties.TitleProperty, taskList.Name);
                            // The created and last-modified dates are added only when the task
                            // list reports them.
                            if (taskList.HasCreatedDate())
                                AddPropertyValue(folder, AquaLogicProperties.CreatedDateProperty, taskList.CreatedDate);
                            AddPropertyValue(folder, AquaLogicProperties.DescriptionProperty, taskList.Description);
                            if (taskList.HasLastModifiedDate())
                                AddPropertyValue(folder, AquaLogicProperties.LastModifiedDateProperty, taskList.LastModifiedDate);
                            SetUserProperty(folder, AquaLogicProperties.OwnerIdProperty, taskList.OwnerUserID);
                        }
                        // IsArchived is set to false on both new and reused folders, because this
                        // call sits outside the creation block.
                        AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, false);
                        outFolders.Add(folder);
                    }
                    catch (Exception ex)
                    {
                        // A failure affects only this task list, and the loop goes on with the
                        // next one.
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading project's TaskList of '{0}' (Handle: '{1})'.", parent.Name, parent.Href, ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading project's TaskList of '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading project's TaskLists of '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading project's TaskLists of '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }
    }
}
