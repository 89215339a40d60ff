/*
 * Lists all subnets in a grid, filling in each subnet's configuration name, and offers add, edit
 * and delete actions. A grid edit command or the Edit action opens the eSubnet screen for the
 * chosen subnet's SubnetId, and Add opens it with Guid.Empty. Delete removes the subnet through
 * SubnetController and then navigates back to this list.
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
    public partial class eSubnets : solnetro.snomtastic.admin.components.EditBase
    {
        /// <summary>
        /// The grid is bound when the screen opens; a postback keeps the rows the user saw, so an
        /// action reaches the subnet selected.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (rgListItems.Items.Count == 0) BindGridItems();
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // Attached during Init so a grid edit command on postback reaches
            // rgListItems_ItemCommand.
            this.rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);

            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, typeof(solnetro.snomtastic.admin.components.EditBase), "ClientEvents", common.DblClickScript, true); 
        }

        #region Define Events
        //define events
        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            if (e.CommandName == RadGrid.EditCommandName)
            {
                // Cancelling stops the grid's built-in edit mode; the row's SubnetId data key then
                // selects the subnet to open in eSubnet.
                e.Canceled = true;
                Guid itemId = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("SubnetId").ToString());
                RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eSubnet", itemId));
            }
        }
        #endregion

        #region Bind Grid Items
        /// <summary>
        /// Looks up the configuration of each subnet with a non-empty ConfigurationId, one call per
        /// subnet, and copies its Name into Configuration for display before binding.
        /// </summary>
        public void BindGridItems()
        {
            SubnetController ctrl = new SubnetController();
            // No sort order is passed, unlike the group list, so rows appear in the order
            // SelectSubnets returns them.
            List<SubnetInfo> li = ctrl.SelectSubnets();
            //bind configurations
            ConfigurationController cctrl = new ConfigurationController();
            ConfigurationInfo cfgInfo;

            foreach (SubnetInfo subnet in li)
            {
                if (subnet.ConfigurationId != Guid.Empty)
                {
                    cfgInfo = cctrl.SelectConfiguration(subnet.ConfigurationId);
                    if (cfgInfo != null)
                    {
                        subnet.Configuration = cfgInfo.Name;
                    }
                } 
            }

            rgListItems.DataSource = li;
            rgListItems.DataBind();
        }
        #endregion

        #region Delete Items
        private void DeleteItem(Guid id)
        {
            SubnetController ctrl = new SubnetController();
            ctrl.DeleteSubnet(id);
            // Navigates to eSubnets with Guid.Empty, which shows this list again without the
            // deleted subnet.
            RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eSubnets", Guid.Empty));
        }
        #endregion

        #region Events
        /// <summary>
        /// Edit and Delete use the grid's SelectedValue, the selected row's key; with nothing
        /// selected both do nothing, and an unknown action name is ignored.
        /// </summary>
        public override void EditBase_ActionEvent(object sender, solnetro.snomtastic.admin.components.ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Add":
                    RaiseNavEvent(this, new components.NavEventArgs("eSubnet", Guid.Empty));
                    break;
                case "Edit":
                    if (rgListItems.SelectedValue != null)
                    {
                        RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eSubnet", new Guid(rgListItems.SelectedValue.ToString())));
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
        /// Delete is built with a confirmation prompt and made visible; Add and Edit take the short
        /// constructor, so they have no prompt.
        /// </summary>
        public override List<components.ActionInfo> ActionList
        {
            get
            {
                List<components.ActionInfo> li = new List<components.ActionInfo>();
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Add", "Add Subnet", "~/images/icons/add.png"));
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Edit", "Edit Subnet", "~/images/icons/edit.png"));
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Delete", "Delete Subnet", "~/images/icons/delete.png", "Are you sure you want to delete this Subnet?", true));
                return li;
            }
        } 
        #endregion
    }
}
