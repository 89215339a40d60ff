namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eConfigurationSetting
    {
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::System.Web.UI.WebControls.Label lblHeaderLeft;
        protected global::System.Web.UI.WebControls.Label lblHeaderRight;
        protected global::System.Web.UI.WebControls.Label lblSetting;
        protected global::System.Web.UI.WebControls.TextBox txtValue;
        protected global::Telerik.Web.UI.RadComboBox ddPermissionFlag;
        protected global::System.Web.UI.WebControls.CheckBox chkActive;
        protected global::System.Web.UI.WebControls.TextBox txtPattern;
        protected global::System.Web.UI.WebControls.TextBox txtReplacement;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
        protected global::System.Web.UI.WebControls.HiddenField hfParentId;
    }
}
