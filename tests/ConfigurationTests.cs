using System.Collections.Generic;
using TORDABEX.CalviLia.Common;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Configurations.Settings;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using TORDABEX.CalviLia.Common.Entities;
using Xunit;

namespace TORDABEX.CalviLia.Tests
{
    /// <summary>
    /// Settings from the host's keys and the configuration built from the panel's replies.
    /// </summary>
    public class ConfigurationTests
    {
        [Fact]
        public void SettingsTakeDefaultsAndThePanelIdIsTheIp()
        {
            // Only the IP and user code are given, so the port, pass phrase and module type
            // asserted below are the defaults that From fills in. With no PanelId key, the panel
            // id is expected to come from the IP.
            CalviLiaSettings settings = CalviLiaSettings.From(new Dictionary<string, string> { { "Ethernet_IP", "10.1.2.3" }, { "UserCode", "4321" } });

            Assert.Equal("10.1.2.3", settings.PanelId);
            Assert.Equal(10012, settings.Ethernet_Port);
            Assert.Equal("@ABCDEFGHIJKLMNO", settings.PassPhrase);
            Assert.Equal("4321", settings.UserCode);
            Assert.Equal(CommunicationModuleType.Ethernet, settings.CommunicationModuleType);

            // The enum-keyed overload with an explicit PanelId. The module type and port arrive as
            // strings and are expected to be parsed into the enum and an int.
            settings = CalviLiaSettings.From(new Dictionary<CalviLiaSettingsKey, string>
            {
                { CalviLiaSettingsKey.PanelId, "p" }, { CalviLiaSettingsKey.CommunicationModuleType, "RS232" }, { CalviLiaSettingsKey.Ethernet_Port, "99" }
            });
            Assert.Equal("p", settings.PanelId);
            Assert.Equal(CommunicationModuleType.RS232, settings.CommunicationModuleType);
            Assert.Equal(99, settings.Ethernet_Port);
        }

        [Fact]
        public void ZonesInUseGetNamesAndTheirSettingsAsProperties()
        {
            var inUse = new ZoneSettings(4) { ZoneStatusType = ZoneStatusType.Internal, ZoneCanBePartset = true };
            inUse.RelatedPrograms[1] = true;
            var conf = new CalviLiaUserConfiguration(null);

            // Names go by position. Zone 1 takes "Lobby". Zone 2 is Unknown and is expected to be
            // dropped, so "Spare" goes unused. Zone 3 has no name at index 2 and is expected to
            // get the generated "Zone 3".
            conf.AssignZones(new[] { inUse, new ZoneSettings(4) { ZoneStatusType = ZoneStatusType.Unknown }, inUse }, new[] { "Lobby", "Spare" });
            // The null name of program 2 is expected to leave that program out, so the keys are 1
            // and 3.
            conf.AssignPrograms(new[] { "North", null, "South" });

            Assert.Equal(new[] { 1, 3 }, conf.Zones.Keys);
            Assert.Equal("Lobby", conf.Zones[1].Name);
            Assert.Equal("Zone 3", conf.Zones[3].Name);
            // ZoneSettings(4) holds four related programs, and index 1, set above, is the second
            // one, which gives "False;True;False;False".
            Assert.Equal("False;True;False;False", conf.Zones[1].Properties["RelatedPrograms"]);
            Assert.Equal("True", conf.Zones[1].Properties["ZoneCanBePartset"]);
            Assert.Equal("False", conf.Zones[1].Properties["ZoneCannotBeExcluded"]);
            Assert.Equal(new[] { 1, 3 }, conf.Programs.Keys);
            Assert.Equal("South", conf.Programs[3].Name);
            Assert.Empty(conf.Outputs);
        }

        [Fact]
        public void BoolArrayIsSeparatedBySemicolons()
        {
            Assert.Equal("True;False;True", new[] { true, false, true }.ToSemicolonSeparatedArray());
            // A null array is expected to give an empty string, not an exception.
            Assert.Equal("", ((bool[])null).ToSemicolonSeparatedArray());
        }

        [Fact]
        public void EachModelHasItsOwnTypeIdAndSizes()
        {
            var sizes = new Dictionary<CalviLiaModelCodes, int[]>
            {
                { CalviLiaModelCodes.TP8_88, new[] { 8, 8 } }, { CalviLiaModelCodes.TP8_88P, new[] { 8, 8 } },
                { CalviLiaModelCodes.TP8_88PE, new[] { 8, 16 } }, { CalviLiaModelCodes.TP20_440, new[] { 16, 4 } }
            };
            var ids = new HashSet<int>();
            foreach (var size in sizes)
            {
                ICalviLiaModel model = CalviLiaModel.GetModel(size.Key);
                // Looking up by model code and by type id must give the same instance. HashSet.Add
                // returns false on a repeat, so the assertion below fails if two models share a
                // type id.
                Assert.Same(model, CalviLiaModel.GetModel(model.ControlPanelTypeId));
                Assert.Equal(size.Value, new int[] { model.ZonesQuantity, model.ProgramsQuantity });
                Assert.True(ids.Add(model.ControlPanelTypeId));
            }
        }
    }
}
