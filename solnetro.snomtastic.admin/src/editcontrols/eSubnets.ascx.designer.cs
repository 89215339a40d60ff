namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eSubnets
    {
        protected global::Telerik.Web.UI.RadGrid rgListItems;
    }
}
