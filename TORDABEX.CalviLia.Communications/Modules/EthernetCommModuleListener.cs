/*
 * Polls one panel in a background loop and turns changes of state into messages on a queue that a
 * consumer shares. Init stores the settings, the shared queue, the shared event and the comm
 * module. Start then clears the remembered states and launches a long-running task that repeats
 * Poll until Stop cancels it. Each Poll asks for the general status and, only if the panel
 * answers, also for the detailed zone status and the program status. Update compares each
 * configured item with the last state queued for its id. Enqueue adds a message and sets the
 * shared event so the consumer wakes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Configurations.Settings;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using TORDABEX.CalviLia.Common.Definitions;
using TORDABEX.CalviLia.Common.Logging;
using TORDABEX.CalviLia.Communications.Protocol;
using TORDABEX.CalviLia.Communications.Protocol.ResponseEntities;

namespace TORDABEX.CalviLia.Communications.Modules
{
    /// <summary>
    /// Polls the panel through its comm module and queues one message for each state of the
    /// panel, of a configured zone or of a configured program that changed since the last pass;
    /// the first pass counts as a change.
    /// </summary>
    public class EthernetCommModuleListener : ICommModuleListener
    {
        /// <summary>
        /// The panel states raised when the general status flag at the same position turns on.
        /// </summary>
        private static readonly CalviLiaState[] PanelFlagStates =
        {
            CalviLiaState.Panel_LowBattery, CalviLiaState.Panel_PowerFailure, CalviLiaState.Panel_Tamper,
            CalviLiaState.Panel_AccessDenied, CalviLiaState.Panel_PSTNFailure, CalviLiaState.Panel_GSMFailure
        };

        /// <summary>
        /// These hold the last state queued for each zone id and each program id. An id that is
        /// missing means nothing was queued for it yet, so the first pass queues every configured
        /// item. Zones and programs are kept apart, so the same id can appear in both.
        /// </summary>
        private readonly Dictionary<int, CalviLiaState> _zoneStates = new Dictionary<int, CalviLiaState>();
        private readonly Dictionary<int, CalviLiaState> _programStates = new Dictionary<int, CalviLiaState>();
        private string _panelId;
        private CalviLiaSettings _settings;
        private AutoResetEvent _sharedARE;
        private ConcurrentQueue<IntraSystemsMessage> _sharedQueue;
        private ICommModule _commModule;
        private CancellationTokenSource _cancellation;
        /// <summary>
        /// This is null until the first poll. The first answer, yes or no, therefore differs from
        /// it and queues Panel_Enable or Panel_Disable.
        /// </summary>
        private bool? _panelAnswers;
        /// <summary>
        /// Holds the flags of the last general status, in PanelFlagStates order. A state is queued
        /// only when its flag goes from off to on. A flag that stays on is reported once, and a
        /// flag that clears queues nothing.
        /// </summary>
        private bool[] _panelFlags;

        public EthernetCommModuleListener(string panelId)
        {
            _panelId = panelId;
        }

        public bool IsRunning
        {
            // False before the first Start and after Stop. Each Start sets a fresh source, which
            // makes it true again.
            get { return _cancellation != null && !_cancellation.IsCancellationRequested; }
        }

        /// <summary>
        /// Bytes that one zone takes in the reply to a zone status command.
        /// </summary>
        public static int GetBytesPerZone(ProtocolCommandsForRequests command)
        {
            switch (command)
            {
                case ProtocolCommandsForRequests.RequestForZoneStatus:
                    return ZoneStatusResponse.BYTES_PER_ZONE;
                case ProtocolCommandsForRequests.RequestForDetailedZoneStatus:
                    return ZoneExtendedStatusResponse.BYTES_PER_ZONE;
                default:
                    throw new ArgumentException("Command " + command + " has no zone status reply.");
            }
        }

        /// <summary>
        /// A listener made without a panel id takes the one of the settings.
        /// </summary>
        public void Init(CalviLiaSettings settings, AutoResetEvent SharedARE, ConcurrentQueue<IntraSystemsMessage> sharedQueueOfMessagesToProcess, ICommModule commModule)
        {
            // A panel id given to the constructor wins over the PanelId of the settings.
            _panelId = _panelId ?? settings.PanelId;
            _settings = settings;
            _sharedARE = SharedARE;
            _sharedQueue = sharedQueueOfMessagesToProcess;
            _commModule = commModule;
        }

        /// <summary>
        /// Call this after Init, because polling uses the settings, queue, event and comm module
        /// stored there.
        /// </summary>
        public void Start(ICalviLiaModel calviLiaModel, CalviLiaUserConfiguration conf)
        {
            short zonesQuantity = calviLiaModel.ZonesQuantity;
            short programsQuantity = calviLiaModel.ProgramsQuantity;
            // Clearing the remembered answer, flags and states makes the new run report the panel,
            // every configured zone and every configured program afresh.
            _panelAnswers = null;
            _panelFlags = new bool[PanelFlagStates.Length];
            _zoneStates.Clear();
            _programStates.Clear();

            // The task keeps the token of this run's own source. Stop cancels whatever source
            // _cancellation holds.
            var cancellation = new CancellationTokenSource();
            _cancellation = cancellation;
            Task.Factory.StartNew(() => Run(zonesQuantity, programsQuantity, conf, cancellation.Token), TaskCreationOptions.LongRunning);
        }

        public void Stop()
        {
            _cancellation?.Cancel();
        }

        /// <summary>
        /// Alarm, then tamper, then trouble, then isolation, then an open input; else normal.
        /// </summary>
        internal static CalviLiaState GetZoneState(ZoneExtendedStatus status)
        {
            // The tests run in this order and the first match wins. For example, a zone that is
            // both in alarm and isolated yields Zone_Alarm.
            if (status.InputAlarm_IsInAlarm || status.ALARM_IsInAlarm || status.ALARM_24H_IsInAlarm) return CalviLiaState.Zone_Alarm;
            if (status.ZoneTamperStatus_IsInAlarm || status.ZoneTamperAlarm_IsInAlarm) return CalviLiaState.Zone_Tamper;
            if (status.MASK_IsMasked || status.FAIL_DetectorIsKO || status.ALIM_Failure) return CalviLiaState.Zone_Trouble;
            if (status.Isolation_IsActive) return CalviLiaState.Zone_Isolated;
            if (status.INPUT_10S_IsOpen) return CalviLiaState.Zone_Open;
            return CalviLiaState.Zone_Normal;
        }

        internal static CalviLiaState GetProgramState(ProgramStatus status)
        {
            // An alarm overrides the status value. A defined value other than armed, partset or
            // disconnected counts as disarmed.
            if (status.Alarm) return CalviLiaState.Program_Alarm;
            switch (status.CurrentProgramStatus)
            {
                case ProgramStatuses.ProgramArmed:
                    return CalviLiaState.Program_Armed;
                case ProgramStatuses.ProgramPartset:
                    return CalviLiaState.Program_PartialSet;
                case ProgramStatuses.ProgramDisconnected:
                    return CalviLiaState.Program_Disabled;
                default:
                    // Enum.IsDefined checks the raw value, so a status outside ProgramStatuses
                    // gives Program_Unknown.
                    return Enum.IsDefined(typeof(ProgramStatuses), status.CurrentProgramStatus)
                        ? CalviLiaState.Program_Disarmed
                        : CalviLiaState.Program_Unknown;
            }
        }

        private void Run(short zonesQuantity, short programsQuantity, CalviLiaUserConfiguration conf, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // An exception from one pass is logged and the loop goes on with the next
                    // pass.
                    Poll(zonesQuantity, programsQuantity, conf, token);
                }
                catch (Exception ex)
                {
                    Logger.LogException(LogSources.CalviLiaEvents, "Panel '" + _panelId + "': polling failed.", ex, true);
                }
                // The wait is on the token's handle. It ends early when Stop cancels, so the loop
                // exits without sleeping the full timeout.
                token.WaitHandle.WaitOne(CalviLiaSettings.Default.DevMode_Listener_SleepTimeout);
            }
        }

        private void Poll(short zonesQuantity, short programsQuantity, CalviLiaUserConfiguration conf, CancellationToken token)
        {
            string userCode = _settings.UserCode;
            // A false return and a handshake that is not Ok both count as no answer.
            bool answers = _commModule.RequestForGeneralStatus(userCode, out Handshake handshake) && handshake.Ok;
            if (answers != _panelAnswers)
            {
                _panelAnswers = answers;
                Enqueue(token, answers ? CalviLiaState.Panel_Enable : CalviLiaState.Panel_Disable, CalviLiaItemType.Panel, 0, _panelId, null);
            }
            // A panel that does not answer is not asked for its zones and programs.
            if (!answers) return;

            var general = CommandResponseBase.Create<GeneralStatusResponse>(handshake);
            bool[] flags =
            {
                general.GeneralLowBatteryStatus, general.GeneralPowerFailureStatus, general.GeneralTamperAlarm,
                general.AccessDeniedStatusActive_ForFalseKeyAndCode, general.PSTNTelephoneLineStatus, general.GSMStatus
            };
            // For example, if the flags were {false, true, ...} and are now {true, true, ...},
            // only Panel_LowBattery is queued.
            for (int i = 0; i < flags.Length; i++)
            {
                if (flags[i] && !_panelFlags[i])
                    Enqueue(token, PanelFlagStates[i], CalviLiaItemType.Panel, 0, _panelId, null);
            }
            // The new flags replace the old ones whether or not anything was queued.
            _panelFlags = flags;

            // Zones 1 to the model's zone count are requested, and reply entry i is zone i+1.
            // Entries whose id is not in conf.Zones are skipped; AssignZones leaves out the zones
            // whose type is Unknown, so those are among them.
            var zones = CommandResponseBase.Create<ZoneExtendedStatusResponse>(_commModule.RequestForDetailedZoneStatus(userCode, 1, zonesQuantity));
            for (int i = 0; i < zones.ZonesExtendedStatuses.Length; i++)
            {
                if (conf.Zones.TryGetValue(i + 1, out IItemData zone))
                    Update(token, _zoneStates, CalviLiaItemType.Zone, zone, GetZoneState((ZoneExtendedStatus)zones.ZonesExtendedStatuses[i]), RelatedPrograms(zone));
            }

            _commModule.RequestForProgramStatus(userCode, 1, programsQuantity, out Handshake programsHandshake);
            var programs = CommandResponseBase.Create<ProgramStatusResponse>(programsHandshake);
            // Programs 1 to the model's program count are requested, and entry i is program i+1.
            // Only the ids in conf.Programs are tracked.
            for (int i = 0; i < programs.ProgramStatuses.Length; i++)
            {
                if (conf.Programs.TryGetValue(i + 1, out IItemData program))
                    Update(token, _programStates, CalviLiaItemType.Program, program, GetProgramState(programs.ProgramStatuses[i]), null);
            }
        }

        private void Update(CancellationToken token, Dictionary<int, CalviLiaState> states, CalviLiaItemType source, IItemData item, CalviLiaState state, bool[] relatedPrograms)
        {
            // Only the first state of an id, or a state that differs from the last one queued,
            // goes further. The dictionary is updated before the message is queued.
            if (states.TryGetValue(item.Id, out CalviLiaState last) && last == state) return;
            states[item.Id] = state;
            Enqueue(token, state, source, item.Id, item.Name, relatedPrograms);
        }

        private void Enqueue(CancellationToken token, CalviLiaState state, CalviLiaItemType source, int itemId, string description, bool[] relatedPrograms)
        {
            // A pass still under way when Stop comes queues nothing more.
            if (token.IsCancellationRequested) return;
            // The message carries the state, the item's id and name, and this listener's panel id.
            // For a program, RelatedProgramsToZone is null.
            _sharedQueue.Enqueue(new IntraSystemsMessage(state)
            {
                Source = source,
                ItemId = itemId,
                ItemDescription = description,
                PanelId = _panelId,
                RelatedProgramsToZone = relatedPrograms
            });
            // Setting the AutoResetEvent after enqueueing wakes the consumer. Several Sets before
            // it waits count as one wake, so the consumer must drain the whole queue each time.
            _sharedARE.Set();
        }

        private static bool[] RelatedPrograms(IItemData zone)
        {
            zone.Properties.TryGetValue(CalviLiaSettingsKey.RelatedPrograms.ToString(), out string value);
            // Turns the stored semicolon list back into flags. For example, "True;False;True"
            // gives {true, false, true}. A zone without the property yields null.
            return value?.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(bool.Parse).ToArray();
        }
    }
}
