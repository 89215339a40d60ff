/*
 * Edits one group: its name and the configuration it uses. Page_Init takes the group id from
 * ItemId and keeps it in a hidden field. Whether that id is empty decides whether the form is
 * filled from GroupController, whether saving inserts or updates, and whether Delete is enabled.
 * The configuration dropdown is filled from ConfigurationController on each Init, with a leading
 * "<None>" entry. Save, Delete and Return all end by raising a navigation event to "eGroups".
 */
#region Using Statements

using System;
using System.Web.UI;
using solnetro.snomtastic.admin.components;

using System.Collections.Generic;
using solnetro.snomtastic.data.business;
using Telerik.Web.UI;

#endregion
namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eGroup : EditBase
    {

        #region Private Declarations
        #endregion

        #region Public Properties
        /// <summary>
        /// True whenever the hidden id is empty, so it stays true for a new group through the whole
        /// request, including after InsertGroup.
        /// </summary>
        public bool IsNewItem
        {
            get
            {
                return (ActiveItemId == Guid.Empty);
            }
        }

        /// <summary>
        /// The id is kept in a hidden field so it survives postbacks; a non-empty value that is not
        /// a GUID throws.
        /// </summary>
        public Guid ActiveItemId
        {
            get
            {
                if (hfItemId.Value != string.Empty)
                {
                    return new Guid(hfItemId.Value);
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                hfItemId.Value = value.ToString();
            }
        }
        #endregion

        #region Page Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// With no group id the configuration list is still bound so a new group can pick one.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            // A non-empty ItemId replaces the id in the hidden field; an empty ItemId leaves the
            // field as it is.
            if (ItemId != Guid.Empty)
            {
                ActiveItemId = ItemId;
            }

            if (ActiveItemId != Guid.Empty)
            {
                bindGroup();
            }
            else
            {
                bindConfigurationList(Guid.Empty);
            }
        }
        #endregion

        #region Control Event Handlers
        #endregion

        #region Base Method Implementations
        /// <summary>
        /// If no group is found for the id, nothing is bound: the name stays empty and the
        /// configuration dropdown is left unfilled.
        /// </summary>
        private void bindGroup()
        {
            GroupController groupController = new GroupController();
            GroupInfo groupInfo = groupController.SelectGroup(ActiveItemId);

            if (groupInfo != null)
            {
                lblHeaderRight.Text = groupInfo.Name;
                txtName.Text = groupInfo.Name;
                bindConfigurationList(groupInfo.ConfigurationId);
            }
        }

        /// <summary>
        /// id is the configuration to preselect; Guid.Empty preselects none.
        /// </summary>
        private void bindConfigurationList(Guid id)
        {
            ConfigurationController cc = new ConfigurationController();

            // Configurations come back sorted by name, and "<None>" is then placed ahead of them
            // at index 0.
            List<ConfigurationInfo> configList = cc.SelectConfigurations("Name Asc");

            ddConfiguration.DataSource = configList;
            ddConfiguration.DataTextField = "Name";
            ddConfiguration.DataValueField = "ConfigurationId";
            ddConfiguration.DataBind();
            // The "<None>" entry carries the empty GUID so SaveItem can always parse the selected
            // value, and a group can be saved without a configuration.
            ddConfiguration.Items.Insert(0, new RadComboBoxItem("<None>", Guid.Empty.ToString()));


            // A configuration deleted since is not in the list, and "<None>" stays selected.
            if (id != Guid.Empty && ddConfiguration.Items.FindItemByValue(id.ToString()) != null)
            {
                ddConfiguration.Items.FindItemByValue(id.ToString()).Selected = true;
            }
        }

        void SaveItem()
        {
            if (this.Page.IsValid)
            {
                GroupController groupController = new GroupController();
                GroupInfo groupInfo = new GroupInfo();

                // An existing group is reloaded first, so fields this form does not show keep
                // their stored values.
                if (!IsNewItem)
                {
                    groupInfo = groupController.SelectGroup(ActiveItemId);
                }

                groupInfo.Name = txtName.Text;
                // The selected value is always a GUID string from the list; "<None>" parses to
                // Guid.Empty.
                groupInfo.ConfigurationId = new Guid(ddConfiguration.SelectedValue);

                if (IsNewItem)
                {
                    groupController.InsertGroup(groupInfo);
                }
                else
                {
                    groupController.UpdateGroup(groupInfo);
                }

                // For a new group ActiveItemId is still empty here, because the hidden field is
                // not set from the inserted row, so navigation passes Guid.Empty.
                RaiseNavEvent(this, new NavEventArgs("eGroups", ActiveItemId));
            }
        }

        /// <summary>
        /// Errors from deleting, for example while users still belong to the group, are swallowed
        /// and the editor navigates back regardless.
        /// </summary>
        void DeleteItem()
        {
            try
            {
                GroupController groupController = new GroupController();
                groupController.DeleteGroup(ActiveItemId);
                
            }
            catch
            {
            }
            RaiseNavEvent(this, new NavEventArgs("eGroups", ActiveItemId));
        }
        #endregion

        #region Override Base Event Implementations
        /// <summary>
        /// Action names other than these three are ignored.
        /// </summary>
        public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Save":
                    SaveItem();
                    break;
                case "Delete":
                    DeleteItem();
                    break;
                case "Return":
                    RaiseNavEvent(this, new NavEventArgs("eGroups", ActiveItemId));
                    break;
            }
        }
        #endregion

        #region Override Base Properties
        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Save", "Save Changes", "~/images/icons/save.png", "", true, true));
                // Delete is enabled only when a group id is present, that is, when IsNewItem is
                // false.
                actions.Add(new ActionInfo("Delete", "Delete Group", "~/images/icons/delete.png", "Are you sure you want to delete this group", IsNewItem == false));
                actions.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return actions;
            }
        }
        #endregion
        #region Control Functions
        #endregion
    }
}
