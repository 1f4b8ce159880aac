/*
 * Declares the boolean flags that describe a zone's status: isolation, input and tamper alarms,
 * low battery, supervision, activity, learning and connection loss.
 */
namespace TORDABEX.CalviLia.Common.Entities
{
    /// <summary>
    /// Status flags of one zone.
    /// </summary>
    public interface IZoneStatus
    {
        bool Isolation_IsActive { get; }
        bool InputAlarm_IsInAlarm { get; }
        bool ZoneTamperStatus_IsInAlarm { get; }
        bool ZoneTamperAlarm_IsInAlarm { get; }
        bool BatteryStatus_IsLow { get; }
        bool Supervision_IsInAlarm { get; }
        bool ActiveZone_IsActive { get; }
        bool LearnedZone_IsLearnt { get; }
        bool Zone_IsConnectionLost { get; }
    }
}
