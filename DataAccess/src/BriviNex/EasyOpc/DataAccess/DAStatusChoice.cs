using System.Diagnostics.CodeAnalysis;

namespace BriviNex.EasyOpc.DataAccess
{
    /// <summary>
    /// Enumeration of high-level status choices. Used with the <see cref="DAStatusBits.ChoiceHighLevel"/> property.
    /// </summary>
    public enum DAStatusChoice
    {
        /// <summary>
        /// Bad: non-specific
        /// </summary>
        BadNonspecific = 0,
        /// <summary>
        /// Bad: configuration error
        /// </summary>
        ConfigError = 1,
        /// <summary>
        /// Bad: not connected
        /// </summary>
        NotConnected = 2,
        /// <summary>
        /// Bad: device failure
        /// </summary>
        DeviceFailure = 3,
        /// <summary>
        /// Bad: sensor failure
        /// </summary>
        SensorFailure = 4,
        /// <summary>
        /// Bad: last known
        /// </summary>
        LastKnown = 5,
        /// <summary>
        /// Bad: communication failure
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        CommFailure = 6,
        /// <summary>
        /// Bad: out of service
        /// </summary>
        OutOfService = 7,
        /// <summary>
        /// Bad: waiting for initial data
        /// </summary>
        WaitingForInitialData = 8,
        /// <summary>
        /// Uncertain: non-specific
        /// </summary>
        UncertainNonspecific = 16,
        /// <summary>
        /// Uncertain: last usable
        /// </summary>
        LastUsable = 17,
        /// <summary>
        /// Uncertain: sensor calibration
        /// </summary>
        SensorCal = 20,
        /// <summary>
        /// Uncertain: engineering unit exceeded
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        EguExceeded = 21,
        /// <summary>
        /// Uncertain: sub-normal
        /// </summary>
        Subnormal = 22,
        /// <summary>
        /// Good: non-specific
        /// </summary>
        GoodNonspecific = 48,
        /// <summary>
        /// Good: local override
        /// </summary>
        LocalOverride = 54
    }
}
