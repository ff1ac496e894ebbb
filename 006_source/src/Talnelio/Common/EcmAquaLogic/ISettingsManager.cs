namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// Used to represent Settings Manager class. It read configurations from cfg file and keep this information
    /// for future use.
    /// </summary>
    public interface ISettingsManager
    {
        /// <summary>
        /// Reads and Initializes settings from cfg file
        /// </summary>
        void InitSettings();

        /// <summary>
        /// Gets design time db user
        /// </summary>
        string PortalDBUser { get; }

        /// <summary>
        /// Api port no
        /// </summary>
        string AliApiPortNo { get; }

        /// <summary>
        /// Collab db host name
        /// </summary>
        string CollabDBHostName { get; }

        /// <summary>
        /// Collab db name
        /// </summary>
        string CollabDB { get; }

        /// <summary>
        /// Login name for collab db
        /// </summary>
        string CollabLogin { get; }

        /// <summary>
        /// Linked database alias
        /// </summary>
        string LinkedDatabaseAlias { get; }

        /// <summary>
        /// execution report interface object
        /// </summary>
        Talnelio.Common.ExecutionReport.IExecutionReport ExecutionReport { get; set; }
    }
}
