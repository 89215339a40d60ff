/*
 * Answers a phone's firmware query with a small XML document whose single firmware element carries
 * the URL of the file the phone should upgrade to. Page_Load captures the mac query value.
 * Page_PreRender writes the document straight to the response stream, calling GetFirmwareUpdateUrl
 * to follow the phone's current firmware record to its upgrade target. When any step of that
 * lookup finds nothing, the element is written empty.
 */
using System;
using System.Web;
using System.Text;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using System.Xml;
using System.Xml.XPath;

using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;

namespace solnetro.snomtastic.phone
{
    public partial class firmware : System.Web.UI.Page
    {
        #region Properties

        public string host { get; set; }
        public string macAddress { get; set; }

        /// <summary>
        /// Supplies siteRoot, the prefix of the firmware file URL.
        /// </summary>
        public AppConfig ac = new AppConfig();
        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            macAddress = Request.QueryString["mac"];
            host = Request.Url.Host;
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            Response.ContentType = "text/xml";
            Response.ContentEncoding = Encoding.UTF8;

            // CloseOutput is set, so closing the XML writer also closes this writer and the
            // response stream once the document ends.
            using (TextWriter tw = new StreamWriter(Response.OutputStream, Encoding.UTF8))
            {
                XmlWriterSettings xwSettings = new XmlWriterSettings()
                {
                    OmitXmlDeclaration = false,
                    CloseOutput = true
                };
                XmlWriter xw = XmlWriter.Create(tw, xwSettings);

                xw.WriteStartElement("firmware-settings"); //   Start ROOT OF DOC

                #region firmware info
                xw.WriteStartElement("firmware");
                xw.WriteAttributeString("perm", "");
                xw.WriteValue(GetFirmwareUpdateUrl());
                xw.WriteEndElement();
                #endregion

                xw.WriteEndElement();   //   End ROOT OF DOC

                //done writing file
                xw.Close();
            }

        }

        #endregion

        #region functions/methods
        /// <summary>
        /// Writes one element named sName with a perm attribute. It adds idx only when sIndex is
        /// not the empty string, then writes the value as text.
        /// </summary>
        protected void WriteSetting(ref XmlWriter w, string sName, string sSecurity, string sIndex, string sValue)
        {
            w.WriteStartElement(sName);
            w.WriteAttributeString("perm", sSecurity);
            if (sIndex != string.Empty)
            {
                w.WriteAttributeString("idx", sIndex);
            }
            w.WriteValue(sValue);
            w.WriteEndElement();
        }

        /// <summary>
        /// Follows three links: the phone by MAC, the phone's current firmware, and then the
        /// firmware named by that record's UpgardeTo. A null record or an empty Guid at any link
        /// leaves the result as the empty string, so a phone with no upgrade path gets an empty
        /// firmware element.
        /// </summary>
        protected string GetFirmwareUpdateUrl()
        {
            string fwUrl = "";
            PhoneController pCtrl = new PhoneController();
            PhoneInfo myPI = pCtrl.SelectPhoneByMacAddress(macAddress);
            if (myPI != null)
            {
                if (myPI.FirmwareId != Guid.Empty)
                {
                    FirmwareController fCtrl = new FirmwareController();
                    FirmwareInfo mfi = fCtrl.SelectFirmware(myPI.FirmwareId);
                    if (mfi != null)
                    {
                        if (mfi.UpgardeTo != Guid.Empty)
                        {
                            FirmwareInfo ufi = fCtrl.SelectFirmware(mfi.UpgardeTo);
                            if (ufi != null)
                            {
                                // siteRoot is joined to "firmware/" with no separator added, so it
                                // has to end with a slash for the URL to be well formed.
                                fwUrl = ac.Items["siteRoot"] + "firmware/" + ufi.FileUrl;

                            }

                        }

                    }
                }

            }
            return fwUrl;
        }
        #endregion

    }
}
