using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using solnetro.snomtastic.data.security;
using solnetro.snomtastic.data.business;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace solnetro.snomtastic.data.business
{
    /// <summary>
    /// A Phone Command to be send to a SNOM Phone via its HTTPS interface.
    /// </summary>
    public class PhoneCommand
    {
        /// <summary>
        /// Instantiates a new PhoneCommand.
        /// <para>
        /// A PhoneCommand is a command that is issued to a SNOM phone via its HTTPS interface. Commands allow you to perform
        /// specific functions including:
        /// <list type="bullet">
        ///     <item><term>Reboot</term> Reboots the phone.</item>
        ///     <item><term>Reset to Factory Defaults</term> Resets a phone to its core configuration</item>
        ///     <item><term>Re-Register</term> Re-Registers a phone with the server.</item>
        /// </list>
        /// </para>
        /// </summary>
        /// <param name="pi">A SNOM Phone in which the command is being executed against.</param>
        /// <param name="cmd">The PhoneCommand.CommandType to send to the phone.</param>
        public PhoneCommand(PhoneInfo pi, CommandType cmd)
        {
            this.Phone = pi;
            this.CommandText = getCommandText(cmd);
        }

        /// <summary>
        /// Instantiates a new PhoneCommand.
        /// <para>
        /// A PhoneCommand is a command that is issued to a SNOM phone via its HTTPS interface. Commands allow you to perform
        /// specific functions including:
        /// <list type="bullet">
        ///     <item><term>Reboot</term> Reboots the phone.</item>
        ///     <item><term>Reset to Factory Defaults</term> Resets a phone to its core configuration</item>
        ///     <item><term>Re-Register</term> Re-Registers a phone with the server.</item>
        /// </list>
        /// </para>
        /// </summary>
        /// <param name="ipAddress">The IP Address of the phone in which the command will be executed against.</param>
        /// <param name="cmd">The PhoneCommand.CommandType to send to the phone.</param>
        public PhoneCommand(String ipAddress, CommandType cmd)
        {
            // need to find the phone with the ipAddress value
            PhoneController pc = new PhoneController();
            List<PhoneInfo> phones = pc.SelectPhones();
            foreach (PhoneInfo pi in phones)
            {
                if (pi.IpAddress == ipAddress)
                {
                    this.Phone = pi;
                }
            }
            this.CommandText = getCommandText(cmd);
        }

        private String getCommandText(CommandType ct)
        {
            switch (ct)
            {
                case (CommandType.Reregister):
                    return "/line_login.htm?REREGISTER:1=Re-Register";
                case (CommandType.Reboot):
                    return "/advanced.htm?reboot=reboot";
                case (CommandType.Reset):
                    return "/advanced.htm?reset=reset";
                default:
                    return "";
            }
        }

		/// <summary>
		/// Sends the Command.
		/// </summary>
        public void SendCommand()
        {

            AppConfig ac = new AppConfig();
            solnetro.snomtastic.data.security.RijndaelEnhanced enc = new RijndaelEnhanced();
            String user = ac.Items["http_user"];
            String pwd = enc.Decrypt(ac.Items["http_pass"]);

            if (Phone != null)
            {
                // A request that has failed is not sent again, so each try makes a new one.
                Func<WebRequest> newRequest = () =>
                {
                    // Do a WebRequest.Create to the phone's HTTPS Interface and run the CommandText.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://" + Phone.IpAddress + CommandText);

                    // Add a validation callback for this request alone: the phone's certificate is its own, self-signed.
                    request.ServerCertificateValidationCallback = ((sender, certificate, chain, sslPolicyErrors) => true);

                    // Using network Credentials is preferable to inline URL, since some FW versions
                    // appear to not accept username/password credentials at the end of the URL.
                    //
                    NetworkCredential cred = new NetworkCredential(user, pwd);
                    request.PreAuthenticate = true;
                    request.Credentials = cred;
                    return request;
                };

                // This will try and run response 3 times, catching an error only after the 3rd try
                try
                {
                    WebResponse r = newRequest().GetResponse(); r.Close();
                }
                catch
                {
                    try
                    {
                        WebResponse r = newRequest().GetResponse(); r.Close();
                    }
                    catch
                    {
                        try
                        {
                            WebResponse r = newRequest().GetResponse(); r.Close();
                        }
                        catch (Exception ex)
                        {
                            // Create an entry for the event log.
                            EventLog el = new EventLog();
                            el.LogEvent(Phone.PhoneId, Phone.UserId, "", Phone.IpAddress, "", "Phone Command", ex.Message, "Error");
                        }
                    }
                }

            }

        }
        
		/// <summary>
		/// The Phone to send a Command to.
		/// </summary>
        public PhoneInfo Phone { get; set; }

        /// <summary>
        /// The Command's Text
        /// </summary>
        public String CommandText { get; set; }

        public Guid PhoneId { get; set; }
        public Guid UserId { get; set; }
        public enum CommandType { Reregister, Reboot, Reset };
    }
}
