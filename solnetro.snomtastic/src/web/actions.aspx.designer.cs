namespace solnetro.snomtastic.web
{
    public partial class actions
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
