/*
 * Shows a configuration save's progress as appended lines and guards against closing while the
 * save runs. Close(bool) records whether the save finished. FormClosing then closes without asking
 * if it did; otherwise it asks the user and, on Yes, cancels the saver before closing.
 */
using TORDABEX.CalviLia.Common.Configurations.ConfigurationSavingProcess;
using System;
using System.Windows.Forms;

namespace TORDABEX.CalviLia.Common.UI
{
    public partial class SaveProgressForm : Form
    {
        private readonly IConfigurationSaver saver;
        private bool processFinished = false;
        internal SaveProgressForm(IConfigurationSaver saver)
        {
            this.InitializeComponent();
            txtSaveProgress.Text = "";
            this.saver = saver;
        }

        internal void Updateprogress(IConfigurationSaverState state)
        {
            // The percentage is padded to two digits, so 5 gives "05% - ..." and 100 stays "100".
            txtSaveProgress.AppendText(state.Percentage.ToString("00") 
                + "% - " + state.Message + Environment.NewLine);
        }

        private void SaveProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.processFinished)
            {
                e.Cancel = false;
                return;
            }

            DialogResult res = MessageBox.Show("Are you sure you want to close the form?",
                                "Close Form",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);

            if (res == DialogResult.Yes)
            {
                saver.Cancel();
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The flag is set before closing, so FormClosing skips the prompt when it is true.
        /// </summary>
        internal void Close(bool processFinished)
        {
            this.processFinished = processFinished;
            this.Close();
        }
    }
}
