namespace TORDABEX.CalviLia.Communications.Protocol
{
    /// <summary>
    /// The command byte that follows the item id in the data of the specific commands.
    /// </summary>
    public static class ProtocolCommands
    {
        /// <summary>
        /// Arming, disarming or bypass of program.
        /// </summary>
        public enum ProgramCommands : byte
        {
            Disarm = 0,
            Arm = 1,
            Bypass = 2
        }

        /// <summary>
        /// Isolation or Reintegration of the zone.
        /// </summary>
        public enum ZoneCommands : byte
        {
            Reintegrate = 0,
            Isolate = 1
        }
    }
}
