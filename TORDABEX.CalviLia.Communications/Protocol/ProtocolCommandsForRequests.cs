namespace TORDABEX.CalviLia.Communications.Protocol
{
    /// <summary>
    /// Values are protocol command codes and are not in declaration order: detailed zone status II
    /// is 30 but is listed after 15. The gap at 31 has no member. Unknown is 0xFF, outside every
    /// defined code, so every value fits in one byte. Members from 16 to 22 are the specific
    /// commands that change panel state rather than read it. Members from 32 up read the panel's
    /// own settings and descriptions for automatic identification. When adding a member, check
    /// that its code is not already taken, because the compiler will not reject a duplicate.
    /// </summary>
    public enum ProtocolCommandsForRequests
    {
        /// <summary>
        /// Requests the general status.
        /// </summary>
        RequestForGeneralStatus = 1,

        /// <summary>
        /// Requests the zone status.
        /// </summary>
        RequestForZoneStatus = 2,

        /// <summary>
        /// Requests the program status.
        /// </summary>
        RequestForProgramStatus = 3,

        /// <summary>
        /// Requests the remote control status.
        /// </summary>
        RequestForRemoteControlStatus = 4,

        /// <summary>
        /// Requests the timer status.
        /// </summary>
        RequestForTimerStatus = 5,

        /// <summary>
        /// Requests the event download synchronization.
        /// </summary>
        RequestForEventDownloadSyncronization = 6,

        /// <summary>
        /// Requests the previous event.
        /// </summary>
        RequestForPreviousEvents = 7,

        /// <summary>
        /// Requests the clock.
        /// </summary>
        RequestForClock = 8,

        /// <summary>
        /// Requests the console status.
        /// </summary>
        RequestForConsoleStatus = 9,

        /// <summary>
        /// Requests the keypoint status.
        /// </summary>
        RequestForKeypointStatus = 10,

        /// <summary>
        /// Requests the output expansion status.
        /// </summary>
        RequestForOutputExpansionStatus = 11,

        /// <summary>
        /// Requests the wireless module status.
        /// </summary>
        RequestForWirelessModuleStatus = 12,

        /// <summary>
        /// Requests the gsm communicator status.
        /// </summary>
        RequestForGSMCommunicatorStatus = 13,

        /// <summary>
        /// Requests the input expansion status.
        /// </summary>
        RequestForInputExpansionStatus = 14,

        /// <summary>
        /// Requests the detailed zone status.
        /// </summary>
        RequestForDetailedZoneStatus = 15,

        /// <summary>
        /// Requests the detailed zone status II.
        /// </summary>
        RequestForDetailedZoneStatusII = 30,

        /// <summary>
        /// Requests for virtual console viewing.
        /// </summary>
        RequestForVirtualConsoleViewing = 21,

        /// <summary>
        /// Requests the bus siren status.
        /// </summary>
        RequestForBusSirenStatus = 23,

        /// <summary>
        /// Requests the control panel status.
        /// </summary>
        RequestForControlPanelStatus = 24,

        /// <summary>
        /// Requests the wireless siren status.
        /// </summary>
        RequestForWirelessSirenStatus = 25,

        /// <summary>
        /// Requests the wireless console status.
        /// </summary>
        RequestForWirelessConsoleStatus = 26,

        /// <summary>
        /// Requests for output expansions.
        /// </summary>
        RequestForOutputExpansions = 27,

        /// <summary>
        /// Requests the event download synchronization index.
        /// </summary>
        RequestForEventDownloadSynchronizationWithIndex = 28,

        /// <summary>
        /// Requests for previous events in binary format.
        /// </summary>
        RequestForPreviousEventsInBinaryFormat = 29,

        //Specific commands - Below

        /// <summary>
        /// Arming, disarming or bypass of program
        /// </summary>
        Arming_Disarming_Bypass_OfProgram = 16,

        /// <summary>
        /// Isolation or Reintegration of the zone.
        /// </summary>
        IsolationReintegrationOfZone = 17,

        /// <summary>
        /// Activation or deactivation of remote control.
        /// </summary>
        Activation_Deactivation_OfRemoteControls = 18,

        /// <summary>
        /// Timer block.
        /// </summary>
        TimerBlock = 19,

        /// <summary>
        /// Clock change.
        /// </summary>
        ClockModificationRequest = 20,

        /// <summary>
        /// Sends keys on virtual console.
        /// </summary>
        SendKeysOnTheVirtualConsole = 22,

        //Automatic Identification Settings of the Control Panel
        /// <summary>
        /// Requests the zone settings.
        /// </summary>
        RequestForZoneSettings = 32,

        /// <summary>
        /// Requests the zone description.
        /// </summary>
        RequestForZoneDescription = 33,

        /// <summary>
        /// Requests the program description.
        /// </summary>
        RequestForProgramDescription = 34,

        /// <summary>
        /// Requests for code description.
        /// </summary>
        RequestForCodeDescription = 35,

        /// <summary>
        /// Requests for key/RFID description.
        /// </summary>
        RequestForKey_RFID_Description = 36,

        /// <summary>
        /// Requests for wireless key description.
        /// </summary>
        RequestForWirelessKeyDescription = 37,

        /// <summary>
        /// Request for remote control description.
        /// </summary>
        RequestForRemoteControlDescription = 38,

        /// <summary>
        /// The unknown request.
        /// </summary>
        Unknown = 0xFF
    }
}
