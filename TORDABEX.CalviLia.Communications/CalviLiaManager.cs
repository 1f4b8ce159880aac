using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Configurations.ConfigurationSavingProcess;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using TORDABEX.CalviLia.Common.Definitions;
using TORDABEX.CalviLia.Common.Entities;
using TORDABEX.CalviLia.Common.Logging;
using TORDABEX.CalviLia.Communications.Modules;
using TORDABEX.CalviLia.Communications.Protocol;

using TORDABEX.CalviLia.Communications.Protocol.ResponseEntities;



namespace TORDABEX.CalviLia.Communications
{
    /// <summary>
    /// Acts as the caller of a configuration saver, so that UpdateConfiguration can pass itself in
    /// and receive progress callbacks.
    /// </summary>
    public class CalviLiaManager : ICallerToConfigurationSaver
    {
        public static CalviLiaManager Instance
        {
            get { return _instance; }
        }
        /// <summary>
        /// Built once when the type is initialised; the private constructor leaves this as the only
        /// instance.
        /// </summary>
        private static readonly CalviLiaManager _instance = new CalviLiaManager();

        /// <summary>
        /// One entry per initialised panel. Entries are added only by Init and removed only by
        /// Stop; the concurrent dictionary lets several threads look panels up at once.
        /// </summary>
        private readonly ConcurrentDictionary<string, ProcessData> panels =
            new ConcurrentDictionary<string, ProcessData>();

        private CalviLiaManager()
        {
        }

        #region Public Methods

        /// <summary>
        /// A repeated id returns early with a message and changes nothing. An unsupported
        /// CommunicationModuleType throws before anything is created or registered. The Ethernet
        /// module and listener receive the panel id, while the RS232 ones are built without it.
        /// </summary>
        public void Init(string panelId,
            CalviLiaSettings settings,
            IToOtherSystemEventSender eventSender, 
            out string message)
        {
            if (panels.ContainsKey(panelId))
            {
                message = "Panel " + panelId + " is already initialized.";
                return;

            }
            ICommModule commModule;
            ICommModuleListener listener;
            switch (settings.CommunicationModuleType)
            {
                case CommunicationModuleType.Ethernet:
                    commModule = new EthernetCommModule(panelId);
                    listener = new EthernetCommModuleListener(panelId);
                    break;
                case CommunicationModuleType.RS232:
                    commModule = new RS232CommModule();
                    listener = new RS232CommModuleListener();
                    break;
                default:
                    throw new NotImplementedException();
            }

            // The same queue and event instance are handed to both the listener and the event
            // sender, which is the only link between those two components in this class.
            ConcurrentQueue<IntraSystemsMessage> queueOfMessages = new ConcurrentQueue<IntraSystemsMessage>();
            AutoResetEvent are = new AutoResetEvent(false);

            // The module is initialised before it is passed to the listener's Init.
            commModule.Init(settings);
            listener.Init(settings, are, queueOfMessages, commModule);
            
            eventSender.Init(settings, queueOfMessages, are);

            // The panel is registered only after all three components have been initialised, so an
            // exception above leaves no entry behind.
            ProcessData processData = new ProcessData()
            {
                Settings = settings,
                CommModule = commModule,
                Listener = listener,
                ToOtherSystemEventSender = eventSender,
                SharedQueueOfMessages = queueOfMessages,
                SharedARE = are,
            };
            panels.TryAdd(panelId, processData);
            message = "Panel " + panelId + " initialized ok.";
        }

        /// <summary>
        /// Starts the listener with the model stored in the settings (UpdateConfiguration
        /// overwrites it) and then the event sender; the comm module is not started here. An
        /// unknown id or any exception from either component is logged and returned as false with a
        /// failure message.
        /// </summary>
        public bool Start(string panelId, CalviLiaUserConfiguration conf, out string message)
        {
            try 
            {
                ProcessData processData;
                GetProcessData(panelId, out processData);
                processData.Listener.Start(processData.Settings.CalviLiaModel, conf);
                processData.ToOtherSystemEventSender.Start();
                message = "Ok";
                return true;
            }
            catch(Exception ex)
            {
                message = "Failed to start panel id='" + panelId + "'";
                Logger.LogException(LogSources.CalviLiaManager, message, ex, true);
                return false;
            }
        }

        /// <summary>
        /// Entries are left in the registry, so a later Init with the same id still reports the
        /// panel as already initialized.
        /// </summary>
        public void StopAllPanels()
        {
            foreach (ProcessData processData in panels.Values)
            {
                processData.CommModule.Stop();
                processData.Listener.Stop();
                processData.ToOtherSystemEventSender.Stop();
            }
        }

        /// <summary>
        /// Removes the entry before stopping its components. An unknown id is only logged, with no
        /// exception, and a later Init with the same id builds a fresh set of components.
        /// </summary>
        public void Stop(string panelId)
        {
            if (panels.ContainsKey(panelId))
            {
                ProcessData processData;
                if (panels.TryRemove(panelId, out processData))
                {
                    processData.CommModule.Stop();
                    processData.Listener.Stop();
                    processData.ToOtherSystemEventSender.Stop();
                    Logger.LogInfo(LogSources.CalviLiaManager, "Panel '" + panelId + "' stopped.");
                }
                else
                {
                    Logger.LogError(LogSources.CalviLiaManager, "Panel '" + panelId + "' failed to stop, it can be removed.");
                }
            }
            else
            {
                Logger.LogError(LogSources.CalviLiaManager, "Panel '" + panelId + "' doesn't exist, therefore it can be stopped.");
            }
        }

        /// <summary>
        /// Forwards with the user code from the panel's settings; an unknown id throws
        /// KeyNotFoundException to the caller.
        /// </summary>
        public bool RequestForGeneralStatus(string panelId, out Handshake handshake)
        {
            ICommModule commModule;
            CalviLiaSettings settings;
            GetProcessData(panelId, out commModule, out settings);
            return commModule.RequestForGeneralStatus(settings.UserCode, out handshake);
        }

        /// <summary>
        /// Unlike the settings and description requests, the range is not split here: the module
        /// gets the whole range plus the detailed-zone-status command in one call and returns its
        /// own Handshakes, whose Ok becomes the result.
        /// </summary>
        public bool RequestForZoneStatus(string panelId, short fromZoneId, short toZoneId, out Handshakes handshakes)
        {
            ICommModule commModule;
            CalviLiaSettings settings;
            GetProcessData(panelId, out commModule, out settings);
            Func<string, short, short, ProtocolCommandsForRequests, Handshakes> request = commModule.RequestForDetailedZoneStatus;
            RequestForDataWithCommand(panelId, settings.UserCode, CalviLiaItemType.Zone, fromZoneId,
                toZoneId, request, "Status", ZoneExtendedStatusResponse.BYTES_PER_ZONE, out handshakes, ProtocolCommandsForRequests.RequestForDetailedZoneStatus);
            return handshakes.Ok;
        }

        public bool RequestForEventSynchronization(string panelId, out Handshake handshake)
        {
            ICommModule commModule;
            CalviLiaSettings settings;
            GetProcessData(panelId, out commModule, out settings);
            return commModule.RequestForEventSynchronization(settings.UserCode, out handshake);
        }

        public bool RequestForClock(string panelId, out Handshake handshake)
        {
            ICommModule commModule;
            CalviLiaSettings settings;
            GetProcessData(panelId, out commModule, out settings);
            return commModule.RequestForClock(settings.UserCode, out handshake);
        }

        public bool RequestForInputExpansionStatus(string panelId, short fromExpansionId, short toExpansionId, out Handshake handshake)
        {
            ICommModule commModule;
            CalviLiaSettings settings;
            GetProcessData(panelId, out commModule, out settings);
            return commModule.RequestForInputExpansionStatus(settings.UserCode, fromExpansionId, toExpansionId, out handshake);
        }

        /// <summary>
        /// The program id must parse as a short and the command must match a ProgramCommands member
        /// name or number, for example "5" for program 5. A parse failure or unknown panel lands in
        /// the catch and returns false with the exception text. A rejected send returns false with
        /// Unknown and the module's message.
        /// </summary>
        public bool SendCommandToProgram(string panelId, string pin, string programId, string command, out ProtocolCommandsForResponses response, out string message)
        {
            try
            {
                ICommModule commModule;
                CalviLiaSettings settings;
                GetProcessData(panelId, out commModule, out settings);
                short programIdNumber = short.Parse(programId);
                ProtocolCommands.ProgramCommands programCommand = (ProtocolCommands.ProgramCommands)Enum.Parse(typeof(ProtocolCommands.ProgramCommands), command);
                Handshake handshake;
                bool ok = commModule.SendCommandToProgram(pin, programIdNumber, programCommand, out handshake, out message);
                if (ok)
                {
                    response = (ProtocolCommandsForResponses)handshake.Response?.Command;
                    Logger.LogInfo(LogSources.CalviLiaManager, "Message='" + command + "' sent ok to panel='" + panelId + "', program='" + programId + "'; response=" + response + ".");
                    return ok;
                }

                response = ProtocolCommandsForResponses.Unknown;
                Logger.LogInfo(LogSources.CalviLiaManager, "Failed to send message='" + command + "' to panel='" + panelId + "', program='" + programId + "'; error message='" + message + "'.");
                return false;
            }
            catch(Exception ex)
            {
                Logger.LogException(LogSources.CalviLiaManager, "Exception when send message='" + command + "' to panel='" + panelId + "', program='" + programId + "'; error message='" + ex.Message + "'", ex, true);
                response = ProtocolCommandsForResponses.Unknown;
                message = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Same flow as SendCommandToProgram, with the zone id parsed as a short and the command
        /// matched against ZoneCommands.
        /// </summary>
        public bool SendCommandToZone(string panelId, string pin, string zoneId, string command, out ProtocolCommandsForResponses response, out string message)
        {
            try
            {
                ICommModule commModule;
                CalviLiaSettings settings;
                GetProcessData(panelId, out commModule, out settings);
                short zoneIdNumber = short.Parse(zoneId);
                ProtocolCommands.ZoneCommands zoneCommand = (ProtocolCommands.ZoneCommands)Enum.Parse(typeof(ProtocolCommands.ZoneCommands), command);
                Handshake handshake;
                bool ok = commModule.SendCommandToZone(pin, zoneIdNumber, zoneCommand, out handshake, out message);
                if (ok)
                {
                    response = handshake.Response.Command;
                    Logger.LogInfo(LogSources.CalviLiaManager, "Message='" + command + "' sent ok to panel='" + panelId + "', zone='" + zoneId + "'; response=" + response + ".");
                    return ok;
                }

                response = ProtocolCommandsForResponses.Unknown;
                Logger.LogInfo(LogSources.CalviLiaManager, "Failed to send message='" + command + "' to panel='" + panelId + "', zone='" + zoneId + "'; error message='" + message + "'.");
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogException(LogSources.CalviLiaManager, "Exception when send message='" + command + "' to panel='" + panelId + "', zone='" + zoneId + "'; error message='" + ex.Message + "'", ex, true);
                response = ProtocolCommandsForResponses.Unknown;
                message = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Splits the range into packets sized by ZoneSettingsResponse.BYTES_PER_ZONE. The result
        /// is true only if at least one packet was sent and every packet was acknowledged.
        /// </summary>
        public bool RequestForZoneSettings(string panelId, short fromZoneId, short toZoneId, out Handshakes handshakes)
        {
            ICommModule commModule;
            CalviLiaSettings settings;
            GetProcessData(panelId, out commModule, out settings);
            Func<string, short, short, Handshake> request = commModule.RequestForZoneSettings;
            RequestForData(panelId, settings.UserCode, CalviLiaItemType.Zone, fromZoneId,
                toZoneId, request, "Settings", ZoneSettingsResponse.BYTES_PER_ZONE, out handshakes);
            return handshakes.Ok;
        }


        /// <summary>
        /// Packets are sized by ZoneDescriptionResponse.BYTES_PER_ZONE; the result follows the same
        /// rule as RequestForZoneSettings.
        /// </summary>
        public bool RequestForZoneDescription(string panelId, short fromZoneId, short toZoneId, out Handshakes handshakes)
        {
            ICommModule commModule;
            CalviLiaSettings settings;
            GetProcessData(panelId, out commModule, out settings);
            Func<string, short, short, Handshake> request = commModule.RequestForZoneDescription;
            RequestForData(panelId, settings.UserCode, CalviLiaItemType.Zone, fromZoneId,
                toZoneId, request, "Description", ZoneDescriptionResponse.BYTES_PER_ZONE, out handshakes);
            return handshakes.Ok;
        }

        /// <summary>
        /// Packets are sized by ProgramDescriptionResponse.BYTES_PER_PROGRAM and cover program ids,
        /// not zone ids.
        /// </summary>
        public bool RequestForProgramDescription(string panelId, short fromProgramId, short toProgramId, out Handshakes handshakes)
        {
            ICommModule commModule;
            CalviLiaSettings settings;
            GetProcessData(panelId, out commModule, out settings);
            Func<string, short, short, Handshake> request = commModule.RequestForProgramDescription;
            RequestForData(panelId, settings.UserCode, CalviLiaItemType.Program, fromProgramId,
                toProgramId, request, "Description", ProgramDescriptionResponse.BYTES_PER_PROGRAM, out handshakes);
            return handshakes.Ok;
        }

        /// <summary>
        /// Reads the configuration from the panel, stores the detected model in the panel's
        /// settings so a later Start uses it, then runs the saver synchronously on the programs,
        /// zones and outputs. A SocketException and any other exception both return false with null
        /// outputs. Only the logging differs: the socket case logs with the flag false, the rest
        /// with true.
        /// </summary>
        public bool UpdateConfiguration(
                string panelId, 
                IConfigurationSaver configurationSaver, 
                out CalviLiaUserConfiguration conf, 
                out ICalviLiaModel calviLiaModel, 
                out string message)
        {
            try
            {
                ProcessData processData;
                GetProcessData(panelId, out processData);
                ICalviLiaModel model;
                RetrieveConfiguration(panelId, processData.Settings, out model, out conf);
                // The chained assignment writes the model into the shared settings object and into
                // the out parameter at the same time.
                calviLiaModel = processData.Settings.CalviLiaModel = model;

                configurationSaver.Programs = conf.Programs;
                configurationSaver.Zones = conf.Zones;
                configurationSaver.Outputs = conf.Outputs;
                // Setting this instance as caller routes the saver's progress to ShowSaveProgress
                // and ShowSaveProgressEnd.
                configurationSaver.Caller = this;
                configurationSaver.RunSync();

                message = "ok";
                return true;
            }
            catch(SocketException ex)
            {
                message = "Failed to connecto to panel (Id='" + panelId + "'): " + ex.Message;
                Logger.LogException(LogSources.CalviLiaManager, message, ex, false);

                conf = null;
                calviLiaModel = null;
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogException(LogSources.CalviLiaManager, ex, true);
                message = ex.Message;
                conf = null;
                calviLiaModel = null;
                return false;
            }
        }
        #endregion

        #region Implements ICallerToConfigurationSaver
        /// <summary>
        /// Expects UserState to hold an IConfigurationSaverState. The "00" format pads to two
        /// digits, so 5 logs as "05" while 100 stays "100".
        /// </summary>
        public void ShowSaveProgress(ProgressChangedEventArgs args)
        {
            IConfigurationSaverState state = (IConfigurationSaverState) args.UserState;
            Logger.LogInfo(LogSources.CalviLiaManager, "Item Save process: "+state.Percentage.ToString("00") + "% - " + state.Message );
        }

        /// <summary>
        /// On completion the state is read from Result rather than UserState.
        /// </summary>
        public void ShowSaveProgressEnd(RunWorkerCompletedEventArgs args)
        {
            IConfigurationSaverState state = (IConfigurationSaverState)args.Result;
            Logger.LogInfo(LogSources.CalviLiaManager, "Item Save process ended: " + state.Percentage.ToString("00") + "% - " + state.Message);
        }
#endregion

        #region Private Methods

        /// <summary>
        /// The panel type reported in the general status chooses the model, and the model gives the
        /// zone and program counts. For supported models, zone settings are read for every zone,
        /// and descriptions only up to the last zone whose status type is known. Program
        /// descriptions are read for all programs, and unnamed programs that some zone uses get a
        /// generated name. Unsupported models use default responses built from the model. Both
        /// paths end by building a user configuration from the settings.
        /// </summary>
        private bool RetrieveConfiguration(string panelId, CalviLiaSettings settings, out ICalviLiaModel model, out CalviLiaUserConfiguration conf)
        {
            Handshake handshake;
            RequestForGeneralStatus(panelId, out handshake);
            GeneralStatusResponse generalStatus = CommandResponseBase.Create<GeneralStatusResponse>(handshake);
            model = CalviLiaModel.GetModel(generalStatus.ControlPanelTypeId);
            short zonesQuantity = model.ZonesQuantity;

            ZoneSettingsResponse zonesSettings;
            ZoneDescriptionResponse zonesDescriptions;
            ProgramDescriptionResponse programsDescriptions;

            if (SupportsConfigRequest(model.ModelCode))
            {
                Handshakes zoneSettingsHandshakes;
                RequestForZoneSettings(panelId, 1, zonesQuantity, out zoneSettingsHandshakes);
                zonesSettings = CommandResponseBase.Create<ZoneSettingsResponse>(zoneSettingsHandshakes);
                // Starts at the full count so that, if no zone has a known status type,
                // descriptions are still requested for every zone.
                short toZoneId = zonesQuantity;
                // Keeps the last 1-based position whose status is known: with 8 zones where
                // positions 0 to 4 are known, toZoneId becomes 5. With only position 2 known, it
                // becomes 3.
                for (short i = 0; i < zonesSettings.Settings.Length; i++)
                {
                    ZoneSettings zoneSetting = zonesSettings.Settings[i];
                    if (zoneSetting.ZoneStatusType != ZoneStatusType.Unknown)
                    {
                        toZoneId = (short)(i + 1);
                    }
                }
                Handshakes zoneDescriptionHandshakes;
                RequestForZoneDescription(panelId, 1, toZoneId, out zoneDescriptionHandshakes);
                zonesDescriptions = CommandResponseBase.Create<ZoneDescriptionResponse>(zoneDescriptionHandshakes);
                short programsQuantity = model.ProgramsQuantity;
                Handshakes programDescriptionHandshakes;
                RequestForProgramDescription(panelId, 1, programsQuantity, out programDescriptionHandshakes);
                programsDescriptions = CommandResponseBase.Create<ProgramDescriptionResponse>(programDescriptionHandshakes);
                // Runs after zone settings are read because the generated names depend on each
                // zone's RelatedPrograms flags; it fills the descriptions array in place.
                AddNonNamedPrograms(programsDescriptions.Descriptions, zonesSettings);
            }
            else
            {
                zonesSettings = ZoneSettingsResponse.GetDefaultFor(model);
                zonesDescriptions = ZoneDescriptionResponse.GetDefaultFor(model);
                programsDescriptions = ProgramDescriptionResponse.GetDefaultFor(model);
            }

            // Programs are assigned before zones, and zones combine settings with descriptions by
            // position.
            conf = new CalviLiaUserConfiguration(settings);
            conf.AssignPrograms(programsDescriptions.Descriptions);
            conf.AssignZones(zonesSettings.Settings, zonesDescriptions.Descriptions);
            
            return true;
        }

        /// <summary>
        /// Only the enum's default value counts as unsupported; every other model code is treated
        /// as accepting configuration requests.
        /// </summary>
        private bool SupportsConfigRequest(CalviLiaModelCodes modelCode)
        {
            if (modelCode == default(CalviLiaModelCodes)) return false;
            
            return true;
        }

        /// <summary>
        /// A program keeps its description unless it is null and at least one zone flags it in
        /// RelatedPrograms. In that case the description becomes the format string with the 1-based
        /// number: a null entry at index 2 that zone 4 flags is formatted with 3. Each zone's
        /// RelatedPrograms needs at least as many entries as there are descriptions.
        /// </summary>
        private void AddNonNamedPrograms(string[] descriptions, ZoneSettingsResponse zonesSettings)
        {
            for (int i = 0; i < descriptions.Length; i++)
            {
                if (descriptions[i] == null)
                {
                    bool foundRelated = false;
                    for (int j = 0; j < zonesSettings.Settings.Length; j++)
                    {
                        if (zonesSettings.Settings[j].RelatedPrograms[i])
                        {
                            foundRelated = true;
                        }
                    }

                    if (foundRelated)
                    {
                        descriptions[i] = string.Format(CalviLiaSettings.Default.DevMode_DefaultProgramDescription, i + 1);
                    }
                }
            }
        }
        #endregion

        #region Private sub-classes

        /// <summary>
        /// Narrows the panel's data to the two things the forwarding request methods need.
        /// </summary>
        private void GetProcessData(string panelId, out ICommModule commModule, out CalviLiaSettings settings)
        {
            ProcessData processData;
            GetProcessData(panelId, out processData);
            commModule = processData.CommModule;
            settings = processData.Settings;
        }

        /// <summary>
        /// Throws KeyNotFoundException naming the id when the panel was never initialised or has
        /// been stopped.
        /// </summary>
        private void GetProcessData(string panelId, out ProcessData processData)
        {
            if (!panels.ContainsKey(panelId))
            {
                throw new KeyNotFoundException("It can't find panel key='" + panelId + "'");
            }
            else
            {
                processData = panels[panelId];
            }
        }
        /// <summary>
        /// Holds the components created for one panel by Init, together with the queue and event
        /// they share.
        /// </summary>
        private class ProcessData
        {
            public AutoResetEvent SharedARE { get; internal set; }
            public ICommModuleListener Listener { get; internal set; }
            public CalviLiaSettings Settings { get; internal set; }
            public ICommModule CommModule { get; internal set; }
            public IToOtherSystemEventSender ToOtherSystemEventSender { get; internal set; }
            public ConcurrentQueue<IntraSystemsMessage> SharedQueueOfMessages { get; internal set; }
        }
        #endregion

        #region Configuration Methods

        /// <summary>
        /// Each packet carries at most 120 bytes, so itemsPerPacket is 120 divided by bytesPerItem,
        /// rounded down, and the packet count is rounded up. With 16 bytes per item and ids 1 to
        /// 20, that gives 7 per packet and 3 packets: 1–7, 8–14 and 15–20, the last cut at
        /// toItemId. Packets are sent one after another and appended in order, with no check here
        /// on whether each was acknowledged. An inverted range sends nothing, which leaves the list
        /// empty and its Ok false. A bytesPerItem above 120 makes itemsPerPacket zero and the
        /// division throws.
        /// </summary>
        private bool RequestForData<T>(string panelId, string userCode,
            CalviLiaItemType itemType, short fromItemId, short toItemId,
            Func<string, short, short, T> requestToPanelFunction, 
            string funcName,
            int bytesPerItem,
            out Handshakes handshakes)
            where T : Handshake
        {
            handshakes = new Handshakes();
            int diff = toItemId - fromItemId + 1;
            int itemsPerPacket = 120 / bytesPerItem;

            short countOfPackets = (short)(diff / itemsPerPacket);
            if (diff % itemsPerPacket > 0) countOfPackets++;

            for (int i = 0; i < countOfPackets; i++)
            {
                short from = (short)(fromItemId + i * itemsPerPacket);
                short to = (short)(from + itemsPerPacket - 1);

                short lastItemIdOfPacket = (to >= toItemId) ? toItemId : to;
                Logger.LogInfo(LogSources.CalviLiaManager,
                    string.Format("Panel '{0}' - Requesting data for {1}s ({2}): IDs from {3} to {4}.", 
                    panelId, itemType.ToString(), funcName, from, lastItemIdOfPacket));

                T handshake = requestToPanelFunction.Invoke(userCode, from, lastItemIdOfPacket);
                handshakes.Add(handshake);
            }
            return true;
        }

        /// <summary>
        /// Makes a single call with the whole range and the command, and returns the module's
        /// Handshakes unchanged.
        /// </summary>
        private bool RequestForDataWithCommand<T>(string panelId, 
            string userCode,
            CalviLiaItemType itemType, 
            short fromZoneId, 
            short toZoneId,
            Func<string, short, short, ProtocolCommandsForRequests, T> requestToPanelFunction, 
            string funcName,
            int bytesPerItem,
            out Handshakes handshakes,
            ProtocolCommandsForRequests command = ProtocolCommandsForRequests.RequestForDetailedZoneStatus)
            where T : Handshakes
        {
            handshakes = requestToPanelFunction.Invoke(userCode, fromZoneId, toZoneId, command);
            return true;
        }
        #endregion
    }
}
