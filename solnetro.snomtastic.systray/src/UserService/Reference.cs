namespace solnetro.snomtastic.systray.UserService {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://solnetro.example/")]
    public enum CommandType {
        
        /// <remarks/>
        Reregister,
        
        /// <remarks/>
        Reboot,
        
        /// <remarks/>
        Reset,
    }
    
    /// <remarks/>
    [System.Web.Services.WebServiceBindingAttribute(Name="userSoap", Namespace="http://solnetro.example/")]
    public partial class user : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://solnetro.example/NeedPasswordUpdate", RequestNamespace="http://solnetro.example/", ResponseNamespace="http://solnetro.example/")]
        public bool NeedPasswordUpdate(string sid) {
            object[] results = this.Invoke("NeedPasswordUpdate", new object[] {sid});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://solnetro.example/SendPhoneCommand", RequestNamespace="http://solnetro.example/", ResponseNamespace="http://solnetro.example/")]
        public void SendPhoneCommand(string phoneIp, CommandType cmd) {
            this.Invoke("SendPhoneCommand", new object[] {phoneIp, cmd});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://solnetro.example/UpdatePassword", RequestNamespace="http://solnetro.example/", ResponseNamespace="http://solnetro.example/")]
        public bool UpdatePassword(string sid, string password) {
            object[] results = this.Invoke("UpdatePassword", new object[] {sid, password});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://solnetro.example/getUserPhoneInfo", RequestNamespace="http://solnetro.example/", ResponseNamespace="http://solnetro.example/")]
        public UserPhoneInfo getUserPhoneInfo(string sid) {
            object[] results = this.Invoke("getUserPhoneInfo", new object[] {sid});
            return ((UserPhoneInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://solnetro.example/isValidCredentials", RequestNamespace="http://solnetro.example/", ResponseNamespace="http://solnetro.example/")]
        public bool isValidCredentials(string user, string password) {
            object[] results = this.Invoke("isValidCredentials", new object[] {user, password});
            return ((bool)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://solnetro.example/")]
    public partial class UserPhoneInfo {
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void NeedPasswordUpdateCompletedEventHandler(object sender, NeedPasswordUpdateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void SendPhoneCommandCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void UpdatePasswordCompletedEventHandler(object sender, UpdatePasswordCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void getUserPhoneInfoCompletedEventHandler(object sender, getUserPhoneInfoCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void isValidCredentialsCompletedEventHandler(object sender, isValidCredentialsCompletedEventArgs e);
    
    /// <remarks/>
    public partial class NeedPasswordUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal NeedPasswordUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public partial class UpdatePasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal UpdatePasswordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public partial class getUserPhoneInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal getUserPhoneInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public UserPhoneInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UserPhoneInfo)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public partial class isValidCredentialsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal isValidCredentialsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
