namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eGroups
    {
        protected global::Telerik.Web.UI.RadGrid rgListItems;
    }
}
