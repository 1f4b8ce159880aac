using System;

namespace TORDABEX.CalviLia.Common.Configurations
{
    /// <summary>
    /// Enumerates the supported zone types.
    /// </summary>
    public enum ZoneType
    {
        /// <summary>
        /// Normally closed, normally open, balanced interface based.
        /// </summary>
        MagneticContact = 2,

        /// <summary>
        /// 1, 2 or 4 discrimination levels or pulses, relay or open collector.
        /// </summary>
        SeismicDetector = 3, 

        /// <summary>
        /// Normally Closed or Double balanced with tamper
        /// </summary>
        PanicButton = 4,
        
        /// <summary>
        /// Transmission of alarms transmited by the ECC8/VOLUME tx, by only one zone for every unit.
        /// </summary>
        Volume = 5
    }
}
