/*
 * Saves an uploaded firmware file into the application's firmware folder and stores the bare file
 * name in hfUploadedFile for the page to read. Before saving, the resolved target path is checked
 * to stay inside that folder.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace solnetro.snomtastic.admin.controls
{
	public partial class FileUpload : System.Web.UI.Page
	{
        public string FilePath
        {
            // Uploads go to the application's firmware folder, a link to the site's /firmware/ folder.
            get { return Server.MapPath("~/firmware/"); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void ibUpload_Click(object sender, ImageClickEventArgs e)
        {
            if (fuFirmware.HasFile)
            {
                // GetFileName drops any directory part sent with the upload, e.g. "C:\fw\snom.bin"
                // becomes "snom.bin".
                string fileName = Path.GetFileName(fuFirmware.FileName);
                string basePath = Path.GetFullPath(FilePath);
                // The trailing separator makes the prefix test below match a whole folder name, so
                // a sibling folder such as "firmware2" cannot pass as "firmware".
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                string targetPath = Path.GetFullPath(Path.Combine(basePath, fileName));
                // The length test rejects a target that resolves to the folder itself.
                if (!string.IsNullOrEmpty(fileName)
                    && targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)
                    && targetPath.Length > basePath.Length)
                {
                    fuFirmware.SaveAs(targetPath);
                    hfUploadedFile.Value = fileName;
                }
            }
        }
	}
}
