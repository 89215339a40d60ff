/*
 * Shows a top-most dialog that says a password has changed and asks for it again, for a user name
 * shown read-only. The caller fills in the header, message, user name and SID through SetDisplay
 * before showing the dialog. Update stays disabled until something is typed. Clicking it checks
 * the credentials with a ClientUserService, then sends the password keyed by the SID, and closes
 * only after a successful update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using solnetro.snomtastic.systray;

namespace solnetro.snomtastic.systray.forms
{
	/// <summary>
	/// Asks for the changed password. Call SetDisplay first, because its SID is what UpdatePassword
	/// receives.
	/// </summary>
	public class frmLogin : Form
	{
		private IContainer components;
		private ContextMenuStrip cmMain;
		private ToolStripMenuItem exitToolStripMenuItem;
		private TextBox txtUserName;
		private Button btnLogin;
		private TextBox txtPassword;
		private Label label1;
		private Label label2;
		private Button btnCancel;
		private Timer tmrDelay;
		private GroupBox groupBox1;
		private GroupBox gbMessage;
		private Label lblPhoneMessage;
		private ToolStripMenuItem checkPasswordToolStripMenuItem;

		// Private fields
		private string userSID;

		/// <summary>
		/// Only stores the values; none is checked, so a null or empty SID reaches UpdatePassword
		/// as it is.
		/// </summary>
		public void SetDisplay(string headerText, string messageText, string userName, string userSid)
		{
			this.gbMessage.Text = headerText;
			this.lblPhoneMessage.Text = messageText;
			this.txtUserName.Text = userName;
			this.userSID = userSid;
		}

		public frmLogin()
		{
			this.InitializeComponent();
			this.txtPassword.Focus();
		}

		private void btnLogin_Click(object sender, EventArgs e)
		{
			// Each click makes a new service and disposes it at the end, after success, failure or
			// any exception, since the catch takes them all.
			solnetro.snomtastic.systray.UserService.user p = new ClientUserService();

			try
			{
				// The server check comes first, and the password is written only if it passes.
				bool isValid = p.isValidCredentials(this.txtUserName.Text, this.txtPassword.Text);
				if (isValid)
				{
					// The user name is used only in the check, while the update goes by the stored
					// SID, so both refer to one account only if the caller passed matching values.
					bool res = p.UpdatePassword(this.userSID, this.txtPassword.Text);
					if(res)
					{
						MessageBox.Show("Password has been updated. Your phone will now reboot.", "Password Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						this.Close();
					}
					else
					{
						MessageBox.Show("Password update failed.", "Password Update", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
				else
				{
					MessageBox.Show("Password is incorrect.", "Password Update", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				// Clearing raises TextChanged, which does not enable the button for an empty box,
				// so a retry needs retyping.
				this.txtPassword.Text = "";
				this.btnLogin.Enabled = false;
			}
			catch
			{
				// Any exception ends here, leaving the password and the enabled button as they
				// were.
				MessageBox.Show("Could not Connect to server.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			p.Dispose();
			p = null;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Escape also ends here, because this button is the form's CancelButton.
			this.Close();
		}

		/// <summary>
		/// This only enables the button, so emptying the box by hand keeps it enabled.
		/// </summary>
		private void txtPassword_TextChanged(object sender, EventArgs e)
		{
			if (this.txtPassword.Text != string.Empty)
			{
				this.btnLogin.Enabled = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Update is disabled at start and is also the AcceptButton, so Enter does nothing until a
		/// password has been typed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager manager = new ComponentResourceManager(typeof(frmLogin));
			this.cmMain = new ContextMenuStrip(this.components);
			this.checkPasswordToolStripMenuItem = new ToolStripMenuItem();
			this.exitToolStripMenuItem = new ToolStripMenuItem();
			this.txtUserName = new TextBox();
			this.btnLogin = new Button();
			this.txtPassword = new TextBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.btnCancel = new Button();
			this.tmrDelay = new Timer(this.components);
			this.groupBox1 = new GroupBox();
			this.gbMessage = new GroupBox();
			this.lblPhoneMessage = new Label();
			this.cmMain.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.gbMessage.SuspendLayout();
			base.SuspendLayout();
			this.cmMain.Enabled = false;
			this.cmMain.Items.AddRange(new ToolStripItem[] { this.checkPasswordToolStripMenuItem, this.exitToolStripMenuItem });
			this.cmMain.Name = "contextMenuStrip1";
			this.cmMain.Size = new Size(161, 48);
			this.checkPasswordToolStripMenuItem.Enabled = false;
			this.checkPasswordToolStripMenuItem.Name = "checkPasswordToolStripMenuItem";
			this.checkPasswordToolStripMenuItem.Size = new Size(160, 22);
			this.checkPasswordToolStripMenuItem.Text = "Check Password";
			this.exitToolStripMenuItem.Enabled = false;
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new Size(160, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.txtUserName.Enabled = false;
			this.txtUserName.Location = new Point(85, 19);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new Size(198, 20);
			this.txtUserName.TabIndex = 1;
			this.btnLogin.Enabled = false;
			this.btnLogin.Location = new Point(233, 207);
			this.btnLogin.Name = "btnLogin";
			this.btnLogin.Size = new Size(75, 23);
			this.btnLogin.TabIndex = 2;
			this.btnLogin.Text = "Update";
			this.btnLogin.UseVisualStyleBackColor = true;
			this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
			this.txtPassword.Location = new Point(85, 46);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new Size(198, 20);
			this.txtPassword.TabIndex = 3;
			this.txtPassword.TextChanged += new EventHandler(this.txtPassword_TextChanged);
			this.label1.AutoSize = true;
			this.label1.Location = new Point(9, 25);
			this.label1.Name = "label1";
			this.label1.Size = new Size(60, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "User Name";
			this.label2.AutoSize = true;
			this.label2.Location = new Point(9, 53);
			this.label2.Name = "label2";
			this.label2.Size = new Size(53, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Password";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(144, 207);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.tmrDelay.Interval = 5000;
			this.groupBox1.Controls.Add(this.txtUserName);
			this.groupBox1.Controls.Add(this.txtPassword);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new Point(12, 119);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(296, 82);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.gbMessage.Controls.Add(this.lblPhoneMessage);
			this.gbMessage.Location = new Point(12, 13);
			this.gbMessage.Name = "gbMessage";
			this.gbMessage.Size = new Size(295, 105);
			this.gbMessage.TabIndex = 8;
			this.gbMessage.TabStop = false;
			this.gbMessage.Text = "Password Changed";
			this.lblPhoneMessage.Location = new Point(12, 20);
			this.lblPhoneMessage.Name = "lblPhoneMessage";
			this.lblPhoneMessage.Size = new Size(280, 82);
			this.lblPhoneMessage.TabIndex = 0;
			this.lblPhoneMessage.Text = "phoneMessage";
			base.AcceptButton = this.btnLogin;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(319, 238);
			base.Controls.Add(this.gbMessage);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnLogin);
			base.FormBorderStyle = FormBorderStyle.Fixed3D;
			base.Icon = (Icon)manager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmLogin";
			base.ShowInTaskbar = false;
			this.Text = "Snomtastic Login";
			base.TopMost = true;
			this.cmMain.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.gbMessage.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
