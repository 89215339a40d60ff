/*
 * Lists all groups in a grid sorted by name, with each group's configuration name filled in, and
 * lets the user add, edit or delete a group. Editing a row from the grid or through the Edit
 * action opens the eGroup screen with that group's id, and Add opens it with Guid.Empty. Delete
 * removes the group and navigates back to this list screen.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;


using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;

namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eGroups : solnetro.snomtastic.admin.components.EditBase
    {
        /// <summary>
        /// The grid is bound when the screen opens; a postback keeps the rows the user saw, so an
        /// action reaches the group selected.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (rgListItems.Items.Count == 0) BindGridItems();
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // Attached during Init so the grid's edit command reaches rgListItems_ItemCommand on
            // postback.
            this.rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(solnetro.snomtastic.admin.components.EditBase), "ClientEvents", common.DblClickScript, true); 
        }

        //define events
        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            if (e.CommandName == RadGrid.EditCommandName)
            {
                // The grid's own edit mode is cancelled; the clicked row's GroupId data key is
                // read instead and the eGroup screen is opened for it.
                e.Canceled = true;
                Guid itemId = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("GroupId").ToString());
                RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eGroup", itemId));
            }
        }

        #region Bind Grid Items
        /// <summary>
        /// Fetches groups ordered by name and, for each with a non-empty ConfigurationId, looks up
        /// that configuration separately to copy its Name into the Configuration property shown in
        /// the grid; when the lookup returns null the property keeps the value the group already
        /// had.
        /// </summary>
        public void BindGridItems()
        {
            GroupController ctrl = new GroupController();
            List<GroupInfo> li = ctrl.SelectGroups("Name Asc");
            ConfigurationController cctrl = new ConfigurationController();
            ConfigurationInfo cfgInfo;
            foreach (GroupInfo gi in li)
            {
                if (gi.ConfigurationId != Guid.Empty)
                {
                    cfgInfo = cctrl.SelectConfiguration(gi.ConfigurationId);
                    if (cfgInfo != null)
                    {
                        gi.Configuration = cfgInfo.Name;
                    }
                }
 
            }
            rgListItems.DataSource = li;
            rgListItems.DataBind();
        }
        #endregion

        //Delete Item
        public void DeleteItem(Guid id)
        {
            try
            {
                GroupController ctrl = new GroupController();
                ctrl.DeleteGroup(id);
            }
            catch { }
            // Navigates to eGroups, the same list screen, so the grid is shown again.
            RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eGroups", id));

        }

        /// <summary>
        /// Edit and Delete act on rgListItems.SelectedValue, the selected row's key; with no row
        /// selected they do nothing.
        /// </summary>
        public override void EditBase_ActionEvent(object sender, solnetro.snomtastic.admin.components.ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Add":
                    RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eGroup", Guid.Empty));
                    break;
                case "Edit":
                    if (rgListItems.SelectedValue != null)
                    {
                        RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eGroup", new Guid(rgListItems.SelectedValue.ToString())));
                    }
                    break;
                case "Delete":
                    if (rgListItems.SelectedValue != null)
                    {
                        DeleteItem(new Guid(rgListItems.SelectedValue.ToString()));
                    }
                    break;
                default:
                    break;
            } 
        }

        /// <summary>
        /// Delete carries a confirmation prompt and stays visible; Add and Edit use the short
        /// ActionInfo constructor with no prompt.
        /// </summary>
        public override List<components.ActionInfo> ActionList
        {
            get
            {
                List<components.ActionInfo> li = new List<components.ActionInfo>();
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Add", "Add Group", "~/images/icons/add.png"));
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Edit", "Edit Group", "~/images/icons/edit.png"));
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Delete", "Delete Group", "~/images/icons/delete.png", "Are you sure you want to delete this Group?", true));
                return li;
            }
        } 
    }
}
