/*
 * Edits one phone model in the admin screens. On Init it stores the model id in a hidden field,
 * loads the record, and fills in the name, error message and configuration list. Toolbar actions
 * arrive through EditBase_ActionEvent, which saves, deletes, opens a new firmware for this model,
 * or returns to the model list through RaiseNavEvent. The hidden field carries the id between
 * postbacks, and every step reads it through ActiveItemId.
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
    public partial class eModel : solnetro.snomtastic.admin.components.EditBase
    {
        #region Defines
        /// <summary>
        /// The empty Guid marks a model that has not been saved yet.
        /// </summary>
        public bool IsNewItem { get { return ActiveItemId == Guid.Empty; } }
        /// <summary>
        /// An empty hidden field reads as the empty Guid. Any other text is parsed with new Guid,
        /// which throws if the text is not in Guid format.
        /// </summary>
        public Guid ActiveItemId { set { hfItemId.Value = value.ToString(); } get { if (hfItemId.Value != string.Empty) return new Guid(hfItemId.Value); else return Guid.Empty; } }
        
        #endregion
        /// <summary>
        /// Nothing runs on load, because the form is filled during Init.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The form is filled in Init; for a new model only the configuration list is bound, with
        /// "&lt;None&gt;" selected.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            // ItemId only overwrites the hidden field when it is set, so an id already
            // round-tripped is kept after a postback that passes none.
            if (ItemId != Guid.Empty)
                ActiveItemId = ItemId;
            if (ActiveItemId != Guid.Empty)
            {
                // If SelectModel finds no record for the id, bindItem fills nothing, and the
                // configuration list is left unbound.
                bindItem();
            }
            else
            {
                bindLists(Guid.Empty);
            }
        }
        #region Bind Form
        private void bindItem()
        {
            ModelController ctrl = new ModelController();
            ModelInfo ci = ctrl.SelectModel(ActiveItemId);
            if (ci != null)
            {
                lblHeaderRight.Text = ci.Name;
                txtName.Text = ci.Name;
                txtErrorMessage.Text = ci.ErrorMessage;
                bindLists(ci.ConfigurationId);
            }
        }

        /// <summary>
        /// The list is reloaded from the database on each call and sorted by name, then
        /// "&lt;None&gt;" is inserted at index 0 with the empty Guid as its value. An id that is
        /// not in the list is simply not selected.
        /// </summary>
        private void bindLists(Guid id)
        {
            ConfigurationController ctrl = new ConfigurationController();
            List<ConfigurationInfo> li = ctrl.SelectConfigurations("Name Asc");
             ddConfiguration.DataSource = li;
             ddConfiguration.DataTextField = "Name";
             ddConfiguration.DataValueField = "ConfigurationId";
             ddConfiguration.DataBind();
             ddConfiguration.Items.Insert(0, new RadComboBoxItem("<None>", Guid.Empty.ToString()));
            if(id != Guid.Empty && ddConfiguration.Items.FindItemByValue(id.ToString()) != null)
                ddConfiguration.Items.FindItemByValue(id.ToString()).Selected = true;

        }
        #endregion

        #region Save Item
        private void SaveItem()
        {
            if (Page.IsValid)
            {
                ModelController ctrl = new ModelController();
                ModelInfo ci = new ModelInfo();
                // The stored record is loaded first, so fields that this form does not show keep
                // their saved values.
                if (!IsNewItem)
                {
                    ci = ctrl.SelectModel(ActiveItemId);
                }
                ci.Name = txtName.Text;
                ci.ErrorMessage = txtErrorMessage.Text;
                // "<None>" (index 0) clears the configuration.
                if (ddConfiguration.SelectedIndex > 0)
                {
                    ci.ConfigurationId = new Guid(ddConfiguration.SelectedValue);
                }
                else
                    ci.ConfigurationId = Guid.Empty;

                // Saving does not change the hidden field, so for a new model the navigation below
                // passes the empty Guid as the id.
                if (IsNewItem)
                {
                    ctrl.InsertModel(ci);
                }
                else
                {
                    ctrl.UpdateModel(ci);
                }
                RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eModels", ActiveItemId));
            }
        }
        #endregion

        #region Delete Item
        private void DeleteItem()
        {
            // Every firmware of the model is deleted one by one before the model itself is
            // removed.
            FirmwareController fctrl = new FirmwareController();
            // The full firmware list is read before any delete, and each firmware is removed by
            // its own call. If one call throws, the model and the remaining firmwares are left in
            // place.
            List<FirmwareInfo> li = fctrl.SelectFirmwaresByModel(ActiveItemId);

            foreach (FirmwareInfo fi in li)
            {
                fctrl.DeleteFirmware(fi.FirmwareId);
            }

            ModelController ctrl = new ModelController();
            ctrl.DeleteModel(ActiveItemId);
            RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eModels", ActiveItemId));
        }
        #endregion

        public override void EditBase_ActionEvent(object sender, solnetro.snomtastic.admin.components.ActionClickArgs e)
        {
            // Each case must match an ActionName given in ActionList. Any other name does nothing.
            switch (e.ActionName)
            {
                case "Save":
                    SaveItem();
                    break;
                case "Delete":
                    DeleteItem();
                    break;
                case "Add":
                    // Add opens a new firmware, with the empty Guid as its id and this model as
                    // its parent.
                    RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eFirmware", Guid.Empty, ActiveItemId));
                    break;
                case "Return":
                    RaiseNavEvent(this, new solnetro.snomtastic.admin.components.NavEventArgs("eModels", ActiveItemId));
                    break;
                default:
                    break;
            }
        }

        public override List<solnetro.snomtastic.admin.components.ActionInfo> ActionList
        {
            get 
            {
                List<components.ActionInfo> li = new List<components.ActionInfo>();
                // Save passes true for CausesValidation, so the page validators run before
                // SaveItem reads Page.IsValid.
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Save", "Save Changes", "~/images/icons/save.png", "", true, true));
                // Delete is shown only for a saved model, and its text is shown as a confirmation
                // before the delete runs.
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Delete", "Delete Model", "~/images/icons/delete.png","Are you sure you want to delete this model",!IsNewItem));
                // Adding firmware needs a saved model id, so the action is hidden for a new model.
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Add", "Add Firmware", "~/images/icons/add.png", "", !IsNewItem,true));
                li.Add(new solnetro.snomtastic.admin.components.ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return li;
            }
        }
    }
}
