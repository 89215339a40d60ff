namespace ZenroVio
{
    partial class ConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox _txtRealm;
        private System.Windows.Forms.Label _lblRealm;
        private System.Windows.Forms.Label _lblProvider;
        private System.Windows.Forms.TextBox _txtProviderName;
        private System.Windows.Forms.PictureBox _imgBanner;
        private System.Windows.Forms.LinkLabel _lnkBanner;
        private System.Windows.Forms.CheckBox _chkRequireSSL;
        private System.Windows.Forms.CheckBox _chkEnableCaching;
        private System.Windows.Forms.Label _lblCacheDuration;
        private System.Windows.Forms.NumericUpDown _udCacheDuration;
        private System.Windows.Forms.Button _btnOK;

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
            _txtRealm = new System.Windows.Forms.TextBox();
            _lblRealm = new System.Windows.Forms.Label();
            _lblProvider = new System.Windows.Forms.Label();
            _txtProviderName = new System.Windows.Forms.TextBox();
            _imgBanner = new System.Windows.Forms.PictureBox();
            _lnkBanner = new System.Windows.Forms.LinkLabel();
            _chkRequireSSL = new System.Windows.Forms.CheckBox();
            _chkEnableCaching = new System.Windows.Forms.CheckBox();
            _lblCacheDuration = new System.Windows.Forms.Label();
            _udCacheDuration = new System.Windows.Forms.NumericUpDown();
            _btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(_imgBanner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_udCacheDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // _txtRealm
            // 
            _txtRealm.Location = new System.Drawing.Point(26, 71);
            _txtRealm.Name = "_txtRealm";
            _txtRealm.Size = new System.Drawing.Size(158, 20);
            _txtRealm.TabIndex = 1;
            // 
            // _lblRealm
            // 
            _lblRealm.AutoSize = true;
            _lblRealm.Location = new System.Drawing.Point(23, 55);
            _lblRealm.Name = "_lblRealm";
            _lblRealm.Size = new System.Drawing.Size(37, 13);
            _lblRealm.TabIndex = 2;
            _lblRealm.Text = "Realm";
            // 
            // _lblProvider
            // 
            _lblProvider.AutoSize = true;
            _lblProvider.Location = new System.Drawing.Point(26, 98);
            _lblProvider.Name = "_lblProvider";
            _lblProvider.Size = new System.Drawing.Size(46, 13);
            _lblProvider.TabIndex = 3;
            _lblProvider.Text = "Provider";
            // 
            // _txtProviderName
            // 
            _txtProviderName.Location = new System.Drawing.Point(26, 114);
            _txtProviderName.Name = "_txtProviderName";
            _txtProviderName.Size = new System.Drawing.Size(158, 20);
            _txtProviderName.TabIndex = 4;
            // 
            // _imgBanner
            // 
            _imgBanner.Image = global::ZenroVio.CustomBasicAuthentication.Management.Properties.Resources.favicon16;
            _imgBanner.Location = new System.Drawing.Point(10, 9);
            _imgBanner.Name = "_imgBanner";
            _imgBanner.Size = new System.Drawing.Size(36, 31);
            _imgBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            _imgBanner.TabIndex = 5;
            _imgBanner.TabStop = false;
            // 
            // _lnkBanner
            // 
            _lnkBanner.AutoSize = true;
            _lnkBanner.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _lnkBanner.Location = new System.Drawing.Point(50, 18);
            _lnkBanner.Name = "_lnkBanner";
            _lnkBanner.Size = new System.Drawing.Size(140, 13);
            _lnkBanner.TabIndex = 6;
            _lnkBanner.TabStop = true;
            _lnkBanner.Text = "www.securitytools.example";
            // 
            // _chkRequireSSL
            // 
            _chkRequireSSL.AutoSize = true;
            _chkRequireSSL.Location = new System.Drawing.Point(26, 193);
            _chkRequireSSL.Name = "_chkRequireSSL";
            _chkRequireSSL.Size = new System.Drawing.Size(86, 17);
            _chkRequireSSL.TabIndex = 7;
            _chkRequireSSL.Text = "Require SSL";
            _chkRequireSSL.UseVisualStyleBackColor = true;
            // 
            // _chkEnableCaching
            // 
            _chkEnableCaching.AutoSize = true;
            _chkEnableCaching.Location = new System.Drawing.Point(26, 217);
            _chkEnableCaching.Name = "_chkEnableCaching";
            _chkEnableCaching.Size = new System.Drawing.Size(101, 17);
            _chkEnableCaching.TabIndex = 8;
            _chkEnableCaching.Text = "Enable Caching";
            _chkEnableCaching.UseVisualStyleBackColor = true;
            // 
            // _lblCacheDuration
            // 
            _lblCacheDuration.AutoSize = true;
            _lblCacheDuration.Location = new System.Drawing.Point(26, 141);
            _lblCacheDuration.Name = "_lblCacheDuration";
            _lblCacheDuration.Size = new System.Drawing.Size(81, 13);
            _lblCacheDuration.TabIndex = 9;
            _lblCacheDuration.Text = "Cache Duration";
            // 
            // _udCacheDuration
            // 
            _udCacheDuration.Location = new System.Drawing.Point(26, 157);
            _udCacheDuration.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            _udCacheDuration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            _udCacheDuration.Name = "_udCacheDuration";
            _udCacheDuration.Size = new System.Drawing.Size(158, 20);
            _udCacheDuration.TabIndex = 11;
            _udCacheDuration.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _btnOK
            // 
            _btnOK.Location = new System.Drawing.Point(187, 211);
            _btnOK.Name = "_btnOK";
            _btnOK.Size = new System.Drawing.Size(75, 23);
            _btnOK.TabIndex = 12;
            _btnOK.Text = "OK";
            _btnOK.UseVisualStyleBackColor = true;
            _btnOK.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // ConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(274, 246);
            this.Controls.Add(_btnOK);
            this.Controls.Add(_udCacheDuration);
            this.Controls.Add(_lblCacheDuration);
            this.Controls.Add(_chkEnableCaching);
            this.Controls.Add(_chkRequireSSL);
            this.Controls.Add(_lnkBanner);
            this.Controls.Add(_imgBanner);
            this.Controls.Add(_txtProviderName);
            this.Controls.Add(_lblProvider);
            this.Controls.Add(_lblRealm);
            this.Controls.Add(_txtRealm);
            this.Name = "ConfigurationForm";
            this.Text = "Form";
            ((System.ComponentModel.ISupportInitialize)(_imgBanner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_udCacheDuration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
