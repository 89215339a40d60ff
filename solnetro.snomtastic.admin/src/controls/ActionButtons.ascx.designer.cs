namespace solnetro.snomtastic.admin.controls
{
    public partial class ActionButtons
    {
        protected global::System.Web.UI.WebControls.Panel pnlButtons;
    }
}
