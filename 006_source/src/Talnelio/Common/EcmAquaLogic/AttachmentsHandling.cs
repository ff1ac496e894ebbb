namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// An Enum of all various available options to handle Attachments in SharePoint
    /// </summary>
    public enum AttachmentsHandling
    {
        /// <summary>
        /// Only migrate the metadata.
        /// </summary>
        Metadata,
        /// <summary>
        /// Migrate the metadata as well as the actual file.
        /// </summary>
        Files
    }
}
