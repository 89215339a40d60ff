namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eFirmware
    {
        protected global::Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
        protected global::System.Web.UI.WebControls.Label lblHeaderLeft;
        protected global::System.Web.UI.WebControls.Label lblHeaderRight;
        protected global::System.Web.UI.WebControls.TextBox txtVersion;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Label lblModel;
        protected global::Telerik.Web.UI.RadComboBox ddConfiguration;
        protected global::System.Web.UI.WebControls.TextBox txtBootLoader;
        protected global::Telerik.Web.UI.RadComboBox ddFirmware;
        protected global::System.Web.UI.WebControls.CheckBox chkSendXml;
        protected global::Telerik.Web.UI.RadComboBox ddFiles;
        protected global::System.Web.UI.WebControls.ImageButton ipUpload;
        protected global::Telerik.Web.UI.RadInputManager rimMain;
        protected global::System.Web.UI.WebControls.HiddenField hfItemId;
        protected global::System.Web.UI.WebControls.HiddenField hfModelId;
        protected global::System.Web.UI.WebControls.HiddenField hfFileUploaded;
        protected global::System.Web.UI.WebControls.ImageButton ibUpdateFiles;
        protected global::Telerik.Web.UI.RadWindowManager rwm;
        protected global::Telerik.Web.UI.RadWindow rwUpload;
    }
}
