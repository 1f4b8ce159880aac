using CalviLiaExample;
using System;
using System.Linq;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using TORDABEX.CalviLia.Communications;
using TORDABEX.CalviLia.Communications.Protocol;
using TORDABEX.CalviLia.Communications.Protocol.ResponseEntities;
using Xunit;

namespace TORDABEX.CalviLia.Tests
{
    /// <summary>
    /// The jobs of CalviLiaManager against the panel stand-in.
    /// </summary>
    public class ManagerTests
    {
        /// <summary>
        /// Every call goes to the one shared instance, so a panel id registered in one test stays
        /// visible to later tests until Stop removes it.
        /// </summary>
        private static CalviLiaManager Manager => CalviLiaManager.Instance;

        /// <summary>
        /// Registers a panel at 127.0.0.1:port, whatever listens there.
        /// </summary>
        private static void InitAt(string id, int port)
        {
            // The port goes in as text alongside the other key/value settings. The assertion
            // requires Init to report success even when nothing listens on the port yet, and the
            // unreachable and split cases depend on that.
            var settings = CalviLiaSettings.From(new System.Collections.Generic.Dictionary<string, string> { { "Ethernet_IP", "127.0.0.1" }, { "Ethernet_Port", port.ToString() }, { "PanelId", id } });
            Manager.Init(id, settings, new RecordingEventSender(), out string message);
            Assert.Equal("Panel " + id + " initialized ok.", message);
        }

        [Fact]
        public void InitOverEthernetConnectsAndSecondInitOnlyReports()
        {
            using (var panel = new TestPanel())
            {
                Assert.Equal("Panel " + panel.Id + " initialized ok.", panel.InitMessage);
                // Waiting for the logged connection keeps the single-Connected check below from
                // passing only because the connect is still pending.
                panel.StandIn.WaitFor("Connected");

                Manager.Init(panel.Id, panel.Settings, new RecordingEventSender(), out string message);

                Assert.Equal("Panel " + panel.Id + " is already initialized.", message);
                // The IV reached the stand-in: it deciphers the request and the reply comes back.
                Assert.True(Manager.RequestForGeneralStatus(panel.Id, out Handshake handshake));
                Assert.Single(panel.StandIn.Lines, l => l == "Connected");
            }

            // A panel that can't be reached at Init is connected once it listens.
            int port = StandIn.FreePort();
            try
            {
                InitAt("unreachable", port);
                using (var standIn = new StandIn(port: port))
                {
                    standIn.WaitFor("Connected");
                    Assert.True(Manager.RequestForGeneralStatus("unreachable", out Handshake handshake));
                }
            }
            finally
            {
                // This runs even when an assertion fails, so the id does not stay registered in
                // the shared manager.
                Manager.Stop("unreachable");
            }
        }

        [Fact]
        public void InitOverRS232TalksOverTheSerialLine()
        {
            using (var panel = new TestPanel("TP20_440", serial: true))
            {
                Assert.Equal("Panel " + panel.Id + " initialized ok.", panel.InitMessage);
                CalviLiaUserConfiguration conf = panel.UpdateConfiguration();
                // Zone 4 is missing from the keys because the panel does not use it, so the
                // configured zones are 1, 2, 3 and 5.
                Assert.Equal(new[] { 1, 2, 3, 5 }, conf.Zones.Keys.OrderBy(k => k));

                Assert.True(Manager.SendCommandToProgram(panel.Id, "123456", "1", "Arm", out ProtocolCommandsForResponses response, out _));
                Assert.Equal(ProtocolCommandsForResponses.Ack, response);

                Assert.True(Manager.Start(panel.Id, conf, out _));
                // The Arm sent before Start has to appear as Program_Armed for program 1 from the
                // listener started afterwards, tagged with this panel's id.
                panel.Sender.WaitFor(m => m.MessageId == Common.Definitions.CalviLiaState.Program_Armed && m.ItemId == 1 && m.PanelId == panel.Id, "Program_Armed over RS232");
                panel.StandIn.Send("zone 2 alarm");
                panel.Sender.WaitFor(m => m.MessageId == Common.Definitions.CalviLiaState.Zone_Alarm && m.ItemId == 2, "Zone_Alarm over RS232");
            }
        }

        /// <summary>
        /// Bytes that reach the serial line before a request must not be taken for the reply. The
        /// general status exchange that follows still has to complete with a handshake marked Ok.
        /// </summary>
        [Fact]
        public void StrayBytesOnTheSerialLineAreNotTakenForTheReply()
        {
            using (var panel = new TestPanel("TP20_440", serial: true))
            {
                System.IO.File.WriteAllBytes(System.IO.Path.GetDirectoryName(panel.StandIn.SerialPath) + "/panel", new byte[] { 0x00, 0x00, 0x04, 0x00, 0x9a, 0x3c });
                // This gives the stray bytes time to reach the manager's side before the request
                // goes out.
                System.Threading.Thread.Sleep(300);

                Assert.True(Manager.RequestForGeneralStatus(panel.Id, out Handshake handshake));
                Assert.True(handshake.Ok);
            }
        }

        /// <summary>
        /// Reads the model, zones and programs of a TP20_440, hands them to the saver and the
        /// console progress, and checks that large ranges are fetched in batches.
        /// </summary>
        [Fact]
        public void UpdateConfigurationReadsModelZonesAndProgramsInBatches()
        {
            using (var panel = new TestPanel("TP20_440"))
            {
                var saver = new ConfigurationSaver();
                using (var console = new ConsoleCapture())
                {
                    // On success the message is just ok, and the model is the one the panel
                    // reports. The same model object is also stored in the panel's settings.
                    Assert.True(Manager.UpdateConfiguration(panel.Id, saver, out CalviLiaUserConfiguration conf, out ICalviLiaModel model, out string message));

                    Assert.Equal("ok", message);
                    Assert.Equal(CalviLiaModelCodes.TP20_440, model.ModelCode);
                    Assert.Same(model, panel.Settings.CalviLiaModel);
                    // Zones come back with their panel descriptions. Zone 1 is Direct, and its
                    // related programs start with programs 1 and 2 but not 3.
                    Assert.Equal(new[] { "Front door", "Hall", "Office", "Server room" }, conf.Zones.OrderBy(z => z.Key).Select(z => z.Value.Name));
                    Assert.Equal("Direct", conf.Zones[1].Properties["ZoneStatusType"]);
                    Assert.StartsWith("True;True;False;", conf.Zones[1].Properties["RelatedPrograms"]);
                    // Program 3 has no name but zone 3 refers to it; program 4 has neither.
                    Assert.Equal(new[] { "Ground floor", "First floor", "Program 3" }, conf.Programs.OrderBy(p => p.Key).Select(p => p.Value.Name));
                    // The saver must receive the very zones dictionary that is returned, be told
                    // the manager is the caller, and finish with success. The console must show
                    // the last item, zone 5, at 100%.
                    Assert.Same(conf.Zones, saver.Zones);
                    Assert.Same(Manager, saver.Caller);
                    Assert.True(saver.FinishedOk);
                    Assert.Contains("Item Save process ended: 100% - zone 5 'Server room'", console.Text);
                }
                // 16 zones of 8 bytes: 15 and 1; descriptions up to the last zone in use (5): 4 and 1.
                Assert.Contains("RequestForZoneSettings [0x01 0x00 0x0F 0x00 ] -> Ack", panel.StandIn.Lines);
                Assert.Contains("RequestForZoneSettings [0x10 0x00 0x10 0x00 ] -> Ack", panel.StandIn.Lines);
                // Each description takes 30 bytes, so four fill 120. Zones 1 to 4 go first and
                // this second request asks for zone 5 alone. The four program descriptions fit in
                // a single request.
                Assert.Contains("RequestForZoneDescription [0x05 0x00 0x05 0x00 ] -> Ack", panel.StandIn.Lines);
                Assert.Contains("RequestForProgramDescription [0x01 0x00 0x04 0x00 ] -> Ack", panel.StandIn.Lines);
            }
        }

        [Fact]
        public void UpdateConfigurationOfAModelThatCantBeQueriedTakesItsDefaults()
        {
            using (var panel = new TestPanel("TP8_88"))
            {
                CalviLiaUserConfiguration conf = panel.UpdateConfiguration();

                Assert.Equal(Enumerable.Range(1, 8).Select(i => "Z_0" + i), conf.Zones.OrderBy(z => z.Key).Select(z => z.Value.Name));
                Assert.Equal("NormallyClosed", conf.Zones[8].Properties["ZoneStatusType"]);
                Assert.Equal(Enumerable.Range(1, 8).Select(i => "P_0" + i), conf.Programs.OrderBy(p => p.Key).Select(p => p.Value.Name));
                Assert.DoesNotContain(panel.StandIn.Lines, l => l.StartsWith("RequestForZoneSettings"));
            }
        }

        /// <summary>
        /// An id that was never registered makes UpdateConfiguration return false, with a null
        /// configuration and a message naming the id. A model code of 0 is refused by GetModel with
        /// ArgumentException.
        /// </summary>
        [Fact]
        public void UpdateConfigurationOfAnUnknownPanelReportsIt()
        {
            Assert.False(Manager.UpdateConfiguration("nowhere", new ConfigurationSaver(), out CalviLiaUserConfiguration conf, out ICalviLiaModel model, out string message));
            Assert.Null(conf);
            Assert.Contains("nowhere", message);
            Assert.Throws<ArgumentException>(() => CalviLiaModel.GetModel(0));
        }

        [Fact]
        public void StopClosesTheConnectionAndUnknownIdIsLogged()
        {
            using (var panel = new TestPanel())
            using (var console = new ConsoleCapture())
            {
                panel.StandIn.WaitFor("Connected");
                Manager.Stop(panel.Id);
                panel.StandIn.WaitFor("Disconnected");

                Manager.Stop(panel.Id);
                Assert.Contains("Panel '" + panel.Id + "' doesn't exist", console.Text);
                Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => Manager.RequestForClock(panel.Id, out _));
            }
        }

        /// <summary>
        /// StopAllPanels must end both connections in one call, without either id being stopped by
        /// name.
        /// </summary>
        [Fact]
        public void StopAllPanelsEndsEveryConnection()
        {
            using (var first = new TestPanel())
            using (var second = new TestPanel())
            {
                Manager.StopAllPanels();

                first.StandIn.WaitFor("Disconnected");
                second.StandIn.WaitFor("Disconnected");
            }
        }

        [Fact]
        public void GeneralStatusGivesTheModelAndFlags()
        {
            using (var panel = new TestPanel("TP8_88PE"))
            {
                panel.StandIn.Send("panel powerfailure on");

                Assert.True(Manager.RequestForGeneralStatus(panel.Id, out Handshake handshake));

                Assert.True(handshake.Ok);
                // Create decodes the raw reply held by the handshake into typed fields.
                var status = CommandResponseBase.Create<GeneralStatusResponse>(handshake);
                Assert.Equal(CalviLiaModel.GetModel(CalviLiaModelCodes.TP8_88PE).ControlPanelTypeId, status.ControlPanelTypeId);
                Assert.True(status.GeneralPowerFailureStatus);
                Assert.False(status.GeneralLowBatteryStatus);
            }

            // A reply that comes in several segments is read whole, and the next one in step.
            using (var standIn = new StandIn())
            using (var relay = new SplittingRelay(standIn.Port))
            {
                try
                {
                    InitAt("split", relay.Port);
                    for (int i = 0; i < 2; i++)
                    {
                        Assert.True(Manager.RequestForGeneralStatus("split", out Handshake handshake));
                        Assert.True(handshake.Ok);
                    }
                }
                finally
                {
                    Manager.Stop("split");
                }
            }
        }

        /// <summary>
        /// 100 zones at two bytes each make 200 bytes. A limit of 120 bytes per reply allows 60
        /// zones, so the range splits into 1 to 60 (0x3C) and 61 (0x3D) to 100 (0x64).
        /// </summary>
        [Fact]
        public void ZoneStatusIsSplitIntoRequestsOfAtMost120Bytes()
        {
            using (var panel = new TestPanel())
            {
                panel.StandIn.Send("zone 2 alarm");

                Assert.True(Manager.RequestForZoneStatus(panel.Id, 1, 100, out Handshakes handshakes));

                Assert.Equal(2, handshakes.Count);
                Assert.Equal(200, handshakes.AllResponseData.Length);
                Assert.Contains("RequestForDetailedZoneStatus [0x01 0x00 0x3C 0x00 ] -> Ack", panel.StandIn.Lines);
                Assert.Contains("RequestForDetailedZoneStatus [0x3D 0x00 0x64 0x00 ] -> Ack", panel.StandIn.Lines);
                // The two replies decode as one list that starts at zone 1. Index 1 is therefore
                // zone 2, put in alarm above, and index 0 is zone 1.
                var zones = CommandResponseBase.Create<ZoneExtendedStatusResponse>(handshakes);
                Assert.True(zones.ZonesExtendedStatuses[1].InputAlarm_IsInAlarm);
                Assert.False(zones.ZonesExtendedStatuses[0].InputAlarm_IsInAlarm);
            }
        }

        /// <summary>
        /// The first two bytes of the synchronization reply, read as an unsigned 16-bit number,
        /// must grow by exactly one after a single zone change.
        /// </summary>
        [Fact]
        public void EventSynchronizationCountsTheStateChanges()
        {
            using (var panel = new TestPanel())
            {
                Assert.True(Manager.RequestForEventSynchronization(panel.Id, out Handshake before));
                panel.StandIn.Send("zone 1 open");
                Assert.True(Manager.RequestForEventSynchronization(panel.Id, out Handshake after));

                Assert.Equal(BitConverter.ToUInt16(before.AllResponseData, 0) + 1, BitConverter.ToUInt16(after.AllResponseData, 0));
            }
        }

        /// <summary>
        /// The first three reply bytes are the day, the month and the last two digits of the year,
        /// compared with the test machine's local date.
        /// </summary>
        [Fact]
        public void ClockGivesThePanelsTime()
        {
            using (var panel = new TestPanel())
            {
                Assert.True(Manager.RequestForClock(panel.Id, out Handshake handshake));

                byte[] clock = handshake.AllResponseData;
                DateTime now = DateTime.Now;
                Assert.Equal(new[] { now.Day, now.Month, now.Year % 100 }, clock.Take(3).Select(b => (int)b));
            }
        }

        [Fact]
        public void InputExpansionStatusDecodesEachExpansion()
        {
            using (var panel = new TestPanel())
            {
                Assert.True(Manager.RequestForInputExpansionStatus(panel.Id, 1, 3, out Handshake handshake));

                var expansions = CommandResponseBase.Create<InputExpansionStatusResponse>(handshake).InputExpansions;
                Assert.Equal("ModulePresentOnTheBus ModuleHasBeenLost NotRecognisedByTheBus", string.Join(" ", expansions.Select(e => e.PresenceStatus)));
            }
        }

        /// <summary>
        /// The result is true whenever the panel answered, whether Ack or NAck: a wrong user code
        /// and a program number the panel lacks both come back as NAck. Input that can't become a
        /// request, such as a non-numeric program or an unknown action like Launch, gives false,
        /// Unknown and a message.
        /// </summary>
        [Fact]
        public void ProgramCommandGivesThePanelsAnswerAndRejectsBadInput()
        {
            using (var panel = new TestPanel())
            {
                Assert.True(Manager.SendCommandToProgram(panel.Id, "123456", "2", "Bypass", out ProtocolCommandsForResponses response, out _));
                Assert.Equal(ProtocolCommandsForResponses.Ack, response);
                // The logged data is the program number as two bytes, low byte first, followed by
                // one action byte, here 0x02 for Bypass.
                Assert.Contains("Arming_Disarming_Bypass_OfProgram [0x02 0x00 0x02 ] -> Ack", panel.StandIn.Lines);

                Assert.True(Manager.SendCommandToProgram(panel.Id, "654321", "2", "Arm", out response, out _));
                Assert.Equal(ProtocolCommandsForResponses.NAck, response);
                Assert.True(Manager.SendCommandToProgram(panel.Id, "123456", "99", "Arm", out response, out _));
                Assert.Equal(ProtocolCommandsForResponses.NAck, response);

                Assert.False(Manager.SendCommandToProgram(panel.Id, "123456", "one", "Arm", out response, out string message));
                Assert.Equal(ProtocolCommandsForResponses.Unknown, response);
                Assert.NotEmpty(message);
                Assert.False(Manager.SendCommandToProgram(panel.Id, "123456", "1", "Launch", out response, out message));
                Assert.Contains("Launch", message);
            }
        }

        /// <summary>
        /// Isolate on zone 3 is acknowledged and shows up as isolation in that zone's detailed
        /// status. A command to the unused zone 4 comes back as NAck. The unknown action Remove
        /// gives false, with the action named in the message.
        /// </summary>
        [Fact]
        public void ZoneCommandGivesThePanelsAnswerAndRejectsBadInput()
        {
            using (var panel = new TestPanel())
            {
                Assert.True(Manager.SendCommandToZone(panel.Id, "123456", "3", "Isolate", out ProtocolCommandsForResponses response, out _));
                Assert.Equal(ProtocolCommandsForResponses.Ack, response);
                Assert.True(Manager.RequestForZoneStatus(panel.Id, 3, 3, out Handshakes handshakes));
                Assert.True(CommandResponseBase.Create<ZoneExtendedStatusResponse>(handshakes).ZonesExtendedStatuses[0].Isolation_IsActive);

                // Zone 4 is not in use.
                Assert.True(Manager.SendCommandToZone(panel.Id, "123456", "4", "Reintegrate", out response, out _));
                Assert.Equal(ProtocolCommandsForResponses.NAck, response);
                Assert.False(Manager.SendCommandToZone(panel.Id, "123456", "3", "Remove", out response, out string message));
                Assert.Contains("Remove", message);
            }
        }

        /// <summary>
        /// Settings for zones 1 to 16 need 128 bytes at 8 per zone, sent as 120 and 8. Descriptions
        /// for zones 1 to 5 need 150 bytes at 30 each, sent as 120 and 30. The unused zone 4
        /// decodes to a null description, and a one-program range gives one description.
        /// </summary>
        [Fact]
        public void SettingsAndDescriptionsOfARangeComeInPackets()
        {
            using (var panel = new TestPanel())
            {
                Assert.True(Manager.RequestForZoneSettings(panel.Id, 1, 16, out Handshakes settings));
                Assert.True(Manager.RequestForZoneDescription(panel.Id, 1, 5, out Handshakes zones));
                Assert.True(Manager.RequestForProgramDescription(panel.Id, 2, 2, out Handshakes programs));

                Assert.Equal(new[] { 120, 8 }, settings.Select(h => h.AllResponseData.Length));
                Assert.Equal(new[] { 120, 30 }, zones.Select(h => h.AllResponseData.Length));
                Assert.Equal(new[] { "Front door", "Hall", "Office", null, "Server room" }, CommandResponseBase.Create<ZoneDescriptionResponse>(zones).Descriptions);
                Assert.Equal(new[] { "First floor" }, CommandResponseBase.Create<ProgramDescriptionResponse>(programs).Descriptions);
            }
        }
    }
}
