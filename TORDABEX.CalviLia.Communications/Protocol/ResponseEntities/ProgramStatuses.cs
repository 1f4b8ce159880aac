/*
 * Lists program states with codes running from 0x00 to 0x07 without gaps. A status byte above 0x07
 * has no named member.
 */
namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
    internal enum ProgramStatuses
    {
        ProgramInStandBy = 0x00,
        ArmingPhase_ExclusionTimeRunning = 0x01,
        ArmingPhase_ExitTimeRunning = 0x02,
        ProgramArmed = 0x03,
        EndOfByPass = 0x04,
        ProgramPartset = 0x05,
        EndOfByPass_SignalingActive = 0x06,
        ProgramDisconnected = 0x07
    }
}
