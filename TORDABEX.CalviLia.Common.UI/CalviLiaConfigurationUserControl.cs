/*
 * Edits and validates a panel's connection settings (IP, port, user code, passphrase) and can load
 * that panel's configuration in the background. The text boxes are the only store of these
 * settings: SettingsAsDictionary and Settings read them on each access, SetSettings writes them,
 * and each edit to them raises ConfigurationChangedByUser. ConfigurationIsValid checks the same
 * boxes in a fixed order. Loading needs ConfigurationSaver set first, calls CalviLiaManager on a
 * pool thread, keeps the result in _conf, logs it, and keeps the button disabled while it runs.
 */
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Configurations.ConfigurationSavingProcess;
using TORDABEX.CalviLia.Common.Configurations.Settings;
using TORDABEX.CalviLia.Common.Configurations.UserConfiguration;
using TORDABEX.CalviLia.Common.Logging;
using TORDABEX.CalviLia.Common.UI.Properties;
using TORDABEX.CalviLia.Communications;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace TORDABEX.CalviLia.Common.UI
{
    public partial class CalviLiaConfigurationUserControl : UserControl
    {
        /// <summary>
        /// Written only by the load in btnLoadConfiguration_Click, from a pool thread; null before
        /// any load.
        /// </summary>
        private CalviLiaUserConfiguration _conf;

        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Rebuilt from the text boxes on every access, so it reflects whatever is currently typed,
        /// valid or not.
        /// </summary>
        public CalviLiaSettings Settings => CalviLiaSettings.From(SettingsAsDictionary);
        public Dictionary<CalviLiaSettingsKey, string> SettingsAsDictionary
        {
            get
            {
                // The module type is always Ethernet here, whatever cboCommModule shows; each call
                // returns a new dictionary, so changing it does not touch the control.
                return new Dictionary<CalviLiaSettingsKey, string>
                {
                    { CalviLiaSettingsKey.CommunicationModuleType, CommunicationModuleType.Ethernet.ToString() },
                    { CalviLiaSettingsKey.Ethernet_IP, txtIP.Text },
                    { CalviLiaSettingsKey.Ethernet_Port, txtPort.Text },
                    { CalviLiaSettingsKey.UserCode, txtUserCode.Text },
                    { CalviLiaSettingsKey.PassPhrase, txtPassphrase.Text }
                };
            }
        }

        public CalviLiaUserConfiguration CalviLiaUserConfiguration => _conf; 

        public bool ShowLoadConfigurationButton
        {
            get => btnLoadConfiguration.Visible;
            // The setter drives Enabled and Visible together; the getter reads only Visible.
            set
            {
                btnLoadConfiguration.Enabled = value;
                btnLoadConfiguration.Visible = value;
            }
        }

        /// <summary>
        /// Must be set before the load button is clicked, or the click handler throws
        /// ArgumentNullException.
        /// </summary>
        public IConfigurationSaver ConfigurationSaver { get; set; }

        /// <summary>
        /// Parses the selected item's text back into the enum; the constructor adds only Ethernet
        /// and selects it.
        /// </summary>
        public CommunicationModuleType SelectedCommModule 
            => (CommunicationModuleType)Enum.Parse(typeof(CommunicationModuleType), cboCommModule.SelectedItem.ToString());

        public bool ShowConfigurationModule 
        {
            get => cboCommModule.Visible;
            set
            {
                cboCommModule.Visible = value;
                lblCommModule.Visible = value;          
            }
        }

        public CalviLiaConfigurationUserControl()
        {
            this.InitializeComponent();
            // In dev mode the user code is shown in clear text: a PasswordChar of '\0' turns
            // masking off, and UseSystemPasswordChar must also be false because it takes
            // precedence over PasswordChar.
            if (CalviLiaSettings.Default.DevMode_Enable)
            {
                txtUserCode.UseSystemPasswordChar = false;
                txtUserCode.PasswordChar = '\0';
            }
            else
            {
                txtUserCode.UseSystemPasswordChar = true;
            }

            cboCommModule.Items.Add(CommunicationModuleType.Ethernet.ToString());
            cboCommModule.SelectedIndex = 0;

            lblCommModule.Text = CommonUIResources.LBL_CommModule;
            lblIPLabel.Text = CommonUIResources.LBL_IP;
            lblPassphraseLabel.Text = CommonUIResources.LBL_Passphrase;
            lblPortLabel.Text = CommonUIResources.LBL_Port;
            lblUsercodeLabel.Text = CommonUIResources.LBL_UserCode;
            groupBoxConfiguration.Text = CommonUIResources.LBL_GroupBoxConfiguration;
        }

        /// <summary>
        /// Writing each Text raises TextChanged, so ConfigurationChangedByUser fires once for every
        /// box whose value actually changes.
        /// </summary>
        public void SetSettings(Dictionary<string, string> dic)
        {
            var settings = CalviLiaSettings.From(dic);

            txtIP.Text = settings.Ethernet_IP;
            txtPort.Text = settings.Ethernet_Port.ToString();
            txtUserCode.Text = settings.UserCode;
            txtPassphrase.Text  = settings.PassPhrase;
                        
        }

        private void btnLoadConfiguration_Click(object sender, EventArgs e)
        {
            Stopwatch watch = new Stopwatch();
            string message = "";
            // Checked before anything is disabled or logged.
            if (ConfigurationSaver == null)
            {
                throw new ArgumentNullException("Property ConfigurationSaver is null, it is needed for process");
            }
            // The text boxes are read here, on the UI thread. The load runs on a thread-pool thread;
            // the continuation runs however that task ends, so the button is re-enabled even if
            // the load throws.
            var settings = SettingsAsDictionary;
            Task.Factory
                .StartNew(() =>
                {
                    // Runs on the pool thread, so Enable marshals the change to the UI thread.
                    Enable(btnLoadConfiguration, false);
                    watch.Start();
                    Log("Configuration - REQUESTED.\n");
                    // The out argument writes _conf directly, which CalviLiaUserConfiguration
                    // exposes; the model is discarded.
                    CalviLiaManager.Instance.UpdateConfiguration(CalviLiaSettings.From(settings).PanelId, ConfigurationSaver, out _conf, out ICalviLiaModel model, out message);
                    // Not reached if UpdateConfiguration throws; the error branch then reports no
                    // time.
                    watch.Stop();
                })
                .ContinueWith((Task task) =>
                {
                    // A load that threw, or a null _conf, means no configuration came back; the
                    // error is the exception's message or the text set by UpdateConfiguration.
                    if (task.IsFaulted || _conf == null)
                    {
                        Log($"Error: Can't retrieve configuration: {task.Exception?.GetBaseException().Message ?? message}");
                    }
                    else
                    {
                        // The loaded configuration is logged as JSON between BEGIN and END
                        // markers, followed by the elapsed load time.
                        string serialize = JsonConvert.SerializeObject(_conf);
                        Log($"Configuration - BEGIN:\n");
                        Log($"{serialize}\n");
                        Log($"Configuration - END - Time: {watch.Elapsed}\n");
                    }
                    // Reached in both branches, and off the UI thread, so Enable again marshals
                    // the call.
                    Enable(btnLoadConfiguration, true);
                });

        }

        /// <summary>
        /// Wired to TextChanged of the IP, port, user code and passphrase boxes; raises the event
        /// with this control as sender.
        /// </summary>
        internal void OnUserChange(object sender, EventArgs e)
        {
            if (this.ConfigurationChangedByUser != null)
            {
                this.ConfigurationChangedByUser(this, new EventArgs());
            }
        }

        /// <summary>
        /// The first failing check sets message and returns false, so only one problem is reported
        /// at a time. For the port, "70000" parses as a uint but fails the 1-65535 range, and "-1"
        /// or "abc" fail TryParse; both cases get the same message. The user code length must equal
        /// DevMode_UserCodeLength exactly, whether or not dev mode is on.
        /// </summary>
        public bool ConfigurationIsValid(out string message)
        {
            if (string.IsNullOrEmpty(txtIP.Text))
            {
                message = CommonUIResources.MSG_IPRequired;
                return false;
            }
            try
            {
                // IPAddress.Parse throws FormatException for text it cannot read as an IPv4 or
                // IPv6 address; that exception's message goes into the returned text.
                System.Net.IPAddress.Parse(txtIP.Text);
            }
            catch (FormatException e)
            {
                message = string.Format(CommonUIResources.MSG_IPAddressNotValid, e.Message);
                return false;
            }
            if (string.IsNullOrEmpty(txtPort.Text))
            {
                message = CommonUIResources.MSG_PortRequired;
                return false;
            }
            if (!uint.TryParse(txtPort.Text, out uint port) || (port < 1 || port > 65535))
            {
                message = CommonUIResources.MSG_PortIsNotNumeric;
                return false;
            }
            if (string.IsNullOrEmpty(txtUserCode.Text))
            {
                message = CommonUIResources.MSG_UserCodeRequired;
                return false;
            }
            if (txtUserCode.Text.Length != CalviLiaSettings.Default.DevMode_UserCodeLength)
            {
                message = string.Format(CommonUIResources.MSG_UserCodeLengthNotValid, CalviLiaSettings.Default.DevMode_UserCodeLength);
                return false;
            }
            if (string.IsNullOrEmpty(txtPassphrase.Text))
            {
                message = CommonUIResources.MSG_PassPhraseRequired;
                return false;
            }
            message = "ok";
            return true;
        }

        private void Log(string message)
        {
            Logger.LogInfo(LogSources.CalviLiaSettings, message);
        }

        /// <summary>
        /// Callable from any thread: from a background thread it re-enters itself on the UI thread
        /// through Invoke, which waits until the change is applied.
        /// </summary>
        private void Enable(Button button, bool enable)
        {
            if (button.InvokeRequired)
            {
                this.Invoke(new Action<Button, bool>(this.Enable), new object[] { button, enable });
            }
            else
            {
                button.Enabled = enable;
            }
        }

    }


}
