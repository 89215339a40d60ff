/*
 * Lists phone models by name together with the name of each model's configuration, and supports
 * adding, editing and deleting models. Add and Edit, whether from the button bar or a grid edit
 * command, open the eModel screen; Add passes Guid.Empty. Deleting removes the model's firmware
 * records first, then the model, and then reopens this list so it is bound again.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.DirectoryServices;
using Telerik.Web.UI;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.admin.components;

namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eModels : EditBase
    {
        /// <summary>
        /// The grid is bound when the screen opens; a postback keeps the rows the user saw, so an
        /// action reaches the model selected.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (rgListItems.Items.Count == 0) BindGridItems();
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // Hooked in Init so the handler is attached before postback events are raised.
            rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);
            ScriptManager.RegisterClientScriptBlock(this, typeof(EditBase), "ClientEvents", solnetro.snomtastic.data.common.DblClickScript, true); 
         }

        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            if (e.CommandName == RadGrid.EditCommandName)
            {
                // Cancelling keeps the grid out of inline edit mode, and the row's ModelId data
                // key is used to open the model editor instead.
                e.Canceled = true;
                Guid modelId = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("ModelId").ToString());
                RaiseNavEvent(this, new NavEventArgs("eModel", modelId));
            }
        }

        public void BindGridItems()
        {
            ModelController ctrl = new ModelController();
            List<ModelInfo> ItemList = ctrl.SelectModels("Name Asc");

            // One configuration lookup is made per model that has a configuration. The
            // Configuration column stays as loaded when there is no configuration or the lookup
            // returns null.
            ConfigurationController c = new ConfigurationController();

            foreach (ModelInfo mi in ItemList)
            {
                if (mi.ConfigurationId != Guid.Empty)
                {
                    var conf = c.SelectConfiguration(mi.ConfigurationId);
                    if (conf != null)
                    {
                        mi.Configuration = conf.Name;
                    }
                }

            }
            rgListItems.DataSource = ItemList;
            rgListItems.DataBind();

        }

        public void DeleteItem(Guid id)
        {

            // Firmware records for the model are deleted one at a time before the model, so none
            // is left referring to a model that no longer exists.
            FirmwareController fctrl = new FirmwareController();
            List<FirmwareInfo> firmwares = fctrl.SelectFirmwaresByModel(id);
            foreach (FirmwareInfo fi in firmwares)
            {
                fctrl.DeleteFirmware(fi.FirmwareId);
            }
            
            ModelController ctrl = new ModelController();
            ctrl.DeleteModel(id);
            
			// Reopens the list so the deleted model drops out of the grid.
			RaiseNavEvent(this, new NavEventArgs("eModels", id));
        }

        public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
        {
            switch (e.ActionName)
            {
				case "Add":
					// Guid.Empty asks the eModel screen for no existing model.
					RaiseNavEvent(this, new NavEventArgs("eModel", Guid.Empty));
                    break;
                case "Edit":
                    if (rgListItems.SelectedValue != null) RaiseNavEvent(this, new NavEventArgs("eModel", new Guid(rgListItems.SelectedValue.ToString())));
					break;
				case "Delete":
                    // With no row selected, both Edit and Delete do nothing. The selected row's
                    // key is used as the ModelId.
                    if (rgListItems.SelectedValue != null) DeleteItem(new Guid(rgListItems.SelectedValue.ToString()));
					break;
            }
        }

        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> actions = new List<ActionInfo>();
				actions.Add(new ActionInfo("Add", "Add Model", "~/images/icons/add.png"));
				actions.Add(new ActionInfo("Edit", "Edit Model", "~/images/icons/edit.png"));
                // The prompt mentions firmware because DeleteItem also removes the model's
                // firmware records.
                actions.Add(new ActionInfo("Delete","Delete Model", "~/images/icons/delete.png", "Are you sure you want to delete this model and associated firmware?", true));
                return actions;
            }
        }
    }
}
