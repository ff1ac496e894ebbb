/*
 * Reads an archived project's content from the collaboration database schema and turns the rows
 * into export objects. The result is folders for the task and discussion roots, task lists and
 * discussions, and items for older document versions, tasks and folder-level attachments.
 * GetArchivedProjectObjects decides which root folders to add from the custom options, and the row
 * readers fill each folder's children. Each reader builds its SQL by joining _dbCollabSchema with
 * ids and walks the record set, checking _psi for stop (return) and pause (WaitOne) before every
 * row. It catches failures per row so one bad row is logged and reported while the loop goes on,
 * and an outer catch reports a failure of the whole query.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Collections.Generic;
using Talnelio.Common;
using Talnelio.Common.ExecutionReport;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmAquaLogic
{
	// ************************************************************************
	public abstract partial class AquaLogicBase : PauseAndResume, IEcmXmlStoreExporter
	{
		/// <summary>
		/// Turns the history rows of one project document into separate Document items in outItems.
		/// Stored version numbers are scaled by 1000, so each row's display version is its raw
		/// value divided by 1000. When mainVersion is given, the row for that version is not
		/// exported again; only its comment is copied onto mainVersion.
		/// </summary>
		private void GetArchivedProjectFolderDocumentVersions(Folder parent, ICollection<Item> outItems, string sTitle,
			Document mainVersion, string documentID, int highestVersion)
		{
			try
			{
				string strSQL = "SELECT a.version, a.timestamp, a.usercomment, a.userid, a.numbytes, b.author, b.name, b.description, b.ownerid, b.modified FROM "
					+ _dbCollabSchema + "csfilehistory a, " + _dbCollabSchema + "csfiles b WHERE a.objectid = b.objectid AND b.objectid = " + documentID;
				// MaxNosOfVersions of 0 means no limit. Otherwise only rows above
				// highestversion*1000 - N*1000 are kept. For example, with highestversion 7 and N
				// 3 the bound is 4000, so raw versions 5000, 6000 and 7000 (versions 5, 6 and 7)
				// pass.
				if (_customOptions.MaxNosOfVersions != 0)
					strSQL += " AND a.version > b.highestversion * 1000 - " + (_customOptions.MaxNosOfVersions * 1000).ToString();

				using (var rsVersions = GetRecordSet(strSQL))
				{
					rsVersions.OpenRecordSet(-1);
					bool hasMainVersion = mainVersion != null;

					while (rsVersions.MoveNext())
					{
						// Stopping returns at once, leaving the items already added in outItems;
						// pausing blocks here until the run is resumed.
						if (_psi.StopSignaled) return;
						if (_psi.PausedSignaled) WaitOne();
						try
						{
							bool isDate = false;
							int iVers = rsVersions.GetInt("VERSION");
							// Integer division drops the scale: 3000 gives "3", and so would 3500.
							string strVers = (iVers / 1000).ToString();

							// ignore current version
							if (hasMainVersion && mainVersion.Version.CompareTo(strVers) == 0)
							{
								mainVersion.VersionComments = rsVersions.GetString("USERCOMMENT");
								continue;
							}

							// The href joins the document id and version, for example "1234#3", so
							// each version gets its own handle distinct from the other versions of
							// the same document.
							var document = new Document(parent, sTitle, documentID + "#" + strVers, AquaLogicPropertySets.ProjectDocumentPropertySet, "", strVers, rsVersions.GetString("USERCOMMENT"));
							document.Size = rsVersions.GetInt("NUMBYTES");
							AddPropertyValue(document, AquaLogicProperties.IdProperty, documentID);
							AddPropertyValue(document, AquaLogicProperties.TypeProperty, "ProjectDocument");
							AddPropertyValue(document, AquaLogicProperties.TitleProperty, sTitle);
							AddPropertyValue(document, AquaLogicProperties.DocumentSizeProperty, document.Size);

							// When the column holds no date, isDate is false and the property is
							// left out rather than filled with a default date.
							var createDate = rsVersions.GetDate("TIMESTAMP", out isDate);
							if(isDate)
								AddPropertyValue(document, AquaLogicProperties.CreatedDateProperty, createDate.ToUniversalTime());
							AddPropertyValue(document, AquaLogicProperties.DescriptionProperty, rsVersions.GetString("DESCRIPTION"));

							var lastModifiedDate = rsVersions.GetDate("MODIFIED", out isDate);
							if(isDate)
								AddPropertyValue(document, AquaLogicProperties.LastModifiedDateProperty, lastModifiedDate.ToUniversalTime());

							SetUserProperty(document, AquaLogicProperties.OwnerIdProperty, rsVersions.GetInt("OWNERID"));
							AddPropertyValue(document, AquaLogicProperties.AuthorProperty, rsVersions.GetString("AUTHOR"));
							AddPropertyValue(document, AquaLogicProperties.IsArchivedProperty, true);

							// When a mainVersion exists it is the current one, so every row built
							// here is marked not current. Only without a mainVersion does the row
							// whose version equals highestVersion get true.
							if (!hasMainVersion && iVers / 1000 == highestVersion)
							{
								AddPropertyValue(document, AquaLogicProperties.IsCurrentVersionProperty, true);
							}
							else
							{
								AddPropertyValue(document, AquaLogicProperties.IsCurrentVersionProperty, false);
							}

							outItems.Add(document);

						}
						catch(Exception eOuterEx)
						{
							// A failing row is logged with its exception and reported, and the
							// loop carries on with the next row.
							Log.WriteLine(LogLevel.ERROR, this, "Failed reading Version of document '{0}' (Handle: '{1}') from folder '{2}' (Handle: '{3}').", sTitle, documentID, parent.Name, parent.Href, eOuterEx);
							_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Version of document '{0}' (Handle: '{1}') from folder '{2}' (Handle: '{3}'). See logs for details.", sTitle, documentID, parent.Name, parent.Href);
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Reached when building or opening the query fails; no versions of this document
				// are read after that.
				Log.WriteLine(LogLevel.ERROR, this, "Failed reading Versions of document '{0}' (Handle: '{1}') from folder '{2}' (Handle: '{3}').", sTitle, documentID, parent.Name, parent.Href, ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Versions of document '{0}' (Handle: '{1}') from folder '{2}' (Handle: '{3}'). See logs for details.", sTitle, documentID, parent.Name, parent.Href);
			}
		}
		
		/// <summary>
		/// Adds the enabled root folders of an archived project in a fixed order: documents, tasks,
		/// discussions, calendars, announcements. Stop is checked between steps, so no later root
		/// is added once a stop is signaled. An exception escaping one step skips all the steps
		/// after it.
		/// </summary>
		private void GetArchivedProjectObjects(Folder parent, ICollection<Folder> outFolders)
		{
			try
			{
				if (_customOptions.ExportProjectDocuments)
				{
					GetArchivedProjectDocumentsRootFolder(parent, outFolders);
				}
				if (_psi.StopSignaled) return;

				if (_customOptions.ExportTaskLists)
				{
					GetArchivedProjectTasksRootFolder(parent, outFolders);
				}
				if (_psi.StopSignaled) return;

				if (_customOptions.ExportDiscussions)
				{
					GetArchivedProjectDiscussionsRootFolder(parent, outFolders);
				}
				if (_psi.StopSignaled) return;

				if (_customOptions.ExportCalendars)
				{
					GetArchivedCalendarsRootFolder(parent, outFolders);
				}
				if (_psi.StopSignaled) return;

				if (_customOptions.ExportAnnouncements)
				{
					GetAnnouncementsRootFolder(parent, outFolders);
				}
			}
			catch(Exception ex)
			{
				Log.WriteLine(LogLevel.ERROR, this, "Failed reading Objects of archived project '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Objects of archived project '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
			}
		}

		/// <summary>
		/// Adds the synthetic "Tasks" root with href parent.Href + "#Tasks". An existing subfolder
		/// with that href is reused, so repeated calls add the same folder instead of a duplicate.
		/// </summary>
		private void GetArchivedProjectTasksRootFolder(Folder parent, ICollection<Folder> outFolders)
		{
			try
			{
				var folder = parent.GetSubfolderByHref(parent.Href + "#Tasks");

				if(folder == null)
				{
					folder = new Folder(parent, "Tasks", parent.Href + "#Tasks", AquaLogicPropertySets.RootPropertySet, null);
					// The Id property holds the project's Href rather than an id of its own, so a
					// query keyed on this folder's Id targets the project.
					AddPropertyValue(folder, AquaLogicProperties.IdProperty, parent.Href);
					AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "TasksRoot");
					AddPropertyValue(folder, AquaLogicProperties.TitleProperty, "Tasks");
					AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, true);
				}

				outFolders.Add(folder);
			}
			catch(Exception ex)
			{
				Log.WriteLine(LogLevel.ERROR, this, "Failed reading Root Tasks Folder of archived project '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Root Tasks Folder of archived project '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
			}
		}

		/// <summary>
		/// Reads the task lists belonging to the project whose id is the parent's Id property.
		/// ABS(projectid) matches rows whose project id is stored negated as well as positive; an
		/// id of 42 matches both 42 and -42.
		/// </summary>
		private void GetArchivedProjectTaskLists(Folder parent, ICollection<Folder> outFolders)
		{
			try
			{
				var sql = "SELECT objectid, name, description, created, modified, ownerid, startdate, enddate, status FROM " 
					+ _dbCollabSchema + "csschedules WHERE ABS(projectid) = " + parent.GetPropertyValue(AquaLogicProperties.IdProperty);

				using (var result = GetRecordSet(sql))
				{
					result.OpenRecordSet();

					while (result.MoveNext())
					{
						if (_psi.StopSignaled) return;
						if (_psi.PausedSignaled) WaitOne();

						var name = "";

						try
						{
							name = result.GetString("NAME");
							var objectId = result.GetInt("OBJECTID").ToString();
							// Task lists are keyed by their bare object id. A list already under
							// the parent is reused as is, without refreshing its properties, but
							// it is still added to outFolders.
							var taskList = parent.GetSubfolderByHref(objectId);
							if(taskList == null)
							{
								taskList = new Folder(parent, GetValidName(name, parent, true), objectId, AquaLogicPropertySets.TaskListPropertySet);
								AddPropertyValue(taskList, AquaLogicProperties.IdProperty, objectId);
								AddPropertyValue(taskList, AquaLogicProperties.TypeProperty, "TaskList");
								AddPropertyValue(taskList, AquaLogicProperties.TitleProperty, name);

								bool isDate;
								var createdDateTime = result.GetDate("CREATED", out isDate);
								if(isDate)
									AddPropertyValue(taskList, AquaLogicProperties.CreatedDateProperty, createdDateTime.ToUniversalTime());

								var lastModifiedDateTime = result.GetDate("MODIFIED", out isDate);
								if(isDate)
									AddPropertyValue(taskList, AquaLogicProperties.LastModifiedDateProperty, lastModifiedDateTime.ToUniversalTime());

								AddPropertyValue(taskList, AquaLogicProperties.DescriptionProperty, result.GetString("DESCRIPTION"));
								SetUserProperty(taskList, AquaLogicProperties.OwnerIdProperty, result.GetInt("OWNERID"));
								AddPropertyValue(taskList, AquaLogicProperties.IsArchivedProperty, true);
							}

							outFolders.Add(taskList);
						}
						catch(Exception ex)
						{
							// name stays empty when reading NAME itself failed, which selects the
							// message without a name.
							var error = !string.IsNullOrEmpty(name)
								? string.Format("Failed reading a TaskList '{0}' of archived project '{1}' (Handle: '{2}').", name, parent.Name, parent.Href)
								: string.Format("Failed reading a TaskList of archived project '{0}' (Handle: '{1}').", parent.Name, parent.Href);
							Log.WriteLine(LogLevel.ERROR, this, error, ex);
							_executionReport.AddEntry(ExecutionReportEntryType.ERROR, error + " See logs for details.");
						}
					}
				}
			}
			catch(Exception ex)
			{
				Log.WriteLine(LogLevel.ERROR, this, "Failed reading TaskLists of archived project '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading TaskLists of archived project '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
			}
		}

		/// <summary>
		/// Reads the tasks of one task list into outItems, then appends that list's folder
		/// attachments when ExportFolderAttachments is set. A numberOfItems of -1 means no limit.
		/// Otherwise reading ends once outItems holds that many items, counting any that were in it
		/// before the call.
		/// </summary>
		private void GetArchivedProjectTasks(Folder parent, ICollection<Item> outItems, int numberOfItems)
		{
			try
			{
				// The subquery uses DISTINCT on the task list history, so a task with several
				// history rows for this list is selected once.
				var sql = "SELECT objectid, name, description, created, modified, ownerid, startdate, enddate, status, risk, type "
					+ "FROM " + _dbCollabSchema + "cscalendaritems WHERE objectid IN (SELECT DISTINCT (taskid) FROM " 
					+ _dbCollabSchema + "cstasklisthistory WHERE tasklistid = " + parent.GetPropertyValue(AquaLogicProperties.IdProperty) + ")";

				using (var result = GetRecordSet(sql))
				{
					result.OpenRecordSet();
					while (result.MoveNext())
					{
						if (_psi.StopSignaled) return;
						if (_psi.PausedSignaled) WaitOne();
						// Returning here, like the stop return, leaves the method, so the
						// container attachments at the end are not added.
						if (numberOfItems != -1 && outItems.Count >= numberOfItems) return;

						var name = "";

						try
						{
							name = result.GetString("NAME");

							bool isValueExist;

							var objectId = result.GetInt("OBJECTID").ToString();
							var status = result.GetInt("STATUS").ToString();

							// Unlike task lists, tasks are not looked up under the parent; a new
							// DataItem is built for every row.
							var task = new DataItem(parent, GetValidName(name, parent, false), objectId, AquaLogicPropertySets.TaskPropertySet, objectId, "");
							AddPropertyValue(task, AquaLogicProperties.IdProperty, objectId);
							AddPropertyValue(task, AquaLogicProperties.TypeProperty, "Task");
							AddPropertyValue(task, AquaLogicProperties.TitleProperty, name);

							var createdDate = result.GetDate("CREATED", out isValueExist);
							if(isValueExist)
								AddPropertyValue(task, AquaLogicProperties.CreatedDateProperty, createdDate.ToUniversalTime());

							AddPropertyValue(task, AquaLogicProperties.DescriptionProperty, result.GetString("DESCRIPTION"));
							AddPropertyValue(task, AquaLogicProperties.TaskListProperty, parent.Name);
							AddPropertyValue(task, AquaLogicProperties.ParentFolderName, parent.Name);

							if (!string.IsNullOrEmpty(status))
							{
								// STATUS is divided by 100.0; a stored 75 becomes a progress of
								// 0.75.
								AddPropertyValue(task, AquaLogicProperties.ProgressProperty, Convert.ToInt32(status)/100.0);
							}

							SetUserProperty(task, AquaLogicProperties.OwnerIdProperty, result.GetInt("OWNERID"));

							var lastModifiedDate = result.GetDate("MODIFIED", out isValueExist);
							if(isValueExist)
								AddPropertyValue(task, AquaLogicProperties.LastModifiedDateProperty, lastModifiedDate.ToUniversalTime());

							// Issues get no start date. Every other type gets one when the column
							// holds a date.
							if (result.GetInt("TYPE") != (int)TaskItemTypes.Issue)
							{
								var startDate = result.GetDate("STARTDATE", out isValueExist);
								if(isValueExist)
									AddPropertyValue(task, AquaLogicProperties.StartDateProperty, startDate.ToUniversalTime());
							}

							var endDate = result.GetDate("ENDDATE", out isValueExist);
							if(isValueExist)
								AddPropertyValue(task, AquaLogicProperties.DueDateProperty, endDate.ToUniversalTime());

							// Any RISK value outside the three listed cases keeps the default
							// "Moderate".
							var risk = "Moderate";
							switch(result.GetInt("RISK"))
							{
								case (int)AquaLogicRisk.NoRisk:
									risk = "No Risk";
									break;

								case (int)AquaLogicRisk.Moderate:
									risk = "Moderate";
									break;

								case (int)AquaLogicRisk.High:
									risk = "High";
									break;
							}
							AddPropertyValue(task, AquaLogicProperties.RiskProperty, risk);

							AddPropertyValue(task, AquaLogicProperties.NotesProperty, GetTaskAllNotesById(objectId, name));

							// In Metadata mode the attachments are recorded as a property value.
							// In any other mode the Attachment objects themselves are attached to
							// the task.
							if (_customOptions.Attachments == AttachmentsHandling.Metadata)
							{
								AddPropertyValue(task, AquaLogicProperties.AttachmentsProperty, GetAttachmentsValues(Convert.ToInt32(objectId)));
							}
							else
							{
								task.Attachments.AddRange(GetAttachments(Convert.ToInt32(objectId)));
							}

							var assignedToInfo = GetAssignedToInfo(objectId, name);
							// The assignee property is added only when GetAssignedToInfo returns a
							// non-empty string.
							if(assignedToInfo.Length > 0)
								AddPropertyValue(task, AquaLogicProperties.AssignedToProperty, assignedToInfo);

							AddPropertyValue(task, AquaLogicProperties.IsArchivedProperty, true);

							outItems.Add(task);
						}
						catch(Exception ex)
						{
							var error = !string.IsNullOrEmpty(name)
								? string.Format("Failed reading a Task '{0}' of TaskList '{1}' (Handle: '{2}').", name, parent.Name, parent.Path)
								: string.Format("Failed reading a Task of TaskList '{0}' (Handle: '{1}').", parent.Name, parent.Path);
							Log.WriteLine(LogLevel.ERROR, this, error, ex);
							_executionReport.AddEntry(ExecutionReportEntryType.ERROR, error + " See logs for details.");
						}
					}
				}

				if(_customOptions.ExportFolderAttachments)
				{
					// Runs only after all rows were read without a stop or a reached limit.
					GetContainerAttachments(parent, outItems, "TaskList");
				}
			}
			catch(Exception ex)
			{
				Log.WriteLine(LogLevel.ERROR, this, "Failed reading Tasks of TaskList '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Tasks of TaskList '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
			}
		}

		/// <summary>
		/// Wraps a container's own attachments in one DataItem with href parentID + "#Attachments".
		/// It is added to outItems only when attachments were found, so containers without any
		/// produce no item. The parent's Id must be numeric, because it is passed through
		/// Convert.ToInt32.
		/// </summary>
		private void GetContainerAttachments(Folder parent, ICollection<Item> outItems, string itemType)
		{
			// These first lines run outside the try, so a failure here goes to the caller's
			// handler instead of being reported under this method's message.
			var parentID = parent.GetPropertyValue(AquaLogicProperties.IdProperty).ToString();
			var hasAttachments = false;
			var containerName = "Attachment of " + itemType + ": " + parent.Name;
			var attachmentsFolder = new DataItem(parent, GetValidName(containerName, parent, false), parentID + "#Attachments", AquaLogicPropertySets.FolderAttachmentPropertySet, parentID, "");

			try
			{
				// In Metadata mode an empty or null summary string counts as no attachments; in
				// the other mode an empty list does.
				if (_customOptions.Attachments == AttachmentsHandling.Metadata)
				{
					var attachments = GetAttachmentsValues(Convert.ToInt32(parentID));
					if(!string.IsNullOrEmpty(attachments))
					{
						hasAttachments = true;
						AddPropertyValue(attachmentsFolder, AquaLogicProperties.AttachmentsProperty, attachments);
					}
				}
				else
				{
					var attachments = (List<Attachment>)GetAttachments(Convert.ToInt32(parentID));
					if(attachments.Count > 0)
					{
						hasAttachments = true;
						attachmentsFolder.Attachments.AddRange(attachments);
					}
				}

				if(hasAttachments)
				{
					// Identity properties are set only once the item is certain to be exported.
					AddPropertyValue(attachmentsFolder, AquaLogicProperties.IdProperty, parentID);
					AddPropertyValue(attachmentsFolder, AquaLogicProperties.TypeProperty, "FolderAttachments");
					AddPropertyValue(attachmentsFolder, AquaLogicProperties.TitleProperty, "Attachments of " + itemType + ": " + parent.Name);
					AddPropertyValue(attachmentsFolder, AquaLogicProperties.ParentFolderName, parent.Name);
					outItems.Add(attachmentsFolder);
				}
			}
			catch(Exception ex)
			{
				Log.WriteLine(LogLevel.ERROR, this, "Failed reading Attachments of {0} '{1}'.", itemType, parent.Name, ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Attachments of {0} '{1}'. See logs for details.", itemType, parent.Name);
			}
		}

		/// <summary>
		/// Adds the synthetic "Discussions" root with href parent.Href + "#Discussions", reusing an
		/// existing subfolder with that href. It is built the same way as the tasks root, and its
		/// Id property is likewise the project's Href.
		/// </summary>
		private void GetArchivedProjectDiscussionsRootFolder(Folder parent, ICollection<Folder> outFolders)
		{
			try
			{
				var folder = parent.GetSubfolderByHref(parent.Href + "#Discussions");

				if(folder == null)
				{
					folder = new Folder(parent, "Discussions", parent.Href + "#Discussions", AquaLogicPropertySets.RootPropertySet, null);
					AddPropertyValue(folder, AquaLogicProperties.IdProperty, parent.Href);
					AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "DiscussionsRoot");
					AddPropertyValue(folder, AquaLogicProperties.TitleProperty, "Discussions");
					AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, true);
				}

				outFolders.Add(folder);
			}
			catch(Exception ex)
			{
				Log.WriteLine(LogLevel.ERROR, this, "Failed reading root Discussions folder of archived project '{0}'.", parent.Name, ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading root Discussions folder of archived project '{0}'. See logs for details.", parent.Name);
			}
		}

		/// <summary>
		/// Reads the discussions of the project whose id is the parent's Id property, matching
		/// negated project ids through ABS as the task list query does. Discussions are keyed by
		/// object id, and one already under the parent is reused unchanged.
		/// </summary>
		private void GetArchivedProjectDiscussions(Folder parent, ICollection<Folder> outFolders)
		{
			try
			{
				var sql = "SELECT objectid, name, description, created, modified, ownerid, status, resolution "
					+ "FROM " + _dbCollabSchema + "csforum WHERE ABS(projectid) = " + parent.GetPropertyValue(AquaLogicProperties.IdProperty);

				using (var result = GetRecordSet(sql))
				{
					result.OpenRecordSet();

					while (result.MoveNext())
					{
						if (_psi.StopSignaled) return;
						if (_psi.PausedSignaled) WaitOne();

						var name = "";

						try
						{
							name = result.GetString("NAME");
							var objectId = result.GetInt("OBJECTID").ToString();
							var discussion = parent.GetSubfolderByHref(objectId);

							if(discussion == null)
							{
								discussion = new Folder(parent, GetValidName(name, parent, true), objectId, AquaLogicPropertySets.DiscussionPropertySet);
								AddPropertyValue(discussion, AquaLogicProperties.IdProperty, objectId);
								AddPropertyValue(discussion, AquaLogicProperties.TypeProperty, "Discussion");
								AddPropertyValue(discussion, AquaLogicProperties.TitleProperty, name);
								

								bool isDate;
								var createdDate = result.GetDate("CREATED", out isDate);
								if(isDate)
									AddPropertyValue(discussion, AquaLogicProperties.CreatedDateProperty, createdDate.ToUniversalTime());

								var lastModifiedDate = result.GetDate("MODIFIED", out isDate);
								if(isDate)
									AddPropertyValue(discussion, AquaLogicProperties.LastModifiedDateProperty, lastModifiedDate.ToUniversalTime());

								AddPropertyValue(discussion, AquaLogicProperties.DescriptionProperty, result.GetString("DESCRIPTION"));
								SetUserProperty(discussion, AquaLogicProperties.OwnerIdProperty, result.GetInt("OWNERID"));

								// A STATUS of 1 maps to "Open"; any other value maps to "Close".
								AddPropertyValue(discussion, AquaLogicProperties.DiscussionStatusProperty, (result.GetInt("STATUS") == 1 ? "Open" : "Close"));

								var resolution = result.GetString("RESOLUTION");
								// A null or empty resolution is left out rather than stored as an
								// empty value.
								if (!string.IsNullOrEmpty(resolution))
								{
									AddPropertyValue(discussion, AquaLogicProperties.ResolutionProperty, resolution);
								}

								// GetModeratorIDs receives the discussion's name as well as its
								// id.
								AddPropertyValue(discussion, AquaLogicProperties.ModeratorProperty, GetModeratorIDs(objectId, name));
								AddPropertyValue(discussion, AquaLogicProperties.IsArchivedProperty, true);
							}

							outFolders.Add(discussion);
						}
						catch(Exception ex)
						{
							// As with task lists, an empty name means reading NAME failed, so the
							// message leaves the name out.
							var error = !string.IsNullOrEmpty(name)
								? string.Format("Failed reading a Discussion '{0}' of archived project '{1}' (Handle: '{2}').", name, parent.Name, parent.Href)
								: string.Format("Failed reading a Discussion of archived project '{0}' (Handle: '{1}').", parent.Name, parent.Href);
							Log.WriteLine(LogLevel.ERROR, this, error, ex);
							_executionReport.AddEntry(ExecutionReportEntryType.ERROR, error + " See logs for details.");
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Reached when building or opening the discussion query fails; none of the
				// remaining discussions of this project are read.
				Log.WriteLine(LogLevel.ERROR, this, "Failed reading Discussions of archived project '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Discussions of archived project '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
			}
		}
	}
}
