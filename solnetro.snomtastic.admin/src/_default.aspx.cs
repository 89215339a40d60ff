/*
 * Hosts one edit user control at a time in pnlBody, chosen from the navigation tree, the
 * app-config link, or a NavEvent raised by the hosted control itself. The hosted control's file
 * name is kept in view state, and Page_Load reloads it on every request, because ASP.NET does not
 * recreate a control added in code on postback. LoadEditControl is the single path that swaps
 * controls: it removes the old one, loads the new one with its item and parent ids, subscribes to
 * its NavEvent and hands its ActionList to the action buttons.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.admin.editcontrols;
using solnetro.snomtastic.data.business;

namespace solnetro.snomtastic.admin {

    public class _default : System.Web.UI.Page
    {
        /// <summary>
        /// Joined to the name in LoadControl, so callers pass bare file names such as
        /// "ePhones.ascx".
        /// </summary>
        const string eControlPath = "~/editcontrols/";
        /// <summary>
        /// A data item ImageUrl of "add.png" becomes "~/images/icons/add.png".
        /// </summary>
        const string eIconPath = "~/images/icons/";

        protected System.Web.UI.HtmlControls.HtmlForm frmMain;
        protected Telerik.Web.UI.RadScriptManager rsmMain;
        protected Telerik.Web.UI.RadSplitter rsMain;
        protected Telerik.Web.UI.RadPane rpHeader;
        protected Telerik.Web.UI.RadPane rpBodyHolder;
        protected Telerik.Web.UI.RadSplitter rsBodyHolder;
        protected Telerik.Web.UI.RadPane rpNavigation;
        protected System.Web.UI.UpdatePanel upNavigation;
        protected System.Web.UI.WebControls.ImageButton ibRebindTree;
        protected Telerik.Web.UI.RadTreeView rtNavigation;
        protected Telerik.Web.UI.RadSplitBar spiltNav;
        protected Telerik.Web.UI.RadPane rpBody;
        protected System.Web.UI.UpdatePanel upBody;
        protected System.Web.UI.WebControls.Panel pnlBody;
        protected Telerik.Web.UI.RadSplitBar rsbActions;
        protected Telerik.Web.UI.RadPane rpActions;
        protected System.Web.UI.UpdatePanel upActions;
        protected controls.ActionButtons abMain;
        protected Telerik.Web.UI.RadPane rpFooter;
        protected System.Web.UI.UpdatePanel upFooter;
        protected Telerik.Web.UI.RadTextBox rtbFooter;
        protected System.Web.UI.WebControls.LinkButton lbAppConfig;

        /// <summary>
        /// Current User Control - the content panel control
        /// </summary>
        private EditBase ActiveControl { get; set; }
        /// <summary>
        /// Current User Control Name (less ~/editcontrols/ prefix)
        /// </summary>
        private string CurrentControl
        {
            // Empty until a control has been loaded; Page_Load then shows ePhones.ascx.
            get
            {
                if (ViewState["CurrentControl"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return ViewState["CurrentControl"].ToString();
                }
            }
            set
            {
                ViewState["CurrentControl"] = value;
            }
        }
        /// <summary>
        /// Converts usercontrol path to control id.
        /// Strips off the extension and removes "/" and "~" characters
        /// </summary>
        /// <param name="controlName">the control url</param>
        /// <returns>the control id</returns>
        private string getControlId(string controlName)
        {
            // Everything from the first dot on is dropped, then slashes and tildes, so
            // "ePhones.ascx" gives the id "ePhones" and "~/x/eY.ascx" gives "xeY".
            controlName = controlName.Split('.')[0]; // removes .ascx
            return controlName.Replace("/", "").Replace("~", ""); // removes / and ~
        }

        /// <summary>
        /// Page Load Event Handler 
        /// </summary>
        /// <param name="sender">the page</param>
        /// <param name="e">event parameters</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The tree is bound on the first request only; ibRebindTree rebinds it on demand.
            if (!Page.IsPostBack)
            {
                BuildTree();
            }
            
            // The control must exist again on every postback so its grid commands and action
            // clicks can be raised against it.
            if (CurrentControl != string.Empty)
            {
                LoadEditControl(CurrentControl);
            }
            else
            {
                LoadEditControl("ePhones.ascx");
            }
        }

        /// <summary>
        /// Postback events run after Page_Load, so by the time abMain_ActionEvent fires, Page_Load
        /// has already reloaded ActiveControl.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            ibRebindTree.Click += new System.Web.UI.ImageClickEventHandler(ibRebindTree_Click);
            lbAppConfig.Click += new System.EventHandler(lbAppConfig_Click);
            rtNavigation.NodeClick += new Telerik.Web.UI.RadTreeViewEventHandler(rtNavigation_NodeClick);
            rtNavigation.NodeDataBound += new Telerik.Web.UI.RadTreeViewEventHandler(rtNavigation_NodeDataBound);
            abMain.ActionEvent += new controls.ActionButtons.ActionEventHandler(abMain_ActionEvent);
        }
        protected void ibRebindTree_Click(object sender, ImageClickEventArgs e)
        {
            // Handles rebind tree header button click
            BuildTree();
            upNavigation.Update();
        }
        protected void lbAppConfig_Click(object sender, EventArgs e)
        {
            // Both panels are refreshed because the hosted control and its buttons change
            // together.
            LoadEditControl("eAppConfig.ascx", Guid.Empty);
            upActions.Update();
            upBody.Update();
        }
        protected void abMain_ActionEvent(object sender, solnetro.snomtastic.admin.components.ActionClickArgs e)
        {
            ActiveControl.EditBase_ActionEvent(this, e);
        }
        protected void ctrl_NavEvent(object sender, solnetro.snomtastic.admin.components.NavEventArgs e)
        {
            // Names arrive without extension, e.g. "eFirmware" with an id loads "eFirmware.ascx"
            // for that firmware; a list naming itself ("ePhones") comes back fresh because
            // LoadEditControl first removes the current control.
            LoadEditControl(e.ControlName + ".ascx", e.ItemId, e.ParentId);
        }

        protected void rtNavigation_NodeClick(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            SiteNavController oNav = new SiteNavController();
            // The node value is the SiteNavId bound in BuildTree; if several entries share it, the
            // last one's ControlUrl wins, and a node without a url loads nothing.
            Guid id = new Guid(e.Node.Value);
            List<SiteNavInfo> l = oNav.GetSiteNavigationElements();
            string controlUrl = string.Empty;
            foreach (SiteNavInfo sn in l)
            {
                if (sn.SiteNavId == id)
                {
                    controlUrl = sn.ControlUrl;
                }
            }
            if (controlUrl != string.Empty)
                LoadEditControl(controlUrl, id);

            oNav = null;
            upActions.Update();
            upBody.Update();
        }

        protected void rtNavigation_NodeDataBound(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            if (((SiteNavInfo)e.Node.DataItem).ImageUrl != string.Empty)
            {
                e.Node.ImageUrl = eIconPath + ((SiteNavInfo)e.Node.DataItem).ImageUrl;
            }
        }

        private void BuildTree()
        {
            SiteNavController oNav = new SiteNavController();
            List<SiteNavInfo> l = oNav.GetSiteNavigationElements();
            // ParentId is matched against another item's SiteNavId to nest nodes; SiteNavId also
            // becomes the node value read by rtNavigation_NodeClick.
            rtNavigation.DataSource = l;
            rtNavigation.DataTextField = "Name";
            rtNavigation.DataValueField = "SiteNavId";
            rtNavigation.DataFieldID = "SiteNavId";
            rtNavigation.DataFieldParentID = "ParentId";
            rtNavigation.DataBind();
            oNav = null;
        }

        /// <summary>
        /// Load the Edit User Control, 
        /// </summary>
        /// <param name="controlName">user control filename</param>
        private void LoadEditControl(string controlName)
        {
            LoadEditControl(controlName, Guid.Empty, Guid.Empty);
        }
        private void LoadEditControl(string controlName, Guid ItemId)
        {
            LoadEditControl(controlName, ItemId, Guid.Empty);
        }
        /// <summary>
        /// Puts my dynamic user control onto the page
        /// </summary>
        /// <param name="controlName"></param>
        /// <param name="ItemId"></param>
        /// <param name="ParentId"></param>
        private void LoadEditControl(string controlName, Guid ItemId, Guid ParentId)
        {
            Control c;
            if (CurrentControl != null)
            {
                // Removing the old control first means reloading the same name (a Refresh) yields
                // a new instance.
                c = pnlBody.FindControl(getControlId(CurrentControl));
                if (!Object.Equals(c, null))
                {
                    pnlBody.Controls.Remove(c);
                }
            }

            string controlId = getControlId(controlName);
            Control nc = pnlBody.FindControl(controlId);
            if (Object.Equals(nc, null))
            {
                UserControl loadedControl = (UserControl)LoadControl(eControlPath + controlName);
                // Stored before the control joins the page, so the next request reloads this one.
                CurrentControl = controlName;
                loadedControl.ID = controlId;
                ((EditBase)loadedControl).ItemId = ItemId;
                ((EditBase)loadedControl).ParentId = ParentId;
                // ItemId and ParentId are set before Add because adding runs the control's Init at
                // once, and eShowConfig reads ItemId in its Page_Init.
                pnlBody.Controls.Add(loadedControl);
                // Subscribing here routes the new control's navigation requests back to
                // ctrl_NavEvent.
                ActiveControl = (EditBase)pnlBody.FindControl(controlId);
                // NAV EVENT SUBSCRIBER - OBTAIN THE NAV EVENT!
                ActiveControl.NavEvent += new solnetro.snomtastic.admin.components.EditBase.NavEventHandler(ctrl_NavEvent);
                abMain.UpdateButtons(ActiveControl.ActionList);
            }
            upActions.Update();
            upBody.Update();
        }
    }
}
