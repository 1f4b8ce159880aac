using System;
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Configurations.Settings;

namespace TORDABEX.CalviLia.Common.Configurations
{
    /// <summary>
    /// Settings of one panel, built from the key/value pairs that the host keeps.
    /// </summary>
    public class CalviLiaSettings
    {
        /// <summary>
        /// The application settings shared by every panel (defaults and DevMode_ values).
        /// </summary>
        internal static CommonSettings Default
        {
            get { return CommonSettings.Default; }
        }

        public string PanelId { get; set; }

        public string Ethernet_IP { get; set; }

        public short Ethernet_Port { get; set; }

        public string RS232_PortName { get; set; }

        public CommunicationModuleType CommunicationModuleType { get; set; }

        public string PassPhrase { get; set; }

        public string UserCode { get; set; }

        /// <summary>
        /// The model that the panel reported, set by CalviLiaManager.UpdateConfiguration.
        /// </summary>
        public ICalviLiaModel CalviLiaModel { get; set; }

        /// <summary>
        /// A key that is absent takes the default of CommonSettings where it has one; an absent
        /// PanelId is the Ethernet_IP.
        /// </summary>
        public static CalviLiaSettings From(Dictionary<CalviLiaSettingsKey, string> dic)
        {
            string Get(CalviLiaSettingsKey key, string defaultValue = null)
            {
                return dic.TryGetValue(key, out string value) ? value : defaultValue;
            }

            var settings = new CalviLiaSettings
            {
                Ethernet_IP = Get(CalviLiaSettingsKey.Ethernet_IP),
                Ethernet_Port = short.Parse(Get(CalviLiaSettingsKey.Ethernet_Port, Default.Ethernet_Port.ToString())),
                RS232_PortName = Get(CalviLiaSettingsKey.RS232_PortName),
                CommunicationModuleType = (CommunicationModuleType)Enum.Parse(typeof(CommunicationModuleType),
                    Get(CalviLiaSettingsKey.CommunicationModuleType, CommunicationModuleType.Ethernet.ToString())),
                PassPhrase = Get(CalviLiaSettingsKey.PassPhrase, Default.PassPhrase),
                UserCode = Get(CalviLiaSettingsKey.UserCode, Default.UserCode)
            };
            settings.PanelId = Get(CalviLiaSettingsKey.PanelId, settings.Ethernet_IP);
            return settings;
        }

        /// <summary>
        /// The keys are the names of CalviLiaSettingsKey.
        /// </summary>
        public static CalviLiaSettings From(Dictionary<string, string> dic)
        {
            var byKey = new Dictionary<CalviLiaSettingsKey, string>();
            foreach (var pair in dic)
            {
                byKey[(CalviLiaSettingsKey)Enum.Parse(typeof(CalviLiaSettingsKey), pair.Key)] = pair.Value;
            }
            return From(byKey);
        }
    }
}
