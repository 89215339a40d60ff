/*
 * Receives event callbacks from phones, identified by the mac and action query values, and updates
 * the phone record to match. Page_Load loads the phone and sends log_on and reg_failed to handlers
 * that change pi in place. It logs any other action, and saves pi only when the handler reports a
 * change. Registration failures are escalated across calls using ReRegisterCount and
 * FirstFailedDate, which are kept on the phone record: the page re-registers first, reboots after
 * repeated failures, and marks the registration failed when the account is locked out.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;



namespace solnetro.snomtastic.web
{
    public partial class actions : System.Web.UI.Page
    {
        #region properties
        public AppConfig ac = new AppConfig();
        public string macAddress { get; set; }
        public string action { get; set; }

        public string ipAddress { get; set; }

        public string userAgent { get; set; }
        /// <summary>
        /// Loaded once in Page_Load and shared by the handlers and LogPhoneEvent, which read or
        /// modify it.
        /// </summary>
        public PhoneInfo pi { get; set; }
        #endregion

        #region events
        protected void Page_Load(object sender, EventArgs e)
        {
            macAddress = Request.QueryString["mac"];
            action = Request.QueryString["action"];

            ipAddress = Request.UserHostAddress;
            userAgent = Request.ServerVariables["HTTP_USER_AGENT"]; 

            PhoneController pc = new PhoneController();
            pi = pc.SelectPhoneByMacAddress(macAddress);

            bool changeMade = false;
            // An unknown MAC is ignored entirely, with nothing logged, since LogPhoneEvent needs
            // pi.
            if (pi != null)
            {                
                switch (action)
                {
                    case "reg_failed":
                        changeMade = UpdateRegistrationFailed();
                        break;

                    case "log_on":
                        changeMade = UpdateLogin();
                        break;
                   
                    default:
                        changeMade = false;
                        LogPhoneEvent("Action Event (" + action + ")", "Information");
                        break;
                }
                if (changeMade)
                {
                    pc.UpdatePhone(pi);
                }
            }
        }
        #endregion

        #region functions/methods

        /// <summary>
        /// Clears the failure state, so the settings page stops serving its failure block and the
        /// next failure starts the re-register sequence from zero.
        /// </summary>
        protected bool UpdateLogin() {
            if (pi != null)
            {
                LogPhoneEvent("Action: Phone Log In", "Information");
                pi.RegistrationFailed = false;
                pi.ReRegisterCount = 0;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when pi was changed and must be saved. Returns false when the phone has no
        /// user or the user record is missing; in that case only an error is logged.
        /// </summary>
        protected bool UpdateRegistrationFailed() {
            if (pi.UserId != Guid.Empty)
            {
                UserController uc = new UserController();
                UserInfo user = uc.SelectUser(pi.UserId);
                if (user != null)
                {
                    adSecurity asecurity = new adSecurity();
                    // A locked-out account ends the sequence: the count is reset and
                    // RegistrationFailed is set, which the settings page turns into its failure
                    // response.
                    if (asecurity.accountlockedOut(user.UserName, user.PasswordUpdate))
                    {
                        LogPhoneEvent("Action: Registration Failed (Account Locked)", "Information");
                        pi.ReRegisterCount = 0;
                        pi.RegistrationFailed = true;
                    }
                    else if (pi.ReRegisterCount == 0)
                    {
                        SendPhoneCommand(PhoneCommand.CommandType.Reregister);
                        pi.ReRegisterCount = 1;
                        pi.FirstFailedDate = DateTime.Now;
                        LogPhoneEvent("Action: Registration Failed (First)", "Information");
                    }
                    else
                    {
                        // Both limits fall back to defaults of 5 attempts and 300 seconds when the
                        // config value is missing or not an integer.
                        int MaxRegAttempts;
                        try
                        {
                            MaxRegAttempts = int.Parse(ac.Items["MaxRegAttempts"]);
                        }
                        catch
                        {
                            MaxRegAttempts = 5;
                        }
                        int RebootDelay;
                        try
                        {
                            RebootDelay = int.Parse(ac.Items["RebootDelay"]);
                        }
                        catch
                        {
                            RebootDelay = 300;
                        }
                        // A worked example with the defaults: the first failure sets the count to
                        // 1, and failures two to five within 300 seconds of the first raise it to
                        // 5. The sixth failure finds the count equal to 5, so it reboots the phone
                        // and restarts the window with the count at 1.
                        if (DateTime.Now < pi.FirstFailedDate.AddSeconds(RebootDelay))
                        {
                            if (pi.ReRegisterCount == MaxRegAttempts)
                            {
                                SendPhoneCommand(PhoneCommand.CommandType.Reboot);
                                pi.ReRegisterCount = 1;
                                pi.FirstFailedDate = DateTime.Now; //Reset First Failed Date
                                LogPhoneEvent("Action: Registration Failed (Phone Rebooted)", "Information");
                            }
                            else
                            {
                                SendPhoneCommand(PhoneCommand.CommandType.Reregister);
                                pi.ReRegisterCount = pi.ReRegisterCount + 1;
                                LogPhoneEvent("Action: Registration Failed (Try Auto Re-Register)", "Information");
                            }
                        }
                        else
                        {
                            LogPhoneEvent("Action: Registration Failed (waiting for delay period)", "Information");
                            pi.ReRegisterCount = 0; // the delay has passed: the next failure starts again with a re-register
                            return true;
                        }
                    }
                }
                else
                {
                    LogPhoneEvent("Action: Registration Failed (User Data Error)", "Error");
                    return false;
                }
            }
            else
            {
                LogPhoneEvent("Action: Registration Failed (No User Selected)", "Error");
                return false;
            }
            // Reached after each branch that changed pi, including the locked-out case.
            return true;
        }

        /// <summary>
        /// Reads pi, so it may only be called once a phone record has been loaded.
        /// </summary>
        private void LogPhoneEvent(string EventMessage, string EventType)
        {
            EventLog evLog = new EventLog();
            evLog.LogEvent(pi.PhoneId, pi.UserId, macAddress, ipAddress, userAgent, "Phone", EventMessage, EventType);
        }


        private void SendPhoneCommand(PhoneCommand.CommandType cmd)
        {
            PhoneCommand pc = new PhoneCommand(pi, cmd);
            pc.SendCommand();
        }



        #endregion functions
    }
}
