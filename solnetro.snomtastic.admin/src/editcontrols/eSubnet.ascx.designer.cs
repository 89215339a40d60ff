namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eSubnet
    {
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::System.Web.UI.WebControls.Label lblHeaderLeft;
        protected global::System.Web.UI.WebControls.Label lblHeaderRight;
        protected global::System.Web.UI.WebControls.TextBox txtIP;
        protected global::Telerik.Web.UI.RadComboBox ddMasks;
        protected global::Telerik.Web.UI.RadComboBox ddConfigurations;
        protected global::System.Web.UI.WebControls.TextBox txtIPStart;
        protected global::System.Web.UI.WebControls.TextBox txtIPEnd;
        protected global::Telerik.Web.UI.RadInputManager rimMain;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
    }
}
