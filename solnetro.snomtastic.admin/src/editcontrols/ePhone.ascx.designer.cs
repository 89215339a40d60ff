namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class ePhone
    {
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::System.Web.UI.WebControls.Label lblHeaderLeft;
        protected global::System.Web.UI.WebControls.Label lblHeaderRight;
        protected global::System.Web.UI.WebControls.TextBox txtMacAddress;
        protected global::Telerik.Web.UI.RadComboBox ddUsers;
        protected global::System.Web.UI.WebControls.CheckBox chkRegistrationFailed;
        protected global::Telerik.Web.UI.RadComboBox ddConfiguration;
        protected global::System.Web.UI.WebControls.TextBox txtSerialNumber;
        protected global::System.Web.UI.WebControls.TextBox txtIpAddress;
        protected global::System.Web.UI.WebControls.HyperLink hlManagePhone;
        protected global::System.Web.UI.WebControls.Image imgManagePhone;
        protected global::System.Web.UI.WebControls.TextBox txtUserAgent;
        protected global::System.Web.UI.WebControls.TextBox txtModel;
        protected global::System.Web.UI.WebControls.TextBox txtFirmware;
        protected global::System.Web.UI.WebControls.TextBox txtLastUpdated;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
        protected global::System.Web.UI.WebControls.Button btnConfig;
    }
}
