namespace TORDABEX.CalviLia.Common.Configurations
{
    /// <summary>
    /// Communciation module types supported.
    /// </summary>
    public enum CommunicationModuleType
    {
        /// <summary>
        /// Un/der LAN: Unshielded/Shielded Twisted Pair
        /// </summary>
        Ethernet = 0,

        /// <summary>
        /// Reccomended Standard 232 (Up to 15m, 1 device) 
        /// </summary>
        RS232 = 1
    }
}
