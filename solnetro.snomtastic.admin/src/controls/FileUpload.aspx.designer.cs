namespace solnetro.snomtastic.admin.controls
{
    public partial class FileUpload
    {
        protected global::System.Web.UI.WebControls.FileUpload fuFirmware;
        protected global::System.Web.UI.WebControls.HiddenField hfUploadedFile;
    }
}
