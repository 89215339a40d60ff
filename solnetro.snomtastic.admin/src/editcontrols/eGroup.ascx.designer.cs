namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eGroup
    {
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::System.Web.UI.WebControls.Label lblHeaderLeft;
        protected global::System.Web.UI.WebControls.Label lblHeaderRight;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::Telerik.Web.UI.RadComboBox ddConfiguration;
        protected global::Telerik.Web.UI.RadInputManager rimMain;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
    }
}
