using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Configurations.Settings;
using TORDABEX.CalviLia.Common.Entities;

namespace TORDABEX.CalviLia.Common.Configurations.UserConfiguration
{
    /// <summary>
    /// The programs, zones and outputs read from one panel, keyed by their 1-based ids. The
    /// settings stay private, so the serialized configuration holds neither the pass phrase nor
    /// the user code.
    /// </summary>
    public class CalviLiaUserConfiguration
    {
        private readonly CalviLiaSettings _settings;

        public CalviLiaUserConfiguration(CalviLiaSettings settings)
        {
            _settings = settings;
        }

        public IDictionary<int, IItemData> Programs { get; } = new Dictionary<int, IItemData>();

        public IDictionary<int, IItemData> Zones { get; } = new Dictionary<int, IItemData>();

        /// <summary>
        /// Nothing reads outputs from the panel, so this stays empty.
        /// </summary>
        public IDictionary<int, IItemData> Outputs { get; } = new Dictionary<int, IItemData>();

        /// <summary>
        /// A program without a description is left out.
        /// </summary>
        public void AssignPrograms(string[] descriptions)
        {
            for (int i = 0; i < descriptions.Length; i++)
            {
                if (descriptions[i] != null)
                {
                    Programs[i + 1] = new ItemData(i + 1, descriptions[i]);
                }
            }
        }

        /// <summary>
        /// A zone whose status type is Unknown is not in use and is left out; a zone past the
        /// end of the descriptions gets the default zone name.
        /// </summary>
        public void AssignZones(ZoneSettings[] settings, string[] descriptions)
        {
            for (int i = 0; i < settings.Length; i++)
            {
                ZoneSettings zone = settings[i];
                if (zone.ZoneStatusType == ZoneStatusType.Unknown) continue;

                descriptions.Get(i, out string name);
                var item = new ItemData(i + 1, name ?? string.Format(CalviLiaSettings.Default.DevMode_DefaultZoneName, i + 1));
                item.Properties[CalviLiaSettingsKey.ZoneStatusType.ToString()] = zone.ZoneStatusType.ToString();
                item.Properties[CalviLiaSettingsKey.RelatedPrograms.ToString()] = zone.RelatedPrograms.ToSemicolonSeparatedArray();
                item.Properties[CalviLiaSettingsKey.CommonZone.ToString()] = zone.CommonZone.ToString();
                item.Properties[CalviLiaSettingsKey.CoincidingZone.ToString()] = zone.CoincidingZone.ToString();
                item.Properties[CalviLiaSettingsKey.ZoneCanBePartset.ToString()] = zone.ZoneCanBePartset.ToString();
                item.Properties[CalviLiaSettingsKey.ZoneCannotBeExcluded.ToString()] = zone.ZoneCannotBeExcluded.ToString();
                Zones[i + 1] = item;
            }
        }
    }
}
