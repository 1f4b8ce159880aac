namespace TORDABEX.CalviLia.Common.Configurations.Settings {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed partial class CommonSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static CommonSettings defaultInstance = ((CommonSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new CommonSettings())));
        
        public static CommonSettings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("50000")]
        public int DevMode_SocketReceiveTimeout {
            get {
                return ((int)(this["DevMode_SocketReceiveTimeout"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("10012")]
        public short Ethernet_Port {
            get {
                return ((short)(this["Ethernet_Port"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("@ABCDEFGHIJKLMNO")]
        public string PassPhrase {
            get {
                return ((string)(this["PassPhrase"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("123456")]
        public string UserCode {
            get {
                return ((string)(this["UserCode"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("Zone {0}")]
        public string DevMode_DefaultZoneName {
            get {
                return ((string)(this["DevMode_DefaultZoneName"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DevMode_Enable {
            get {
                return ((bool)(this["DevMode_Enable"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int DevMode_Listener_SleepTimeout {
            get {
                return ((int)(this["DevMode_Listener_SleepTimeout"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DevMode_SendNotFoundEventByDefault {
            get {
                return ((bool)(this["DevMode_SendNotFoundEventByDefault"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("Zone {0} (number={1})")]
        public string CustomTagFormat_ForSourceMessageDescription {
            get {
                return ((string)(this["CustomTagFormat_ForSourceMessageDescription"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DevMode_SendParentItemIfCantFindChildItem {
            get {
                return ((bool)(this["DevMode_SendParentItemIfCantFindChildItem"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int DevMode_Listener_LoopsToSendKeepAlive {
            get {
                return ((int)(this["DevMode_Listener_LoopsToSendKeepAlive"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DevMode_RequestForPINToSmartClient {
            get {
                return ((bool)(this["DevMode_RequestForPINToSmartClient"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("Panel:{0}, Program number:{1}, Program description: {2}, Event: {3}")]
        public string DevMode_FormatForCustomTag_ForProgram {
            get {
                return ((string)(this["DevMode_FormatForCustomTag_ForProgram"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("Panel:{0}, Zone number:{1}, Zone description: {2}, Event: {3}")]
        public string DevMode_FormatForCustomTag_ForZone {
            get {
                return ((string)(this["DevMode_FormatForCustomTag_ForZone"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("Program_{0}")]
        public string DevMode_FormatFor_DefaultProgramDescription {
            get {
                return ((string)(this["DevMode_FormatFor_DefaultProgramDescription"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("Panel: {0}, Name: {1}, Message: {2}")]
        public string DevMode_FormatForCustomTag_ForPanel {
            get {
                return ((string)(this["DevMode_FormatForCustomTag_ForPanel"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DevMode_UseLockWithSocket {
            get {
                return ((bool)(this["DevMode_UseLockWithSocket"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public int DevMode_UserCodeLength {
            get {
                return ((int)(this["DevMode_UserCodeLength"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DevMode_SendAckMessagesToSmartClient {
            get {
                return ((bool)(this["DevMode_SendAckMessagesToSmartClient"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("Program {0}")]
        public string DevMode_DefaultProgramDescription {
            get {
                return ((string)(this["DevMode_DefaultProgramDescription"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int DefaultZoneType {
            get {
                return ((int)(this["DefaultZoneType"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Panel_LowBattery {
            get {
                return ((bool)(this["HasToSendEvent_Panel_LowBattery"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Panel_PowerFailure {
            get {
                return ((bool)(this["HasToSendEvent_Panel_PowerFailure"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Panel_Tamper {
            get {
                return ((bool)(this["HasToSendEvent_Panel_Tamper"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Panel_AccessDenied {
            get {
                return ((bool)(this["HasToSendEvent_Panel_AccessDenied"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Panel_PSTNFailure {
            get {
                return ((bool)(this["HasToSendEvent_Panel_PSTNFailure"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Panel_GSMFailure {
            get {
                return ((bool)(this["HasToSendEvent_Panel_GSMFailure"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Zone_Alarm {
            get {
                return ((bool)(this["HasToSendEvent_Zone_Alarm"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Zone_Tamper {
            get {
                return ((bool)(this["HasToSendEvent_Zone_Tamper"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HasToSendEvent_Program_Alarm {
            get {
                return ((bool)(this["HasToSendEvent_Program_Alarm"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("180000")]
        public int DevMode_InitializationWaitTimeOutPerPanel {
            get {
                return ((int)(this["DevMode_InitializationWaitTimeOutPerPanel"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int DevMode_TimeoutSecondsToTakeChangesFromAdminInBackground {
            get {
                return ((int)(this["DevMode_TimeoutSecondsToTakeChangesFromAdminInBackground"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int DevMode_TimeoutSecondsToTryAgainToGetConfiguration {
            get {
                return ((int)(this["DevMode_TimeoutSecondsToTryAgainToGetConfiguration"]));
            }
        }
    }
}
