namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eSettings
    {
        protected global::Telerik.Web.UI.RadGrid rgListItems;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
        protected global::System.Web.UI.WebControls.HiddenField hfSelectedItemId;
        protected global::System.Web.UI.WebControls.HiddenField hfCategoryId;
        protected global::System.Web.UI.WebControls.HiddenField hfSubCategoryId;
    }
}
