/*
 * Runs a tray icon that polls a SOAP user service about the current Windows user and reacts to
 * sessions reported by uccInfo. The constructor builds images, menu and icon, identifies the user,
 * starts the timer, loads phone data and checks once. Each timer tick repeats the check and
 * retries loading phone data until it arrives. A check that reports a needed password update opens
 * a modal login form with the timer stopped. Once phone data exists, each session start may hide a
 * window through WindowManager and show a popup whose button sends a speaker key command to the
 * phone, as the modes stored through RegSettings decide.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Office.Interop.UccApi;

using solnetro.snomtastic.systray.components;
using solnetro.snomtastic.systray.forms;
using solnetro.snomtastic.systray.UserService;

namespace solnetro.snomtastic.systray
{
    public class MainApplication : ApplicationContext
    {
        /// <summary>
        /// Tray context menu; ChangeToastMode looks up its two toast-mode items here by Name, among
        /// top-level items only.
        /// </summary>
        ContextMenuStrip cmMain = new ContextMenuStrip();
        frmLogin frm;
        /// <summary>
        /// A Forms timer, so ticks run on the UI thread, where CheckUser may show message boxes or
        /// the login dialog; showForm stops it and frm_Closing restarts it.
        /// </summary>
        System.Windows.Forms.Timer tmMain = null;
        private NotifyIcon niMain;
        /// <summary>
        /// Three 16×16 tray icons cut from one strip: CheckUser shows index 1 while checking, 0
        /// after success or the password prompt, and 2 after an error.
        /// </summary>
        Icon[] icons;
        /// <summary>
        /// Menu images: indices 0 to 4 belong to the command items, and 5 to 7 to the toast modes
        /// in HideToastModeType order, so the mode value plus 5 picks the image (Busy = 2 gives
        /// index 7).
        /// </summary>
        private Image[] MenuImages;

        /// <summary>
        /// Sent to the service as the key for password checks and phone lookups; it can be null
        /// when the registry fallback in SetUserInfo finds no value.
        /// </summary>
        String userSID;
        String userName;

        /// <summary>
        /// Set at the end of every CheckUser, failed ones included, and shown in the About popup.
        /// </summary>
        DateTime lastCheck;

        #region toast
        TaskbarNotifier tbMain;
        TaskButton tsPhone;
        TaskButton tsClose;

        /// <summary>
        /// Null until getUserPhone succeeds; each timer tick retries InitToast while it stays null.
        /// </summary>
        UserPhoneInfo userPhone;
        uccInfo ucc;
        WindowManager wmMain;
        /// <summary>
        /// Runs WindowManager.HideWindow for one session start; ucc_onSessionEnd aborts it if it is
        /// still running.
        /// </summary>
        Thread thHiding;
        AboutToast aboutToast;

        Font fDefaultFont;
        Font fCallerFont;

        #endregion

        /// <summary>
        /// Order matters here. Images come before the menu and icon that index them. The tray icon
        /// exists before CheckUser sets its Icon. The user SID is read before any service call. The
        /// timer exists before CheckUser, whose password branch stops it.
        /// </summary>
        public MainApplication()
        {
            InitImages();
            InitNotifyIcon();
            InitAbout();
            InitUser();

            InitTimer();
            InitToast();

            CheckUser(false);
        }

        private void InitImages()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            Stream strTray = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.trayicon.bmp");

            Bitmap bmpTray = new Bitmap(strTray);
            bmpTray.MakeTransparent();

            icons = new Icon[3];

            for (int i = 0; i < icons.Length; i++)
            {
                // Frame i is the 16-pixel square at x = i*16, so icon 2 is cut from (32,0,16,16).
                Rectangle ImageRectangle = new Rectangle(i * 16, 0, 16, 16);

                Bitmap copyBitmap = bmpTray.Clone(ImageRectangle, bmpTray.PixelFormat);
                icons[i] = Icon.FromHandle(copyBitmap.GetHicon());
            }

            MenuImages = new Image[8];

            Stream strPass = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.pass.png");
            Stream strUser = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.user.png");
            Stream strBoot = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.boot.png");
            Stream strInfo = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.info.png");
            Stream strExit = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.exit.png");
            Stream strNever = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.never.png");
            Stream strBusy = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.busy.png");
            Stream strAlways = asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.always.png");

            MenuImages[0] = new Bitmap(strPass);
            MenuImages[1] = new Bitmap(strUser);
            MenuImages[2] = new Bitmap(strBoot);
            MenuImages[3] = new Bitmap(strInfo);
            MenuImages[4] = new Bitmap(strExit);

            // Indices 5, 6 and 7 must stay in HideToastModeType order (Never, Always, Busy),
            // because InitNotifyIcon and ChangeToastMode compute them as mode + 5.
            MenuImages[5] = new Bitmap(strNever);
            MenuImages[6] = new Bitmap(strAlways);
            MenuImages[7] = new Bitmap(strBusy);
        }

        private void InitNotifyIcon()
        {
            RegSettings settings = new RegSettings();

            // Stored modes become image indices: a stored Always (1) shows MenuImages[6] on the
            // parent item.
            int userComm = (int)settings.hideCommunicatorToastMode();
            int userSnom = (int)settings.hideSnomtasticToastMode();

            ToolStripMenuItem ddCommunicatorToast = new ToolStripMenuItem("Communicator Pop Up", MenuImages[userComm+5]);
            ToolStripMenuItem ddSnomtasticToast = new ToolStripMenuItem("Snomtastic Pop Up", MenuImages[userSnom+5]);
            // ChangeToastMode passes these names to Items.Find, so they must match the strings the
            // two click handlers pass.
            ddCommunicatorToast.Name = "ddCommunicatorToast";
            ddSnomtasticToast.Name = "ddSnomtasticToast";

            // A disabled setting greys out the whole parent item, so its mode cannot be changed
            // from the menu.
            ddCommunicatorToast.Enabled = !settings.hideCommunicatorToastDisabled();
            ddSnomtasticToast.Enabled = !settings.hideSnomtasticToastDisabled();

            ddCommunicatorToast.DropDownItemClicked += ddCommunicatorToast_DropDownItemClicked;
            ddSnomtasticToast.DropDownItemClicked += ddSnomtasticToast_DropDownItemClicked;

            // ChangeToastMode switches on each item's Name, not its text; the Show Always item
            // carries the Never mode, meaning never hide.
            ddCommunicatorToast.DropDownItems.AddRange(new ToolStripItem[]{
                /*0*/new ToolStripMenuItem("Show Always", MenuImages[5]){Name="Never"},
                /*1*/new ToolStripMenuItem("Hide Always", MenuImages[6]){Name="Always"},
                /*2*/new ToolStripMenuItem("Hide When Busy", MenuImages[7]){Name="Busy"}
            });

            ddSnomtasticToast.DropDownItems.AddRange(new ToolStripItem[]{
                /*0*/new ToolStripMenuItem("Show Always", MenuImages[5]){Name="Never"},
                /*1*/new ToolStripMenuItem("Hide Always", MenuImages[6]){Name="Always"},
                /*2*/new ToolStripMenuItem("Hide When Busy", MenuImages[7]){Name="Busy"}
            });

            cmMain.Items.AddRange(new ToolStripItem[] {
                /*0*/new ToolStripMenuItem("Check Password", MenuImages[0], new System.EventHandler(this.miPass_Click)),
                /*1*/new ToolStripMenuItem("Re-register Phone", MenuImages[1], new System.EventHandler(this.miReregister_Click)),
                /*2*/new ToolStripMenuItem("Reboot Phone", MenuImages[2], new System.EventHandler(this.miBoot_Click)),
                new ToolStripSeparator(),
                ddCommunicatorToast,
                ddSnomtasticToast,
                new ToolStripSeparator(),
                new ToolStripMenuItem("About", MenuImages[3], new System.EventHandler(this.miInfo_Click)),
                new ToolStripMenuItem("Exit", MenuImages[4], new EventHandler(this.miExit_Click))                
            });

            niMain = new NotifyIcon();

            this.niMain.Icon = icons[0];
            this.niMain.Visible = true;
            this.niMain.ContextMenuStrip = cmMain;
            this.niMain.MouseDoubleClick += new MouseEventHandler(niMain_MouseDoubleClick);

        }

        /// <summary>
        /// Updates the parent item's image and stores the mode. ucc_onSessionStart reads the stored
        /// mode anew each time, so the change applies from the next session start.
        /// </summary>
        void ddCommunicatorToast_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            HideToastInfo.HideToastModeType mode = ChangeToastMode("ddCommunicatorToast", e.ClickedItem.Name);

            RegSettings settings = new RegSettings();
            settings.setHideCommunicatorToastMode(mode);

        }

        /// <summary>
        /// Same as the Communicator handler, for the Snomtastic popup mode.
        /// </summary>
        void ddSnomtasticToast_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            HideToastInfo.HideToastModeType mode = ChangeToastMode("ddSnomtasticToast", e.ClickedItem.Name);

            RegSettings settings = new RegSettings();
            settings.setHideSnomtasticToastMode(mode);

        }

        private void InitUser()
        {
            SetUserInfo();
        }

        private void InitTimer()
        {
            RegSettings settings = new RegSettings();

            tmMain = new System.Windows.Forms.Timer();
            // The interval comes from RegSettings in milliseconds, the unit Forms timers use.
            tmMain.Interval = settings.ValidateInterval();
            tmMain.Tick += new EventHandler(this.tmMain_Tick);
            tmMain.Start();
        }

        /// <summary>
        /// Each tick checks silently, so UI appears only when the password form is needed. It also
        /// retries phone data while none is loaded and picks up a changed interval from the
        /// registry.
        /// </summary>
        protected void tmMain_Tick(object sender, EventArgs e)
        {
            RegSettings settings = new RegSettings();

            CheckUser(false);
            if (userPhone == null) 
            {
                InitToast();
            }

            if (settings.ValidateInterval() != tmMain.Interval)
            {
                tmMain.Interval = settings.ValidateInterval();
            }
        }

        protected void niMain_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            showAbout();
        }

        protected void miPass_Click(object sender, EventArgs e)
        {
            CheckUser(true);
        }

        protected void miReregister_Click(object sender, EventArgs e)
        {
            SendPhoneCommand(UserService.CommandType.Reregister);
        }

        protected void miBoot_Click(object sender, EventArgs e)
        {
            SendPhoneCommand(UserService.CommandType.Reboot);
        }

        protected void miInfo_Click(object sender, EventArgs e)
        {
            showAbout();
        }

        protected void miExit_Click(object sender, EventArgs e)
        {
            // ExitThread ends the Application.Run loop in Program; the icon is then hidden and
            // disposed so it leaves the tray.
            this.ExitThread();

            niMain.Visible = false;
            niMain.Dispose();
        }

        /// <summary>
        /// Restarts the timer that showForm stopped, so polling resumes once the login form closes.
        /// </summary>
        protected void frm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            tmMain.Start();
        }

        /// <summary>
        /// bAlert is true only for the menu command, which then also reports the error and
        /// up-to-date results by message box. Icon 1 stays up during the check and the result
        /// switch sets icon 0 or 2. Any exception from SetUserInfo or showForm also ends on icon 2.
        /// </summary>
        private void CheckUser(bool bAlert)
        {
            niMain.Icon = icons[1];
            try
            {
                SetUserInfo();
                int res = NeedUpdate();

                // Values come from NeedUpdate: 1 means an update is needed, 0 means up to date,
                // and -1 means a service error.
                switch(res)
                {
                    // Error 
                    case -1:

                        if (bAlert)
                        {
                            System.Windows.Forms.MessageBox.Show("Service Unavailable.", "Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                MessageBoxDefaultButton.Button1);
                        }
                        niMain.Icon = icons[2];
                        break;

                    // Show password
                    case 1:
                        // Blocks until the modal login form closes, with the timer stopped
                        // meanwhile.
                        showForm("Password Changed", "Your desk phone needs to confirm its credentials. This may occur because you've changed your password, the OCS server was unavailable, or due to network issues. Your phone will restart after you update your password, which will interrupt any calls you may have in progress.");
                        niMain.Icon = icons[0];
                        break;

                    // Show no changes
                    case 0:

                        if (bAlert)
                        {
                            System.Windows.Forms.MessageBox.Show("Password is up to date.", "Check password", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                MessageBoxDefaultButton.Button1);
                        }
                        // Keeps the checking icon visible for one second before restoring icon 0;
                        // the sleep runs on the UI thread.
                        Thread.Sleep(1000);
                        niMain.Icon = icons[0];
                        break;
                }

            }
            catch
            {
                niMain.Icon = icons[2];
            }

            lastCheck = DateTime.Now;

        }

        /// <summary>
        /// Maps the service answer for userSID to CheckUser's codes: 1 when an update is needed, 0
        /// when not, and -1 when creating the client or the call throws, such as when the service
        /// cannot be reached.
        /// </summary>
        private int NeedUpdate()
        {
            try
            {
                user usr = new ClientUserService();

                //Check onces to start with in case local is out of sync.
                if (usr.NeedPasswordUpdate(this.userSID))
                {
                    return 1;
                }
            }
            catch
            {
                // something went wrong.
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Takes the name and SID from the current Windows identity. If reading the SID throws
        /// NotImplementedException, both come from the registry instead. The name keeps the
        /// identity value when the registry has none, while the SID becomes null.
        /// </summary>
        private void SetUserInfo()
        {
            if(WindowsIdentity.GetCurrent() != null)
            {

                userName = WindowsIdentity.GetCurrent().Name;
                try { userSID = WindowsIdentity.GetCurrent().User.ToString(); }
                catch (NotImplementedException)
                {
                    // Without a Windows SID (Mono), the user's name and SID are read from the tray's own key.
                    userName = (String)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\SOLNETRO\Snomtastic", "UserName", null) ?? userName;
                    userSID = (String)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\SOLNETRO\Snomtastic", "UserSID", null);
                }
            }

        }

        /// <summary>
        /// Maps a submenu item Name to a mode, where any name other than Busy or Always gives
        /// Never. It then sets the parent item's image to MenuImages[mode + 5]; for example, Always
        /// (1) selects index 6.
        /// </summary>
        private HideToastInfo.HideToastModeType ChangeToastMode(String sMenuItemName, String sModeName) {

            HideToastInfo.HideToastModeType mode = HideToastInfo.HideToastModeType.Never;
            switch (sModeName) {
                case "Busy": 
                    mode = HideToastInfo.HideToastModeType.Busy;
                    break;
                case "Always": 
                    mode = HideToastInfo.HideToastModeType.Always; 
                    break;
            }

            // The search is not recursive, which still finds both parent items because they sit at
            // the top level of cmMain.
            ToolStripItem[] tsi = cmMain.Items.Find(sMenuItemName, false);
            if (tsi != null) { if (tsi[0] != null) { tsi[0].Image = MenuImages[(int)mode + 5]; } }

            return mode;
        }

        /// <summary>
        /// Stops the timer so no tick runs another check while the modal dialog is open.
        /// frm_Closing restarts it, and the form is disposed once ShowDialog returns.
        /// </summary>
        private void showForm(string headerText, string messageText)
        {
            tmMain.Stop();

            frm = new frmLogin();
            frm.Closing += new System.ComponentModel.CancelEventHandler(frm_Closing);
            frm.SetDisplay(headerText, messageText, userName, userSID);
            frm.ShowDialog();
            frm.Dispose();

        }

        /// <summary>
        /// Asks the service to send the command to the phone at userPhone.PhoneIp. Any failure is
        /// swallowed, including a null userPhone before phone data has loaded, so the menu item
        /// then does nothing.
        /// </summary>
        private void SendPhoneCommand(UserService.CommandType cmd)
        {

            try
            {
                user usr = new ClientUserService();
                usr.SendPhoneCommand(userPhone.PhoneIp, cmd);

            }
            catch
            {
                //Could not send. 
            }

        }

        #region Toast
        /// <summary>
        /// Does nothing until the service returns phone data; otherwise it sets up the session
        /// watcher, the popup and the window manager. Called from the constructor and from each
        /// tick while userPhone is null.
        /// </summary>
        public void InitToast()
        {
            userPhone = getUserPhone();

            if (userPhone != null)
            {
                initUcc();
                BuildToast();
                initWindowManager();
            }
        }

        /// <summary>
        /// Any failure of the call becomes null, which the tick handler treats as a cue to try
        /// again.
        /// </summary>
        private UserPhoneInfo getUserPhone()
        {
            user usr = new ClientUserService();
            try
            {
                return usr.getUserPhoneInfo(this.userSID);
            }
            catch
            {
                return null;
            }

        }

        private void InitAbout()
        {
            aboutToast = new AboutToast();
        }

        /// <summary>
        /// Builds the session watcher from the login data the service returned; its session start
        /// and end events drive the popup and window hiding.
        /// </summary>
        private void initUcc()
        {
            ucc = new uccInfo(userPhone.LoginName, userPhone.LoginPass, userPhone.Domain,
                            userPhone.OcsServer, userPhone.Transport, userPhone.UriName);

            ucc.onSessionStart += new EventHandler(ucc_onSessionStart);
            ucc.onSessionEnd += new EventHandler(ucc_onSessionEnd);
            
        }

        private void initWindowManager()
        {
            wmMain = new WindowManager();
        }

        /// <summary>
        /// Builds the popup. The background bitmap is set with magenta (255,0,255) as its
        /// transparent color. tsPhone sits at (1,1) and later carries the caller text, and tsClose
        /// is a 16×16 button at (291,2). The caller font is a bold version of the 9 pt default.
        /// </summary>
        private void BuildToast()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            Color transparentColor = Color.FromArgb(255, 0, 255);

            //Initialize the popup window
            tbMain = new TaskbarNotifier();

            fDefaultFont = new Font(FontFamily.GenericSansSerif, 9f);
            fCallerFont = new Font(fDefaultFont, FontStyle.Bold);

            Bitmap bgBitmap = new Bitmap(asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.toasterbkg.bmp"));
            tbMain.SetBackgroundBitmap(bgBitmap, transparentColor);

            tsPhone = new TaskButton(
                    new Bitmap(asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.PhoneUp.bmp")),
                    new Bitmap(asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.PhoneDown.bmp")),
                    new Bitmap(asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.PhoneOver.bmp"))
                )
            {
                Left = 1,
                Top = 1,
                ForeColor = Color.FromArgb(42, 61, 88),
            };
            tsPhone.Click += new EventHandler(tsPhone_Click);

            tsClose = new TaskButton(
                    new Bitmap(asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.CloseUp.bmp")),
                    new Bitmap(asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.CloseDown.bmp")),
                    new Bitmap(asm.GetManifestResourceStream("solnetro.snomtastic.systray.images.CloseOver.bmp"))
                )
            {
                Left = 291,
                Top = 2,
                Height = 16,
                Width = 16
            };
            tsClose.Click += new EventHandler(tsClose_Click);

            tbMain.Controls.Add(tsPhone);
            tbMain.Controls.Add(tsClose);

            tbMain.KeepVisibleOnMouseOver = false;
            tbMain.ReShowOnMouseOver = false;
        }

        /// <summary>
        /// Fades the popup and stops a hiding thread that is still running for this session.
        /// </summary>
        protected void ucc_onSessionEnd(object sender, EventArgs e)
        {
            tbMain.Fade();

            if (thHiding != null && thHiding.IsAlive)
            {
                thHiding.Abort();
            }
        }

        /// <summary>
        /// Both modes are read from the registry at each session start. The Communicator mode
        /// decides whether WindowManager.HideWindow runs: Always hides, Busy hides only in Busy,
        /// BusyIdle or DoNotDisturb, and Never leaves the window alone.
        /// </summary>
        protected void ucc_onSessionStart(object sender, EventArgs e)
        {

            RegSettings settings = new RegSettings();

            HideToastInfo.HideToastModeType communicatorToast = settings.hideCommunicatorToastMode();
            HideToastInfo.HideToastModeType snomtasticToast = settings.hideSnomtasticToastMode();

            bool bHideWindow = false;
            switch (communicatorToast)
            {
                case HideToastInfo.HideToastModeType.Always: bHideWindow = true; break;
                case HideToastInfo.HideToastModeType.Busy:

                    switch (ucc.Availability.State)
                    {
                        case PresenceStateInfo.PresenceStateType.Busy:
                        case PresenceStateInfo.PresenceStateType.BusyIdle:
                        case PresenceStateInfo.PresenceStateType.DoNotDisturb:
                            bHideWindow = true;
                            break;
                    }
                    break;
                
            }

            if (bHideWindow)
            {
                // HideWindow runs on its own thread, so this handler does not wait for it.
                thHiding = new Thread(wmMain.HideWindow);
                thHiding.Start();
            }

            // The Snomtastic popup shows under Never, and under Busy only when the state is none
            // of the three busy states. It never shows under Always, which has no case. For
            // example, Busy with Available shows it.
            switch (snomtasticToast)
            {
                case HideToastInfo.HideToastModeType.Never: showToast(); break;
                case HideToastInfo.HideToastModeType.Busy:
                    switch (ucc.Availability.State) 
                    {
                        case PresenceStateInfo.PresenceStateType.Busy:
                        case PresenceStateInfo.PresenceStateType.BusyIdle:
                        case PresenceStateInfo.PresenceStateType.DoNotDisturb:
                            break;
                        default: showToast(); break;
                    }
                    break;
            }
        }

        protected void tsClose_Click(object sender, EventArgs e)
        {
            tbMain.Fade();
        }

        /// <summary>
        /// Sends the speaker key to the phone, then fades the popup.
        /// </summary>
        protected void tsPhone_Click(object sender, EventArgs e)
        {
            PhoneOffHook();
            tbMain.Fade();
        }

        /// <summary>
        /// Requests command.htm with key=SPEAKER over HTTPS at the phone's address, using the
        /// phone's HTTP user and password from the service. The response is closed unread, and any
        /// failure is ignored.
        /// </summary>
        private void PhoneOffHook()
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("https://" + userPhone.PhoneIp + "/command.htm?key=SPEAKER");
            req.ServerCertificateValidationCallback = delegate(Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
            {
                return true;
            };

            NetworkCredential myNetworkCredential = new NetworkCredential(userPhone.Http_User,userPhone.Http_Pass);

            req.PreAuthenticate = true;
            req.Credentials = myNetworkCredential;
            try
            {
                WebResponse res = req.GetResponse(); res.Close();
            }
            catch
            {
            }

        }

        /// <summary>
        /// Rewrites the two text lines on tsPhone: the user part of the caller's URI in bold at
        /// (44,4), and the answer prompt at (44,29). Show runs only when the popup is hidden, so a
        /// popup that is already visible only gets new text. Its arguments evaluate to 250, 3000
        /// and 250.
        /// </summary>
        private void showToast()
        {

            

            List<TextItem> arrText = new List<TextItem>();
            arrText.Add(new TextItem(ucc.Caller.Uri.User, fCallerFont, Color.FromArgb(42, 61, 88), new Point(44, 4)));
            arrText.Add(new TextItem("Click here to answer on handset.", fDefaultFont, Color.FromArgb(42, 61, 88), new Point(44, 29)));

            tsPhone.TextItems = arrText;

            if (tbMain.TaskbarState == TaskbarNotifier.TaskbarStates.hidden)
            {

                tbMain.Show( 2500/10, 3000, 2500/10);
            }
        }

        /// <summary>
        /// Shows the title with major.minor version, the product, description, user name, the phone
        /// address (empty before phone data loads) and the time of the last check.
        /// </summary>
        private void showAbout()
        {


            AssemblyInfo asm = new AssemblyInfo();

            aboutToast.Show(asm.AssemblyTitle + " " + asm.AssemblyVersion.Major.ToString() + "." + asm.AssemblyVersion.Minor.ToString(),
                asm.AssemblyProduct,
                asm.AssemblyDescription,
                this.userName,
                userPhone!=null ? userPhone.PhoneIp:"",
                this.lastCheck);

            asm = null;
        }

        #endregion

    }
}
