/*
 * Lists firmwares in a grid, sorted by version, with each one's model name looked up, and turns
 * the action buttons and row edit commands into NavEvents. Add and Edit lead to the
 * single-firmware screen "eFirmware", Edit with the selected FirmwareId; Delete removes the
 * firmware and has the host reload this list.
 */
using System;
using System.Collections.Generic;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols
{
    public class eFirmwares : EditBase
    {
        protected RadGrid rgListItems;

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Bound when the screen opens; a postback keeps the rows shown, so an action reaches
            // the firmware selected.
            if (rgListItems.Items.Count == 0) BindGridItems();
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);
        }

        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            // Only "EditItem" is handled; the row's FirmwareId is read from its data key by the
            // clicked item's index.
            if (e.CommandName == "EditItem")
            {
                Guid id = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("FirmwareId").ToString());
                RaiseNavEvent(this, new NavEventArgs("eFirmware", id));
            }
        }

        public void BindGridItems()
        {
            FirmwareController oFirmware = new FirmwareController();
            // The sort text is passed to the controller as given.
            List<FirmwareInfo> FirmwareList = oFirmware.SelectFirmwares("Version Asc");
            ModelController oModel = new ModelController();
            // One model lookup per firmware with a ModelId; when no model is found ModelName stays
            // as loaded.
            foreach (FirmwareInfo firmware in FirmwareList)
            {
                if (firmware.ModelId != Guid.Empty)
                {
                    ModelInfo pm = oModel.SelectModel(firmware.ModelId);
                    if (pm != null) firmware.ModelName = pm.Name;
                }
            }
            rgListItems.DataSource = FirmwareList;
            rgListItems.DataBind();
        }

        public void DeleteItem(Guid id)
        {
            FirmwareController oFirmware = new FirmwareController();
            oFirmware.DeleteFirmware(id);

            // Naming this control makes the host drop and reload it, so the list shows the
            // deletion; the deleted id goes along as ItemId.
            RaiseNavEvent(this, new NavEventArgs("eFirmwares", id));
        }
        #endregion

        #region Action Buttons
        /// <summary>
        /// Main Parent control is relaying Action (button) press to me
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">ActionClickArgs</param>
        public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Add":
                    RaiseNavEvent(this, new NavEventArgs("eFirmware"));
                    break;
                case "Edit":
                    // Edit and Delete do nothing with no row selected; the selected value is
                    // parsed as a Guid, and unlisted action names are ignored.
                    if (rgListItems.SelectedValue != null) RaiseNavEvent(this, new NavEventArgs("eFirmware", new Guid(rgListItems.SelectedValue.ToString())));
                    break;
                case "Delete":
                    if (rgListItems.SelectedValue != null) DeleteItem(new Guid(rgListItems.SelectedValue.ToString()));
                    break;
            }
        }

        /// <summary>
        /// Indicates actions that may be taken
        /// </summary>
        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> l = new List<ActionInfo>();
                l.Add(new ActionInfo("Add", "Add Firmware", "~/images/icons/add.png"));
                l.Add(new ActionInfo("Edit", "Edit Firmware", "~/images/icons/edit.png"));
                // Only Delete carries a confirmation question.
                l.Add(new ActionInfo("Delete", "Delete Firmware", "~/images/icons/delete.png", "Are you sure you want to delete this firmware?", true));
                return l;
            }
        }
        #endregion
    }
}
