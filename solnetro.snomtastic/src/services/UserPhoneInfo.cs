namespace solnetro.snomtastic.services
{
    /// <summary>
    /// What the tray program needs to reach the user's phone and to sign in to the OCS server.
    /// </summary>
    public class UserPhoneInfo
    {
        public string PhoneIp { get; set; }
        public string LoginName { get; set; }
        public string LoginPass { get; set; }
        public string Domain { get; set; }
        public string OcsServer { get; set; }
        public string Transport { get; set; }
        public string UriName { get; set; }
        public string Http_User { get; set; }
        public string Http_Pass { get; set; }
    }
}
