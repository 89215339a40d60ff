namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eEventLog
    {
        protected global::Telerik.Web.UI.RadGrid rgListItems;
        protected global::System.Web.UI.WebControls.HiddenField hfSelectedItemId;
    }
}
