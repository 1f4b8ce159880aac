using System.Linq;

namespace TORDABEX.CalviLia.Common.Entities
{
    /// <summary>
    /// Enumerates the different zone status types.
    /// </summary>
    public enum ZoneStatusType
    {
        /// <summary>
        /// The zone can be excluded from set
        /// </summary>
        Excluded = 0, 

        /// <summary>
        /// Alarm unit arms immediately for intrusion in real time.
        /// </summary>
        Direct = 1,

        /// <summary>
        /// Alarm unit arms after a preset settable delay time corresponding to exit times by the user. 
        /// This type is associated with zones of access readers to raise an alarm for intrusion in case the 
        /// user does not arrive in the period set and observe the allowed time by the reader to punch the hash. 
        /// Halt time is set on T1.
        /// </summary>
        DelayedWithTimer1 = 2,

        /// <summary>
        /// Alarm unit arms after a preset settable delay time corresponding to exit times by the user. 
        /// This type is associated with zones of access readers to raise an alarm for intrusion in case the 
        /// user does not arrive in the period set and observe the allowed time by the reader to punch the hash. 
        /// Halt time is set on T2.
        /// </summary>
        DelayedWithTimer2 = 3,

        /// <summary>
        /// Alarm unit arms immediately for intrusion in real time.
        /// </summary>
        Technical = 4,

        /// <summary>
        /// Armed only when it was excluded from the other zones.
        /// </summary>
        Internal = 5,

        /// <summary>
        /// Stop Time post-alarm for the signal, which is no longer sent in real time to prevent reporting 
        /// unnecessary, but is visualized in the button release in memory HoldUp.
        /// </summary>
        HoldUp = 6,
        
        /// <summary>
        /// It is the arming or disarming of the I/O panel through a key.
        /// </summary>
        PulseKey = 7,

        /// <summary>
        /// Alarms the tamper zone when it was excluded 
        /// (not applicable in the areas 3, 4, 5 and 6 enter/exit the control panel).
        /// </summary>
        Tamper = 8,

        /// <summary>
        /// Alarms a fault of the covering detector 
        /// (not applicable in the areas 3, 4, 5 and 6 enter/exit the control panel).
        /// </summary>
        MaskingOfDetector = 9,

        /// <summary>
        /// Indicates a voltage discrepancy in the contacts terminals of the EOL.
        /// </summary>
        FailureForReducedRange = 10,

        /// <summary>
        /// Indicates a zone failure due to magnetic contaminated detection, 
        /// device position changed, device case open. 
        /// </summary>
        GeneralFailure = 11,

        /// <summary>
        /// Normally closed contact; the type a zone takes when the panel's settings can't be read.
        /// </summary>
        NormallyClosed = 12,

        /// <summary>
        /// The zone is not in use.
        /// </summary>
        Unknown = 0xFF
    }
}
