namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eModels
    {
        protected global::Telerik.Web.UI.RadGrid rgListItems;
    }
}
