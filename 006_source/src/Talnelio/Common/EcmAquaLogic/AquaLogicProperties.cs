using System;
using System.Collections.Generic;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmAquaLogic {
	/// <summary>
	/// This class provides a central location to define all the properties that AquaLogic UCMExporter supports.
	/// </summary>
	/// <example>
	/// The ecmXF file creates a mapping from the names of various content characteristics in ALUI to the name of the corresponding property.
	/// <code>
	///   <Mapping source="fileSize" targetProperty="_SourceDocumentSize_string"/>
	/// </code>
	/// </example>
	/// <remarks>
	/// If a property shown here (e.g. IsRecurrent) is specified in the ecmXF file but not returned
	/// by the AquaLogic SDK at runtime, it is simply ignored.  If the ALUI API returns an attribute/value
	/// which is not defined in this class (and hence in the ecmXF file) then it is also ignored.
	/// </remarks>
	static class AquaLogicProperties {

		#region Properties supported by all AquaLogic Items
		/// <summary>
		/// The AquaLogic unique identfier for this item (e.g. 21). 
		/// </summary>
		/// <remarks>
		/// This property can not be queried.
		/// </remarks>
		internal static Property IdProperty;

		/// <summary>
		/// The AquaLogic type of this item (e.g. KnowledgeDirectoryLink).
		/// </summary>
		internal static Property TypeProperty;

		/// <summary>
		///  The user specified name or title of this item (e.g. Parthenon).
		/// </summary>
		internal static Property TitleProperty;

		/// <summary>
		/// An ISO date time string indicating when the item was created (e.g. 2007-06-06T14:44:44GMT). 
		/// </summary>
		internal static Property CreatedDateProperty;

		/// <summary>
		/// An ISO date time string indicating when the item was last modified (e.g. 2007-06-06T14:44:44GMT). 
		/// </summary>
		internal static Property LastModifiedDateProperty;

		/// <summary>
		/// The unique identifer of the AquaLogic owner of this item (e.g. user_1). 
		/// </summary>
		/// <remarks>The owner has rights to modify and delete an item.  In AquaLogic QSR, only personal
		/// folders items have an owner.</remarks>
		internal static Property OwnerIdProperty;

		/// <summary>
		/// The name of who last modified this item (e.g. John Doe).
		/// </summary>
		internal static Property LastModifiedByProperty;
		/// <summary>
		/// Tne name of the user who created the item.
		/// </summary>
		internal static Property CreatedByProperty;
		/// <summary>
		/// A non-localized unique description of this item (e.g. Greek Restaurant). 
		/// </summary>
		/// <remarks>This is an optional property.</remarks>
		internal static Property DescriptionProperty;
		/// <summary>
		/// Boolean value indicating whether this is a non-localized or localized version of the item.  
		/// </summary>
		/// <remarks>This is an computed property.  For example, one link item (the application item) may be shared for two link
		/// items, one French and one English. The French link would have <code>IsLocalized=true and Language=fr</code>
		/// and the English link would have <code>IsLocalized=true and Language=en</code>.</remarks>
		internal static Property IsLocalizedProperty;
		/// <summary>
		/// The language code of this localized item, e.g. 'fr'.
		/// </summary>
		/// <remarks>This is an optional richmedia property.  It is always empty for non-localized items.</remarks>
		internal static Property LanguageProperty;
		/// <summary>
		/// The name of the user/group who created this item, e.g. user_1. 
		/// </summary>
		/// <remarks>This is an programmably supplied content property.  It is not unique because multiple user/group
		/// names may map to the one displayName, e.g. Doe, John.</remarks>
		internal static Property AuthorProperty;
		/// <summary>
		/// The attachments associated with this item, e.g.[4, 6].
		/// </summary>
		/// <remarks>This is an optional richmedia property.</remarks>
		internal static Property AttachmentsProperty;
		/// <summary>
		/// The URL to items like a .ua document or .url downloadable file.
		/// </summary>
		/// <remarks>This is an programmably supplied content property.
		/// It is only supplied for items which have a targetUrl property, including KnowledgeDirectoryLink, AnnouncementLink, EventLink, DocumentLink.</remarks>
		internal static Property TargetUrlProperty;

		/// <summary>
		/// An indicator (true|false) as to whether this is the artifact or document
		/// has been archived.
		/// </summary>
		internal static Property IsArchivedProperty;
		
		/// <summary>
		/// An indicator (true|false) that this is the lastest version of this document.
		/// </summary>
		internal static Property IsCurrentVersionProperty;
		
		/// <summary>
		/// The value of reputation score assigned to the item
		/// </summary>
		internal static Property PopularityProperty;
		
		/// <summary>
		/// The value of the date the item was last accessed.
		/// </summary>
		internal static Property LastAccessProperty;
		
		/// <summary>
		/// An ontology defined document type, used only with Documents.
		/// </summary>
		internal static Property DocumentTypeIdProperty;
		
		/// <summary>
		/// An ISO standard language code (such as "en" or "fr") that specified what language
		/// this content document was written in.
		/// </summary>
		internal static Property ContentLanguageProperty;
		#endregion
		#region Announcement Properties
		/// <summary>
		/// For Anouncements, this represents the start date of the Announcement.
		/// </summary>
		internal static Property StartDateProperty;
		#endregion
		#region ProjectDocument Properties
		/// <summary>
		/// Source name taskList. The list is kept as a single String.
		/// </summary>
		internal static Property TaskListProperty;
		/// <summary>
		/// Source name %complete, with the percent sign included. The value is a Decimal.
		/// </summary>
		internal static Property ProgressProperty;
		/// <summary>
		/// Status of project - not started, ontrack, atrisk or completed.
		/// </summary>
		internal static Property ProjectStatusProperty;
		#endregion
		#region Topic Properties
		#endregion
		#region DiscussionMessage Properties
		/// <summary>
		/// (string) 'approved' if Message is approved to be published,'unapproved' otherwise
		/// </summary>
		internal static Property DiscussionStatusProperty;
		#endregion
		#region Event Properties
		/// <summary>
		/// End date of the event.
		/// </summary>
		internal static Property EndDateProperty;
		/// <summary>
		/// Event due date.
		/// </summary>
		internal static Property DueDateProperty;
		/// <summary>
		/// A localized string that describes the recurrence, e.g Every Monday, Tue  at  12:30 PM recurrent 10 times. 
		/// </summary>
		internal static Property RecurrenceProperty;
		/// <summary>
		/// A Boolean value that indicates whether the event is recurring.
		/// </summary>
		internal static Property IsRecurringProperty;
		#endregion
		#region Project Properties
		/// <summary>
		/// The level of risk being taken in the project.
		/// </summary>
		internal static Property RiskProperty;
		#endregion
		#region ProjectTask Properties
		/// <summary>
		/// notes entered by user to describe the task
		/// </summary>
		internal static Property NotesProperty;
		/// <summary>
		/// the user identified as the assignee of this task
		/// </summary>
		internal static Property AssignedToProperty;
		#endregion
		#region DocumentLink Properties
		#endregion
		#region Discussion Properties
		/// <summary>
		/// The body of this discussion.
		/// </summary>
		internal static Property BodyProperty;
		#endregion
		#region DiscussionMessage Properties
		/// <summary>
		/// Indicates whether the message was approved to be published
		/// </summary>
		internal static Property ApprovedProperty;
		/// <summary>
		/// moderator who approved the message
		/// </summary>
		internal static Property ModeratorProperty;
		/// <summary>
		/// The resolution for a forum
		/// </summary>
		internal static Property ResolutionProperty;
		#endregion
		#region Announcement Properties
		/// <summary>
		/// Type of status marker of the announcement, 
		/// </summary>
		internal static Property StatusTypeProperty;
		#endregion
		#region ProjectMessage Properties
		/// <summary>
		/// The user who posted the message
		/// </summary>
		internal static Property PostedByProperty;
		#endregion
		#region Location Properties
		/// <summary>
		/// Physical location where the event takes place
		/// </summary>
		internal static Property LocationProperty;
		#endregion
		#region Project Properties
		/// <summary>
		/// Leaders of the project
		/// </summary>
		internal static Property ProjectLeadersProperty;
		#endregion
		#region ProjectDocument Properties
		/// <summary>
		/// The size, in bytes, of the document's source file.
		/// </summary>
		internal static Property DocumentSizeProperty; //fileSize
		#endregion
		#region Multiple Types Supported
		/// <summary>
		/// The number of times the document was accessed.  Supported by Document, ProjectDocument, and DocumentLink.
		/// </summary>
		internal static Property NumberOfTimesAccessedProperty;
		/// <summary>
		/// The documents that are similar to the target document.  Supported by Document and ProjectDocument.
		/// </summary>
		internal static Property MoreDocumentsLikeThisProperty;
		/// <summary>
		/// The name of the user who checked in the item.
		/// </summary>
		internal static Property CheckedInByProperty;
		/// <summary>
		/// The name of the user who checked out the item.
		/// </summary>
		internal static Property CheckedOutByProperty;
		/// <summary>
		/// The date the item was published.
		/// </summary>
		internal static Property PublishedDateProperty;
		/// <summary>
		/// Owner/Stage specific tag. Used by RichMedia
		/// </summary>
		internal static Property ContentTagProperty;
		/// <summary>
		/// Document uuid
		/// </summary>
		internal static Property UUIDProperty;
		/// <summary>
		/// ID of the ClassificationType of this item.  Used by RichMedia.
		/// </summary>
		internal static Property ClassIdProperty;
		#endregion
		#region Computed Properties
		/// <summary>
		/// The alui pseudoType of the item.  Mainly this is used to differentiate Documents from DocumentLinks, which share the same ALUI Type.
		/// Also used to identify DocumentLinks as document or web links.
		/// </summary>
		internal static Property ItemType;
		/// <summary>
		/// The name of the parent folder to this item.
		/// </summary>
		internal static Property ParentFolderName;
		#endregion

		/// <summary>
		/// Creates every Property declared in this class. The fields have no initializers, so each
		/// one stays null until this method runs, and it must be called before any of them is read.
		/// A second call replaces every field with a new instance, so Property objects taken from
		/// an earlier call are no longer the same objects as the fields.
		/// </summary>
		internal static void InitializeAquaLogicProperties() {
			#region Properties supported by all AquaLogic Items
			//sample value: 72
			IdProperty = new Property("Id", "ID", PropertyType.UnsignedLong);

			//sample value: KnowledgeDirectoryDocument
			TypeProperty = new Property("type", "Type", PropertyType.String);

			//sample value: subscribe_us
			TitleProperty = new Property("title", "Title", PropertyType.String);

			//sample value: 2007-06-06T14:44:44GMT
			CreatedDateProperty = new Property("created", "Created", PropertyType.DateTime);
			// Same ISO format as created, e.g. 2007-06-06T14:44:44GMT.
			LastModifiedDateProperty = new Property("modified", "Modified", PropertyType.DateTime);

			//sample value: user_1
			OwnerIdProperty = new Property("ownerId", "Owner Id", PropertyType.User);

			//sample value: Doe, John
			LastModifiedByProperty = new Property("modifiedBy", "Modified By", PropertyType.User);
			// Typed as User like modifiedBy, whereas author below is a plain String even though
			// its sample value is a user id.
			CreatedByProperty = new Property("createdBy", "Created By", PropertyType.User);

			//sample value: Greek Restaurant
			DescriptionProperty = new Property("description", "Description", PropertyType.Text);

			//sample value: true
			IsLocalizedProperty = new Property("isLocalized", "IsLocalized", PropertyType.Boolean);

			//sample value: fr, de, es
			LanguageProperty = new Property("language", "Language", PropertyType.String);

			//sample value: user_1
			AuthorProperty = new Property("author", "Author", PropertyType.String);

			//sample value: [1,2,3,4]
			AttachmentsProperty = new Property("attachmentsIDs", "Attachments IDs", PropertyType.String);

			//sample value: c:\aluxf\srcFiles\Rotation_April\QSRRecorder.ptr
			TargetUrlProperty = new Property("targetUrl", "URL", PropertyType.Path);
			//sample value: false
			IsArchivedProperty = new Property("isArchived", "Is Archived", PropertyType.Boolean);
			//sample value: 0
			IsCurrentVersionProperty = new Property("_isCurrentVersion", "Current Version", PropertyType.Boolean);
			//sample value: 0
			PopularityProperty = new Property("popularity", "Popularity", PropertyType.UnsignedLong);
			LastAccessProperty = new Property("lastAccess", "Last Access", PropertyType.DateTime);
			// The ID is kept as a String, whereas classid below is an UnsignedLong.
			DocumentTypeIdProperty = new Property("documentTypeID", "Document Type ID", PropertyType.String);
			// This is separate from language above. language marks a localized item, while
			// contentLanguage is the language the content itself is written in.
			ContentLanguageProperty = new Property("contentLanguage", "ContentLanguage", PropertyType.String);
			#endregion
			#region Announcement Properties
			// The source name is eventDate even though the label is Start Date, so a mapping has
			// to name eventDate.
			StartDateProperty = new Property("eventDate", "Start Date", PropertyType.DateTime);
			#endregion
			#region ProjectDocument Properties
			TaskListProperty = new Property("taskList", "Task List", PropertyType.String);
			ProgressProperty = new Property("%complete", "% Complete", PropertyType.Decimal);
			// The choice values follow the property type as trailing arguments. Restricted is set
			// by an object initializer, so it takes effect after the constructor has run.
			ProjectStatusProperty = new Property("status", "Status", PropertyType.MultipleChoice, "0%", "25%", "50%", "75%", "100%") { Restricted = true };
			#endregion
			#region Topic Properties
			#endregion
			#region DiscussionMessage Properties
			DiscussionStatusProperty = new Property("discussionStatus", "Discussion Status", PropertyType.MultipleChoice, "Open", "Close") { Restricted = true };
			#endregion
			#region Event Properties
			EndDateProperty = new Property("endDate", "End Date", PropertyType.DateTime);
			DueDateProperty = new Property("dueDate", "Due Date", PropertyType.DateTime);
			// Recurrence has its own property type for the localized pattern text, e.g. Every
			// Monday at 12:30 PM.
			RecurrenceProperty = new Property("recurrencePattern", "Recurrence", PropertyType.Recurrence);
			// isRecurrence is typed BooleanLabel, not Boolean like isLocalized and isArchived.
			IsRecurringProperty = new Property("isRecurrence", "IsRecurring", PropertyType.BooleanLabel);
			#endregion
			#region Project Properties
			RiskProperty = new Property("risk", "Risk", PropertyType.MultipleChoice, "High", "Moderate", "No Risk") { Restricted = true };
			#endregion
			#region ProjectTask Properties
			NotesProperty = new Property("notes", "Notes", PropertyType.Text);
			// MultipleUsers, so one task can carry more than one assignee. postedBy and ownerId
			// hold a single User.
			AssignedToProperty = new Property("assignedTo", "AssignedTo", PropertyType.MultipleUsers);
			#endregion
			#region DocumentLink Properties
			#endregion
			#region Discussion Properties
			// ContentText, unlike the Text type used for notes and resolution.
			BodyProperty = new Property("body", "Body", PropertyType.ContentText);
			#endregion
			#region DiscussionMessage Properties
			// approved carries the approval as a Boolean, separately from the Open/Close choices
			// of discussionStatus.
			ApprovedProperty = new Property("approved", "Approved", PropertyType.Boolean);
			ModeratorProperty = new Property("moderator", "Moderator", PropertyType.MultipleUsers);
			ResolutionProperty = new Property("resolution", "Resolution", PropertyType.Text);
			#endregion
			#region Announcement Properties
			// The label Status is also used by ProjectStatusProperty. Only the source names,
			// statusType and status, tell the two apart.
			StatusTypeProperty = new Property("statusType", "Status", PropertyType.MultipleChoice, "Normal", "Action Required", "Information", "Warning", "High Importance", "Low Importance") { Restricted = true };
			#endregion
			#region ProjectMessage Properties
			PostedByProperty = new Property("postedBy", "PostedBy", PropertyType.User);
			#endregion
			#region Location Properties
			// This is the only String property here marked Restricted, and it is given no choice
			// list, unlike the MultipleChoice properties.
			LocationProperty = new Property("location", "Location", PropertyType.String) { Restricted = true };
			#endregion
			#region Project Properties
			ProjectLeadersProperty = new Property("leaders", "Project Leaders", PropertyType.MultipleUsers);
			#endregion
			#region ProjectDocument Properties
			// fileSize is the source name used in the ecmXF mapping example on this class. The
			// value is a byte count, typed as FileSize.
			DocumentSizeProperty = new Property("fileSize", "FileSize", PropertyType.FileSize);
			#endregion
			#region Multiple Types Supported
			// These source names are lower case and contain spaces, unlike the camel-case names
			// above. They are kept exactly as written, spaces included.
			NumberOfTimesAccessedProperty = new Property("number of times accessed", "Number of Times Accessed", PropertyType.UnsignedLong);
			MoreDocumentsLikeThisProperty = new Property("more documents like this", "More Documents Like This", PropertyType.ContentText);
			CheckedInByProperty = new Property("checked in by", "CheckedInBy", PropertyType.User);
			CheckedOutByProperty = new Property("checked out by", "CheckedOutBy", PropertyType.User);
			PublishedDateProperty = new Property("published date", "Published Date", PropertyType.DateTime);
			ContentTagProperty = new Property("contenttag", "ContentTag", PropertyType.String);
			UUIDProperty = new Property("uuid", "UUID", PropertyType.String);
			// classid is an UnsignedLong while uuid above is a String.
			ClassIdProperty = new Property("classid", "ClassID", PropertyType.UnsignedLong);
			#endregion
			#region Computed Properties
			// Computed property, assigned here before ItemType although it is declared after it.
			// The order does not matter because no assignment reads another field.
			ParentFolderName = new Property("parentFolderName", "ParentFolderName", PropertyType.String);
			// This uses the same source name, type, as TypeProperty, but as a Classification whose
			// values are limited to the item types listed here. Renaming either one's source
			// changes only that property, not the other.
			ItemType = new Property("type", "Item Type", PropertyType.Classification,
				"KnowledgeDirectoryLink",
				"KnowledgeDirectoryLinkAsFile",
				"KnowledgeDirectoryDocument",
				"Announcement",
				"Task",
				"DiscussionMessage",
				"Event",
				"ProjectDocument"
			);
			#endregion
		}
	}
}
