/*
 * Declares what a connection to one panel offers: Init with the panel's settings, Stop, and a set
 * of requests. Each request takes the user code and gives back the panel's reply as a Handshake or
 * Handshakes. Most of them also return a bool.
 */
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Communications.Protocol;

namespace TORDABEX.CalviLia.Communications.Modules
{
    /// <summary>
    /// Contract for the connection to one panel and the requests sent over it.
    /// </summary>
    public interface ICommModule
    {
        void Init(CalviLiaSettings settings);
        void Stop();

        bool RequestForGeneralStatus(string userCode, out Handshake handshake);
        /// <summary>
        /// This is the only request that returns Handshakes. The command defaults to the detailed
        /// zone status. GetBytesPerZone gives the bytes per zone in the reply for each of the two
        /// zone status commands.
        /// </summary>
        Handshakes RequestForDetailedZoneStatus(string userCode, short fromZoneId, short toZoneId, ProtocolCommandsForRequests command = ProtocolCommandsForRequests.RequestForDetailedZoneStatus);
        bool RequestForProgramStatus(string userCode, short fromProgramId, short toProgramId, out Handshake handshake);
        bool RequestForEventSynchronization(string userCode, out Handshake handshake);
        bool RequestForClock(string userCode, out Handshake handshake);
        bool RequestForInputExpansionStatus(string userCode, short fromExpansionId, short toExpansionId, out Handshake handshake);
        /// <summary>
        /// The program and zone commands also hand back a text message beside the handshake.
        /// </summary>
        bool SendCommandToProgram(string userCode, short programId, ProtocolCommands.ProgramCommands command, out Handshake handshake, out string message);
        bool SendCommandToZone(string userCode, short zoneId, ProtocolCommands.ZoneCommands command, out Handshake handshake, out string message);
        /// <summary>
        /// The settings and description requests return their Handshake directly, with no bool.
        /// </summary>
        Handshake RequestForZoneSettings(string userCode, short fromZoneId, short toZoneId);
        Handshake RequestForZoneDescription(string userCode, short fromZoneId, short toZoneId);
        Handshake RequestForProgramDescription(string userCode, short fromProgramId, short toProgramId);
    }
}
