using System.Linq;

namespace TORDABEX.CalviLia.Common.Logging
{
    /// <summary>
    /// Sources to use in the PluginLogger class
    /// </summary>
    public enum LogSources
    {
        /// <summary>
        /// Messages from the communication module over Ethernet
        /// </summary>
        EthernetModule = 0,

        /// <summary>
        /// Log taken from the CalviLia's License file
        /// </summary>
        CalviLiaLicense = 1,

        /// <summary>
        /// Initial test message log
        /// </summary>
        CalviLiaLogger = 2,

        /// <summary>
        /// Background process overall log entries
        /// </summary>
        MilestonePlugin_Background = 3,

        /// <summary>
        /// XProtect Management Client general messages
        /// </summary>
        MilestonePlugin_Admin = 4,

        /// <summary>
        /// Plugin settings log entries
        /// </summary>
        CalviLiaSettings = 5,

        /// <summary>
        /// Entries from the CalviLia Manager (alarm panel configurations)
        /// </summary>
        CalviLiaManager = 6,

        /// <summary>
        /// Entries from the CalviLia Event system
        /// </summary>
        CalviLiaEvents = 7,

        /// <summary>
        /// XProtect Smart Client general messages
        /// </summary>
        MilestonePlugin_Client = 8,

        /// <summary>
        /// Requests and replies exchanged with the panel by the communication modules
        /// </summary>
        Remoting = 9,
    }
}
