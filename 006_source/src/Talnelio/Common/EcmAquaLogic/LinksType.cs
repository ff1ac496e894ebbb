namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// Type of links
    /// </summary>
    public enum LinksType
    {
        /// <summary>
        /// folder hyper links
        /// </summary>
        HTML,
        /// <summary>
        /// task lists, announcements and discussions hyper links
        /// </summary>
        ASPX
    }
}
