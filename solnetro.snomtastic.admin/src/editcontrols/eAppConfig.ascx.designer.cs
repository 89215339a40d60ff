namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eAppConfig
    {
        protected global::Telerik.Web.UI.RadTextBox txtAdRoot;
        protected global::Telerik.Web.UI.RadTextBox txtAdFilter;
        protected global::Telerik.Web.UI.RadTextBox txtAdLogin;
        protected global::Telerik.Web.UI.RadTextBox txtAdPassword;
        protected global::Telerik.Web.UI.RadTextBox txtSiteRoot;
        protected global::Telerik.Web.UI.RadTextBox txtHttp_User;
        protected global::Telerik.Web.UI.RadTextBox txtHttp_Pass;
        protected global::System.Web.UI.WebControls.CheckBox chkEnableErrorMode;
        protected global::Telerik.Web.UI.RadTextBox txtFailModeDelay;
        protected global::Telerik.Web.UI.RadTextBox txtMaxRegAttempts;
        protected global::Telerik.Web.UI.RadTextBox txtLogHours;
        protected global::Telerik.Web.UI.RadTextBox txtDomain;
        protected global::Telerik.Web.UI.RadTextBox txtOcsServer;
        protected global::Telerik.Web.UI.RadTextBox txtTransport;
    }
}
