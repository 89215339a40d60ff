/*
 * Handles a phone's provisioning request by recording what the phone reports about itself and, if
 * the phone is known, pointing it at its settings document. Page_Load reads the mac query value,
 * user agent and client address. captureRequest then looks the phone up by MAC, refreshes its
 * model, firmware and subnet links from lookup tables, and saves it. Page_PreRender uses the
 * returned flag, and for an unknown or missing MAC it writes nothing to the response body.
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
using System.Collections.Generic;
using System.DirectoryServices;

using System.Xml;
using System.Xml.XPath;

using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.ip;

namespace solnetro.snomtastic.phone
{
    public partial class phone : System.Web.UI.Page
    {
        #region Properties

        public string host { get; set; }
        public string appPath { get; set; }
        public string macAddress { get; set; }
        public string userAgent { get; set; }
        public string ipAddress { get; set; }
        /// <summary>
        /// Set from captureRequest; it is true only when a phone with this MAC was found and
        /// updated.
        /// </summary>
        public bool phoneExists { get; set; }

        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            macAddress = Request.QueryString["mac"];
            host = Request.Url.Authority;

            userAgent = Request.ServerVariables["HTTP_USER_AGENT"]; 
            ipAddress = Request.UserHostAddress;

            phoneExists = captureRequest();
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            Response.ContentType = "text/xml";
            Response.ContentEncoding = Encoding.UTF8;
            if (phoneExists) {
                using (TextWriter tw = new StreamWriter(Response.OutputStream, Encoding.UTF8))
                {
                    XmlWriterSettings xwSettings = new XmlWriterSettings()
                    {
                        OmitXmlDeclaration = false,
                        CloseOutput = true
                    };
                    XmlWriter xw = XmlWriter.Create(tw, xwSettings);

                    xw.WriteStartElement("setting-files"); //   Start ROOT OF DOC
                    xw.WriteStartElement("file");
                    // The settings URL carries the same MAC, so the settings page loads the record
                    // saved in captureRequest.
                    xw.WriteAttributeString("url", ac.Items["siteRoot"] + "phone/settings.aspx?mac=" + macAddress);
                    xw.WriteEndElement();

                    xw.WriteEndElement();   //   End ROOT OF DOC

                    //done writing file
                    xw.Close();
                }
            }

        }

        #endregion

        #region function/methods

        public AppConfig ac = new AppConfig();

        /// <summary>
        /// Returns false for a null or empty MAC, or for one with no phone record. Otherwise it
        /// overwrites the record's updated date, agent and address, plus the model, firmware and
        /// boot loader parsed from the agent. It also clears Extension, re-resolves the lookup ids
        /// and saves the record.
        /// </summary>
        private bool captureRequest()
        {
            PhoneController pc = new PhoneController();

            if (!(macAddress == null) & macAddress != string.Empty)
            {
                PhoneInfo pi = pc.SelectPhoneByMacAddress(macAddress);
                if(pi !=null) {
                    pi.UpdatedDate = DateTime.UtcNow;
                    pi.UserAgent = userAgent;
                    pi.IpAddress = ipAddress;
            
                    // UserAgentInfo parses the model, firmware and boot loader out of the user
                    // agent string.
                    UserAgentInfo phoneInfoUA = new UserAgentInfo(userAgent);
                    pi.Model = phoneInfoUA.Model;
                    pi.Firmware = phoneInfoUA.Firmware;
                    pi.BootLoader = phoneInfoUA.BootLoader;
                    pi.Extension = "";

                    ModelController modelControl = new ModelController();
                    List<ModelInfo> models = modelControl.SelectModels();
                    // The loop has no break, so if several models share the name, the last one
                    // listed wins. With no match, ModelId keeps its stored value.
                    foreach (ModelInfo model in models)
                    {
                        if (pi.Model == model.Name)
                        {
                            pi.ModelId = model.ModelId;
                        }
                    }

                    FirmwareController firmwareControl = new FirmwareController();

                    List<FirmwareInfo> firmwares = firmwareControl.SelectFirmwares();
                    // Firmware is matched on both version and the ModelId just resolved, so the
                    // model loop has to run first.
                    foreach (FirmwareInfo firmware in firmwares)
                    {
                        if (pi.Firmware == firmware.Version && pi.ModelId == firmware.ModelId)
                        {
                            pi.FirmwareId = firmware.FirmwareId;
                        }
                    }
                    
                    
                    // Any failure while converting the address or reading subnets is swallowed.
                    // SubnetId stays unchanged and the phone record is still saved.
                    try
                    {
                        IPTool ipTools = new IPTool(ipAddress);
                        int ipAddressNumber = (int)ipTools.IPAddressToNumber(ipAddress);
                        SubnetController subnetControl = new SubnetController();
                        List<SubnetInfo> subnets = subnetControl.SelectSubnets();
                        foreach (SubnetInfo subnet in subnets)
                        {
                            // Bounds are inclusive, and when ranges overlap the last matching
                            // subnet in the list wins.
                            if (ipAddressNumber >= subnet.StartInt && ipAddressNumber <= subnet.EndInt)
                            {
                                pi.SubnetId = subnet.SubnetId;
                            }
                        }
                    }
                    catch { }

                    pc.UpdatePhone(pi);

                    return true;
                }
            }

            return false;
        }

        #endregion //functions
    }
}
