using System;

namespace TORDABEX.CalviLia.Common.Configurations.Settings
{
    /// <summary>
    /// Enumerates the settings key for Calvilia Panel.
    /// </summary>
    public enum CalviLiaSettingsKey
    {
        /// <summary>
        /// Identifies the panel these settings belong to. Members carry no explicit values, so each
        /// takes its declaration position; insert new keys only at the end if stored values are the
        /// ordinals.
        /// </summary>
        PanelId,

        /// <summary>
        /// The IP 
        /// </summary>
        Ethernet_IP,

        /// <summary>
        /// The UDP port to communicate with the panel via Ethernet
        /// </summary>
        Ethernet_Port, 

        /// <summary>
        /// Id port name to comunicate with the panel via RS232
        /// </summary>
        RS232_PortName,

        /// <summary>
        /// Type of the communication module used to communicate with the panel
        /// </summary>
        CommunicationModuleType,

        /// <summary>
        /// CalviLia password of at least 4 figures
        /// </summary>
        PassPhrase,

        /// <summary>
        /// Panel user code
        /// </summary>
        UserCode,

        /// <summary>
        /// Zone and program ids array separated by commas that are associated with an output
        /// </summary>
        ProgramZoneOutputId,

        /// <summary>
        /// DateTime of the last sync against the panel.
        /// </summary>
        LastTimeStampUpdate,

        /// <summary>
        /// ProgramIds that are related to another program
        /// </summary>
        RelatedPrograms,

        /// <summary>
        /// Stores the type of a zone.
        /// </summary>
        ZoneType,

        /// <summary>
        /// Stores the status type of a zone.
        /// </summary>
        ZoneStatusType,

        /// <summary>
        /// Related zones
        /// </summary>
        CommonZone,


        /// <summary>
        /// Zone settings with no description here; like the keys above, they rely on implicit
        /// numbering, so reordering would shift every later value.
        /// </summary>
        CoincidingZone,
        ZoneCanBePartset,
        ZoneCannotBeExcluded
    }
}
