namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eUser
    {
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::System.Web.UI.WebControls.Label lblHeaderLeft;
        protected global::System.Web.UI.WebControls.Label lblHeaderRight;
        protected global::Telerik.Web.UI.RadComboBox ddUser;
        protected global::Telerik.Web.UI.RadComboBox ddGroups;
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        protected global::System.Web.UI.WebControls.Label lblPasswordUpdate;
        protected global::System.Web.UI.WebControls.Label lblPasswordUpdateAD;
        protected global::System.Web.UI.WebControls.Label lblCreatedDate;
        protected global::System.Web.UI.WebControls.Label lblUpdatedDate;
        protected global::System.Web.UI.WebControls.Label lblLastAccessDate;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
    }
}
