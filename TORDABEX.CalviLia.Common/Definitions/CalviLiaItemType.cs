using TORDABEX.CalviLia.Common.Entities;

namespace TORDABEX.CalviLia.Common.Definitions
{
    /// <summary>
    /// Enumeration of the type of element Calvilia: control panel, programs, zones, outputs.
    /// </summary>
    public enum CalviLiaItemType
    {
        /// <summary>
        /// Calvilia control panel
        /// </summary>
        Panel = 1,

        /// <summary>
        /// Programs with or without period
        /// </summary>
        Program = 2,

        /// <summary>
        /// Control Panel zones.
        /// </summary> 
        Zone = 3,

        /// <summary>
        /// Control Panel outputs.
        /// </summary> 
        Output = 4
    }
}
