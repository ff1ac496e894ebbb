namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// Types of calendar items (cscalendaritems.type)
    /// </summary>
    public enum TaskItemTypes
    {
        /// <summary>
        /// A task without a start date
        /// </summary>
        Issue = 1
    }
}
