namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eEventLogItem
    {
        protected global::System.Web.UI.WebControls.TextBox txtEventDate;
        protected global::System.Web.UI.WebControls.TextBox txtEventType;
        protected global::System.Web.UI.WebControls.TextBox txtMacAddress;
        protected global::System.Web.UI.WebControls.TextBox txtIpAddress;
        protected global::System.Web.UI.WebControls.TextBox txtUserAgent;
        protected global::System.Web.UI.WebControls.TextBox txtEventMessage;
        protected global::System.Web.UI.WebControls.TextBox txtUserName;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
    }
}
