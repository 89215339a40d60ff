namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eConfigurationSettings
    {
        protected global::System.Web.UI.WebControls.Label lblHeaderLeft;
        protected global::Telerik.Web.UI.RadGrid rgListItems;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
    }
}
