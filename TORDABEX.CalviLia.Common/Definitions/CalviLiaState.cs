/*
 * Defines one status enum shared by the panel, zones and programs, each value prefixed with its
 * item kind and numbered consecutively from 0 to 22.
 */
namespace TORDABEX.CalviLia.Common.Definitions
{
    /// <summary>
    /// Statuses of Calvilia control panel, programs, zones, and outputs.
    /// </summary>
    public enum CalviLiaState
    {
        Panel_Enable = 0,
        Panel_Disable = 1,
        Panel_LowBattery = 2,
        Panel_PowerFailure = 3,
        Panel_Tamper = 4,
        Panel_AccessDenied = 5,
        Panel_PSTNFailure = 6,
        Panel_GSMFailure = 7,

        /// <summary>
        /// Zone values continue after the panel's last value, 7, so no number is shared between
        /// groups.
        /// </summary>
        Zone_Alarm = 8,
        Zone_Armed = 9,
        Zone_Disabled = 10,
        Zone_Isolated = 11,
        Zone_Normal = 12,
        Zone_Open = 13,
        Zone_Tamper = 14,
        Zone_Trouble = 15,
        Zone_Unknown = 16,

        /// <summary>
        /// Program values start at 17, right after the last zone value.
        /// </summary>
        Program_Alarm = 17,
        Program_Armed = 18,
        Program_Disabled = 19,
        Program_Disarmed = 20,
        Program_PartialSet = 21,
        Program_Unknown = 22
    }
}
