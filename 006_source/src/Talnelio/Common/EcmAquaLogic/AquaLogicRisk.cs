namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// Risks of a task (cscalendaritems.risk)
    /// </summary>
    public enum AquaLogicRisk
    {
        /// <summary>
        /// Values follow declaration order, so NoRisk is 0, Moderate is 1 and High is 2.
        /// </summary>
        NoRisk,
        Moderate,
        High
    }
}
