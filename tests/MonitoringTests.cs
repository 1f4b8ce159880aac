using System.Linq;
using System.Threading;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using TORDABEX.CalviLia.Common.Definitions;
using TORDABEX.CalviLia.Communications;
using TORDABEX.CalviLia.Communications.Modules;
using TORDABEX.CalviLia.Communications.Protocol.ResponseEntities;
using Xunit;

namespace TORDABEX.CalviLia.Tests
{
    /// <summary>
    /// Start: the listener's events, and the state mapping they rest on.
    /// </summary>
    public class MonitoringTests
    {
        private static CalviLiaManager Manager => CalviLiaManager.Instance;

        [Fact]
        public void StartQueuesTheStatesAndEachChange()
        {
            using (var panel = new TestPanel())
            {
                CalviLiaUserConfiguration conf = panel.UpdateConfiguration();
                // The message goes to Assert.True so that a failed Start shows its reason.
                Assert.True(Manager.Start(panel.Id, conf, out string message), message);
                RecordingEventSender sender = panel.Sender;

                sender.WaitFor(m => m.MessageId == CalviLiaState.Program_Disarmed && m.ItemId == 3, "the initial program states");
                IntraSystemsMessage hall = sender.WaitFor(m => m.MessageId == CalviLiaState.Zone_Normal && m.ItemId == 2, "the initial zone states");
                Assert.Equal(CalviLiaItemType.Zone, hall.Source);
                Assert.Equal("Hall", hall.ItemDescription);
                Assert.Equal(panel.Id, hall.PanelId);
                // Hall, zone 2, belongs to program 1 alone among the first three programs, and the
                // relation array holds 32 entries.
                Assert.Equal(new[] { true, false, false }, hall.RelatedProgramsToZone.Take(3));
                Assert.Equal(32, hall.RelatedProgramsToZone.Length);
                // Exactly one message comes from the panel itself: a Panel_Enable whose
                // description is the panel id.
                IntraSystemsMessage enable = sender.Messages.Single(m => m.Source == CalviLiaItemType.Panel);
                Assert.Equal(CalviLiaState.Panel_Enable, enable.MessageId);
                Assert.Equal(panel.Id, enable.ItemDescription);
                // Zone 4 is not in use and program 4 has no name: neither is configured.
                Assert.DoesNotContain(sender.Messages, m => m.ItemId == 4);
                // The count is taken after the initial states, so each of the three changes below
                // must add exactly one message.
                int initial = sender.Messages.Length;

                panel.StandIn.Send("zone 2 alarm");
                sender.WaitFor(m => m.MessageId == CalviLiaState.Zone_Alarm && m.ItemId == 2, "Zone_Alarm");
                Manager.SendCommandToProgram(panel.Id, "123456", "2", "Arm", out _, out _);
                sender.WaitFor(m => m.MessageId == CalviLiaState.Program_Armed && m.ItemId == 2, "Program_Armed");
                Manager.SendCommandToZone(panel.Id, "123456", "3", "Isolate", out _, out _);
                sender.WaitFor(m => m.MessageId == CalviLiaState.Zone_Isolated && m.ItemId == 3, "Zone_Isolated");
                Assert.Equal(initial + 3, sender.Messages.Length);

                panel.StandIn.Kill();
                sender.WaitFor(m => m.MessageId == CalviLiaState.Panel_Disable, "Panel_Disable");
            }
        }

        /// <summary>
        /// A flag is queued each time it turns on. Low battery is queued once, tamper again after
        /// going off and back on, and power failure, never turned on, not at all.
        /// </summary>
        [Fact]
        public void PanelFlagsAreQueuedWhenTheyTurnOnUntilStop()
        {
            using (var panel = new TestPanel())
            {
                Assert.True(Manager.Start(panel.Id, panel.UpdateConfiguration(), out _));
                RecordingEventSender sender = panel.Sender;
                sender.WaitFor(m => m.MessageId == CalviLiaState.Panel_Enable, "Panel_Enable");

                panel.StandIn.Send("panel lowbattery on");
                panel.StandIn.Send("panel tamper on");
                sender.WaitFor(m => m.MessageId == CalviLiaState.Panel_Tamper, "Panel_Tamper");
                panel.StandIn.Send("panel tamper off");
                panel.StandIn.Send("panel gsm on");
                sender.WaitFor(m => m.MessageId == CalviLiaState.Panel_GSMFailure, "Panel_GSMFailure");
                panel.StandIn.Send("panel tamper on");
                // A second Panel_Tamper proves the tamper flag is queued again after it went off
                // and came back on.
                StandIn.Wait(() => sender.Messages.Count(m => m.MessageId == CalviLiaState.Panel_Tamper) == 2, "the second Panel_Tamper");

                Assert.Single(sender.Messages, m => m.MessageId == CalviLiaState.Panel_LowBattery);
                Assert.DoesNotContain(sender.Messages, m => m.MessageId == CalviLiaState.Panel_PowerFailure);

                // A listener still running would queue Panel_Disable once the connection is closed.
                Manager.Stop(panel.Id);
                // The 2.5 seconds give a listener that kept running time to act before Pending is
                // checked.
                Thread.Sleep(2500);
                Assert.Equal(0, sender.Pending);
            }
        }

        /// <summary>
        /// An unregistered id makes Start return false, with the id in its message.
        /// </summary>
        [Fact]
        public void StartOfAnUnknownPanelGivesFalse()
        {
            Assert.False(Manager.Start("nowhere", new CalviLiaUserConfiguration(null), out string message));
            Assert.Contains("nowhere", message);
        }

        /// <summary>
        /// Each case is two detailed-status bytes, with bits as decoded in ProtocolTests. Input
        /// alarm (bit 1 of the first byte) and 24-hour alarm (bit 6 of the second) both give
        /// Zone_Alarm. Tamper wins over masking, power failure trouble over isolation, and
        /// isolation over an open input. A pre-alarm alone on an active, learned zone still counts
        /// as normal.
        /// </summary>
        [Theory]
        [InlineData(0x02, 0x00, CalviLiaState.Zone_Alarm)]
        [InlineData(0x00, 0x40, CalviLiaState.Zone_Alarm)]
        [InlineData(0x08, 0x01, CalviLiaState.Zone_Tamper)]
        [InlineData(0x01, 0x04, CalviLiaState.Zone_Trouble)]
        [InlineData(0x01, 0x08, CalviLiaState.Zone_Isolated)]
        [InlineData(0xC0, 0x08, CalviLiaState.Zone_Open)]
        [InlineData(0xC0, 0x10, CalviLiaState.Zone_Normal)]
        public void ZoneStateFollowsItsPriority(byte first, byte second, CalviLiaState expected)
        {
            var status = CommandResponseBase.Create<ZoneExtendedStatusResponse>(new[] { first, second });

            Assert.Equal(expected, EthernetCommModuleListener.GetZoneState((ZoneExtendedStatus)status.ZonesExtendedStatuses[0]));
        }

        /// <summary>
        /// 0x23 differs from the Armed byte 0x03 only by 0x20, and that bit alone turns the state
        /// into Program_Alarm. 0x09 matches no known state, so it maps to Program_Unknown.
        /// </summary>
        [Theory]
        [InlineData(0x23, CalviLiaState.Program_Alarm)]
        [InlineData(0x03, CalviLiaState.Program_Armed)]
        [InlineData(0x05, CalviLiaState.Program_PartialSet)]
        [InlineData(0x07, CalviLiaState.Program_Disabled)]
        [InlineData(0x01, CalviLiaState.Program_Disarmed)]
        [InlineData(0x09, CalviLiaState.Program_Unknown)]
        public void ProgramStateFollowsItsStatus(byte status, CalviLiaState expected)
        {
            var program = CommandResponseBase.Create<ProgramStatusResponse>(new[] { status }).ProgramStatuses[0];

            Assert.Equal(expected, EthernetCommModuleListener.GetProgramState(program));
        }
    }
}
