/*
 * Drives the CalviLia settings user control and the save progress dialog through live Windows
 * Forms windows. Tests fill the control's text boxes or call SetSettings, then read back labels,
 * parsed settings and validation messages. Find locates child controls by name, and PumpUntil runs
 * the message loop until asynchronous work reports back. The load test registers a panel with the
 * shared CalviLiaManager singleton and must stop it before its last click. The dialog test answers
 * a blocking confirmation box from a timer.
 */
using CalviLiaExample;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TORDABEX.CalviLia.Common.UI;
using TORDABEX.CalviLia.Communications;
using Xunit;

namespace TORDABEX.CalviLia.Tests
{
    /// <summary>
    /// The settings control and the save progress dialog, in real windows (under Xvfb).
    /// </summary>
    public class UiTests
    {
        /// <summary>
        /// Searches every descendant, not just direct children; Single throws when no control or
        /// more than one control has the name, so a renamed or duplicated field fails the test at
        /// once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Polls while Application.DoEvents processes queued UI messages, so work that reports back
        /// through the message loop can finish; gives up with a TimeoutException after 20 seconds.
        /// </summary>
        private static void PumpUntil(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > 20) throw new TimeoutException("Waited in vain for " + what);
                Application.DoEvents();
            }
        }

        [Fact]
        public void ControlShowsItsLabelsAndSettings()
        {
            using (var control = new CalviLiaConfigurationUserControl())
            {
                int changes = 0;
                control.ConfigurationChangedByUser += (s, e) => changes++;

                control.SetSettings(new Dictionary<string, string> { { "Ethernet_IP", "192.168.1.20" }, { "Ethernet_Port", "10013" }, { "UserCode", "654321" } });

                Assert.Equal(new[] { "<Comm. module:>", "<IP:>", "<Passphrase:>", "<Port:>", "<User code:>", "<Configuration>" },
                    new[] { "lblCommModule", "lblIPLabel", "lblPassphraseLabel", "lblPortLabel", "lblUsercodeLabel", "groupBoxConfiguration" }.Select(n => Find<Control>(control, n).Text));
                // Three keys were applied, so the change event is expected to fire at least three
                // times.
                Assert.True(changes >= 3);
                Assert.Equal("192.168.1.20", control.Settings.PanelId);
                Assert.Equal(10013, control.Settings.Ethernet_Port);
                Assert.Equal("654321", control.Settings.UserCode);
                // No passphrase key was supplied, so this checks the value the control falls back
                // to.
                Assert.Equal("@ABCDEFGHIJKLMNO", control.Settings.PassPhrase);
                Assert.Equal(Common.Configurations.CommunicationModuleType.Ethernet, control.SelectedCommModule);

                // Hiding the module option must hide both the combo box and its label.
                control.ShowLoadConfigurationButton = false;
                control.ShowConfigurationModule = false;
                Assert.False(control.ShowLoadConfigurationButton);
                Assert.False(Find<Button>(control, "btnLoadConfiguration").Visible);
                Assert.False(Find<ComboBox>(control, "cboCommModule").Visible);
                Assert.False(Find<Label>(control, "lblCommModule").Visible);
            }
        }

        /// <summary>
        /// Each failing row leaves exactly one field bad; the last row is fully valid and expects a
        /// message starting with ok.
        /// </summary>
        [Theory]
        [InlineData("", "10012", "123456", "x", "The IP is required")]
        [InlineData("10.0.0.x", "10012", "123456", "x", "The IP address is not valid: ")]
        [InlineData("10.0.0.1", "", "123456", "x", "The port is required")]
        [InlineData("10.0.0.1", "70000", "123456", "x", "The port is not numeric, or is out od range(1,65535)")]
        [InlineData("10.0.0.1", "10012", "", "x", "The user code is required")]
        [InlineData("10.0.0.1", "10012", "1234", "x", "User code length is not 6(6 or 4)")]
        [InlineData("10.0.0.1", "10012", "123456", "", "The passphrase is required")]
        [InlineData("10.0.0.1", "10012", "123456", "x", "ok")]
        public void ConfigurationIsValidGivesEachMessage(string ip, string port, string userCode, string passPhrase, string expected)
        {
            using (var control = new CalviLiaConfigurationUserControl())
            {
                Find<TextBox>(control, "txtIP").Text = ip;
                Find<TextBox>(control, "txtPort").Text = port;
                Find<TextBox>(control, "txtUserCode").Text = userCode;
                Find<TextBox>(control, "txtPassphrase").Text = passPhrase;

                Assert.Equal(expected == "ok", control.ConfigurationIsValid(out string message));
                // StartsWith allows text after the expected prefix, such as whatever follows the
                // colon in the invalid-IP message.
                Assert.StartsWith(expected, message);
            }
        }

        [Fact]
        public void LoadConfigurationButtonLogsTheConfigurationOrTheError()
        {
            using (var standIn = new StandIn())
            using (var form = new Form())
            using (var control = new CalviLiaConfigurationUserControl())
            using (var console = new ConsoleCapture())
            {
                // The control sits in a shown form, so its button is clicked in a live window.
                form.Controls.Add(control);
                form.Show();
                control.SetSettings(new Dictionary<string, string> { { "Ethernet_IP", "127.0.0.1" }, { "Ethernet_Port", standIn.Port.ToString() } });
                control.ConfigurationSaver = new ConfigurationSaver();
                string panelId = control.Settings.PanelId;
                // Registers the panel under its IP-derived id with the shared manager; the out
                // value is discarded.
                CalviLiaManager.Instance.Init(panelId, control.Settings, new RecordingEventSender(), out _);
                var button = Find<Button>(control, "btnLoadConfiguration");
                try
                {
                    button.PerformClick();
                    // Waiting for Enabled as well as the END marker ensures the click's work has
                    // finished before the next click.
                    PumpUntil(() => console.Text.Contains("Configuration - END") && button.Enabled, "the configuration");

                    // A load that throws is told as an error, not as the earlier configuration.
                    Find<TextBox>(control, "txtPort").Text = "40000";
                    button.PerformClick();
                    PumpUntil(() => console.Text.Contains("Error: Can't retrieve configuration: ") && button.Enabled, "the error of the port");
                    // The END marker appears once, so the failed load did not print the earlier
                    // configuration again.
                    Assert.Single(Regex.Matches(console.Text, "Configuration - END"));
                    Find<TextBox>(control, "txtPort").Text = standIn.Port.ToString();
                }
                finally
                {
                    // Stopping in finally unregisters the panel even when an assertion fails; the
                    // final click relies on it being gone.
                    CalviLiaManager.Instance.Stop(panelId);
                }

                string text = console.Text;
                // Takes the text from the BEGIN marker up to the END marker; with BEGIN at 10 and
                // END at 50, it takes 40 characters starting at 10.
                string json = text.Substring(text.IndexOf("Configuration - BEGIN"), text.IndexOf("Configuration - END") - text.IndexOf("Configuration - BEGIN"));
                Assert.Contains("\"Name\":\"Front door\"", json);
                // The logged configuration must not show the user code or the passphrase.
                Assert.DoesNotContain("123456", json);
                Assert.DoesNotContain("@ABCDEFGHIJKLMNO", json);
                Assert.Equal("Office", control.CalviLiaUserConfiguration.Zones[3].Name);

                // The panel is no longer registered.
                button.PerformClick();
                PumpUntil(() => console.Text.Contains("Error: Can't retrieve configuration: It can't find panel key='" + panelId + "'") && button.Enabled, "the error");
            }
        }

        [Fact]
        public void SaveProgressFormShowsProgressAndAsksBeforeCancellingASave()
        {
            var saver = new ConfigurationSaver();
            var form = new SaveProgressForm(saver);
            form.Show();
            // Percentage 5 is padded to two digits, giving 05% followed by the message and a
            // newline.
            form.Updateprogress(new SaverState { Percentage = 5, Message = "zone 1" });
            Assert.Equal("05% - zone 1" + Environment.NewLine, Find<TextBox>(form, "txtSaveProgress").Text);

            // No comes first, so the form stays open for the Yes pass.
            foreach (DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
            {
                // The timer ticks on the UI thread while Close blocks in the confirmation box; it
                // finds the open form that is not the progress form and sets its DialogResult,
                // which closes that box.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                    if (box == null) return;
                    timer.Stop();
                    box.DialogResult = answer;
                };
                timer.Start();
                // With false, closing asks first; only Yes cancels the saver and disposes the
                // form.
                form.Close(false);
                timer.Dispose();
                Assert.Equal(answer == DialogResult.Yes, saver.Cancelled);
                Assert.Equal(answer == DialogResult.Yes, form.IsDisposed);
            }

            var finished = new SaveProgressForm(saver);
            finished.Show();
            // No timer answers here, so closing with true must finish without a confirmation box.
            finished.Close(true);
            Assert.True(finished.IsDisposed);
        }
    }
}
