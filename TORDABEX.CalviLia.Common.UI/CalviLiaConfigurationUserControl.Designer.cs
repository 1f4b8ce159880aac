namespace TORDABEX.CalviLia.Common.UI
{
    partial class CalviLiaConfigurationUserControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxConfiguration = new System.Windows.Forms.GroupBox();
            this.txtUserCode = new System.Windows.Forms.TextBox();
            this.lblUsercodeLabel = new System.Windows.Forms.Label();
            this.lblIPLabel = new System.Windows.Forms.Label();
            this.txtPassphrase = new System.Windows.Forms.TextBox();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.lblPassphraseLabel = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPortLabel = new System.Windows.Forms.Label();
            this.cboCommModule = new System.Windows.Forms.ComboBox();
            this.lblCommModule = new System.Windows.Forms.Label();
            this.btnLoadConfiguration = new System.Windows.Forms.Button();
            this.groupBoxConfiguration.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxConfiguration
            // 
            this.groupBoxConfiguration.Controls.Add(this.txtUserCode);
            this.groupBoxConfiguration.Controls.Add(this.lblUsercodeLabel);
            this.groupBoxConfiguration.Controls.Add(this.lblIPLabel);
            this.groupBoxConfiguration.Controls.Add(this.txtPassphrase);
            this.groupBoxConfiguration.Controls.Add(this.txtIP);
            this.groupBoxConfiguration.Controls.Add(this.lblPassphraseLabel);
            this.groupBoxConfiguration.Controls.Add(this.txtPort);
            this.groupBoxConfiguration.Controls.Add(this.lblPortLabel);
            this.groupBoxConfiguration.Location = new System.Drawing.Point(3, 3);
            this.groupBoxConfiguration.Name = "groupBoxConfiguration";
            this.groupBoxConfiguration.Size = new System.Drawing.Size(254, 124);
            this.groupBoxConfiguration.TabIndex = 9;
            this.groupBoxConfiguration.TabStop = false;
            this.groupBoxConfiguration.Text = "<Configuration>";
            // 
            // txtUserCode
            // 
            this.txtUserCode.Location = new System.Drawing.Point(112, 98);
            this.txtUserCode.Name = "txtUserCode";
            this.txtUserCode.PasswordChar = '*';
            this.txtUserCode.Size = new System.Drawing.Size(56, 20);
            this.txtUserCode.TabIndex = 16;
            this.txtUserCode.Text = "123456";
            this.txtUserCode.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // lblUsercodeLabel
            // 
            this.lblUsercodeLabel.AutoSize = true;
            this.lblUsercodeLabel.Location = new System.Drawing.Point(3, 101);
            this.lblUsercodeLabel.Name = "lblUsercodeLabel";
            this.lblUsercodeLabel.Size = new System.Drawing.Size(71, 13);
            this.lblUsercodeLabel.TabIndex = 17;
            this.lblUsercodeLabel.Text = "<User code:>";
            // 
            // lblIPLabel
            // 
            this.lblIPLabel.AutoSize = true;
            this.lblIPLabel.Location = new System.Drawing.Point(4, 22);
            this.lblIPLabel.Name = "lblIPLabel";
            this.lblIPLabel.Size = new System.Drawing.Size(32, 13);
            this.lblIPLabel.TabIndex = 12;
            this.lblIPLabel.Text = "<IP:>";
            // 
            // txtPassphrase
            // 
            this.txtPassphrase.Location = new System.Drawing.Point(112, 71);
            this.txtPassphrase.Name = "txtPassphrase";
            this.txtPassphrase.Size = new System.Drawing.Size(132, 20);
            this.txtPassphrase.TabIndex = 15;
            this.txtPassphrase.Text = "@ABCDEFGHIJKLMNO";
            this.txtPassphrase.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // txtIP
            // 
            this.txtIP.Location = new System.Drawing.Point(112, 19);
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new System.Drawing.Size(85, 20);
            this.txtIP.TabIndex = 10;
            this.txtIP.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // lblPassphraseLabel
            // 
            this.lblPassphraseLabel.AutoSize = true;
            this.lblPassphraseLabel.Location = new System.Drawing.Point(3, 74);
            this.lblPassphraseLabel.Name = "lblPassphraseLabel";
            this.lblPassphraseLabel.Size = new System.Drawing.Size(77, 13);
            this.lblPassphraseLabel.TabIndex = 14;
            this.lblPassphraseLabel.Text = "<Passphrase:>";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(112, 45);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(56, 20);
            this.txtPort.TabIndex = 11;
            this.txtPort.Text = "10012";
            this.txtPort.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // lblPortLabel
            // 
            this.lblPortLabel.AutoSize = true;
            this.lblPortLabel.Location = new System.Drawing.Point(3, 48);
            this.lblPortLabel.Name = "lblPortLabel";
            this.lblPortLabel.Size = new System.Drawing.Size(41, 13);
            this.lblPortLabel.TabIndex = 13;
            this.lblPortLabel.Text = "<Port:>";
            // 
            // cboCommModule
            // 
            this.cboCommModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCommModule.Enabled = false;
            this.cboCommModule.FormattingEnabled = true;
            this.cboCommModule.Location = new System.Drawing.Point(115, 132);
            this.cboCommModule.Name = "cboCommModule";
            this.cboCommModule.Size = new System.Drawing.Size(121, 21);
            this.cboCommModule.TabIndex = 21;
            // 
            // lblCommModule
            // 
            this.lblCommModule.AutoSize = true;
            this.lblCommModule.Location = new System.Drawing.Point(6, 135);
            this.lblCommModule.Name = "lblCommModule";
            this.lblCommModule.Size = new System.Drawing.Size(91, 13);
            this.lblCommModule.TabIndex = 20;
            this.lblCommModule.Text = "<Comm. module:>";
            // 
            // btnLoadConfiguration
            // 
            this.btnLoadConfiguration.Location = new System.Drawing.Point(9, 159);
            this.btnLoadConfiguration.Name = "btnLoadConfiguration";
            this.btnLoadConfiguration.Size = new System.Drawing.Size(238, 23);
            this.btnLoadConfiguration.TabIndex = 8;
            this.btnLoadConfiguration.Text = "Load configuration";
            this.btnLoadConfiguration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLoadConfiguration.UseVisualStyleBackColor = true;
            this.btnLoadConfiguration.Click += new System.EventHandler(this.btnLoadConfiguration_Click);
            // 
            // CalviLiaConfigurationUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboCommModule);
            this.Controls.Add(this.groupBoxConfiguration);
            this.Controls.Add(this.lblCommModule);
            this.Controls.Add(this.btnLoadConfiguration);
            this.Name = "CalviLiaConfigurationUserControl";
            this.Size = new System.Drawing.Size(259, 188);
            this.groupBoxConfiguration.ResumeLayout(false);
            this.groupBoxConfiguration.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxConfiguration;
        private System.Windows.Forms.TextBox txtUserCode;
        private System.Windows.Forms.Label lblUsercodeLabel;
        private System.Windows.Forms.Label lblIPLabel;
        private System.Windows.Forms.TextBox txtPassphrase;
        private System.Windows.Forms.Button btnLoadConfiguration;
        private System.Windows.Forms.TextBox txtIP;
        private System.Windows.Forms.Label lblPassphraseLabel;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblPortLabel;
        private System.Windows.Forms.ComboBox cboCommModule;
        private System.Windows.Forms.Label lblCommModule;
    }
}
