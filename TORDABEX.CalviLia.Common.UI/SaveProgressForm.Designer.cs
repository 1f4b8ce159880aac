using System.Windows.Forms;

namespace TORDABEX.CalviLia.Common.UI
{
    partial class SaveProgressForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSaveProgress = new TextBox();
            this.SuspendLayout();
            // 
            // txtSaveProgress
            // 
            this.txtSaveProgress.Dock = DockStyle.Fill;
            this.txtSaveProgress.Location = new System.Drawing.Point(0, 0);
            this.txtSaveProgress.Multiline = true;
            this.txtSaveProgress.Name = "txtSaveProgress";
            this.txtSaveProgress.ScrollBars = ScrollBars.Both;
            this.txtSaveProgress.Size = new System.Drawing.Size(240, 204);
            this.txtSaveProgress.TabIndex = 0;
            // 
            // SaveProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 204);
            this.Controls.Add(this.txtSaveProgress);
            this.Name = "SaveProgressForm";
            this.Text = "Save progress";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaveProgressForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtSaveProgress;
    }
}
