/*
 * Lists all users in a grid with password-change and last-access dates in server local time, and
 * turns row edit commands and the action buttons into NavEvents. Add and Edit open the single-user
 * screen "eUser", Delete removes the user and reloads the list, and Refresh reloads it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using solnetro.snomtastic.admin;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols
{
    public class eUsers : EditBase
    {
        protected RadGrid rgListItems;
        protected System.Web.UI.WebControls.HiddenField hfSelectedItemId;

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Bound when the screen opens; a postback keeps the rows shown, so an action reaches
            // the user selected.
            if (rgListItems.Items.Count == 0) BindGridItems();
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // Same "ClientEvents" key and type as ePhones, so the double-click script is
            // registered once per page.
            rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);
            // eval client-side value in grid on doubleclick event
            ScriptManager.RegisterClientScriptBlock(this, typeof(EditBase), "ClientEvents", common.DblClickScript, true);
        }

        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            if (e.CommandName == RadGrid.EditCommandName)
            {
                // Cancelling keeps the grid from opening its own edit form; the clicked row's
                // UserId data key picks the user for eUser.
                e.Canceled = true;
                Guid id = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("UserId").ToString());
                RaiseNavEvent(this, new NavEventArgs("eUser", id));
            }
        }
        public void BindGridItems()
        {
            UserController oUser = new UserController();
            List<UserInfo> UserList = oUser.SelectUsers();
            foreach (UserInfo item in UserList)
            {
                // ToLocalTime treats a date of unspecified kind as UTC, so each of the three dates
                // shifts by the server's offset.
                item.PasswordUpdate = item.PasswordUpdate.ToLocalTime();
                item.PasswordUpdateAD = item.PasswordUpdateAD.ToLocalTime();
                item.LastAccessDate = item.LastAccessDate.ToLocalTime();
            }
            rgListItems.DataSource = UserList;
            rgListItems.DataBind();
        }
        public void DeleteItem(Guid id)
        {
            UserController oUser = new UserController();
            oUser.DeleteUser(id);

            // The host removes and reloads this control, so the grid rebinds without the deleted
            // user.
            RaiseNavEvent(this, new NavEventArgs("eUsers", id));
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
                case "Refresh":
                    RaiseNavEvent(this, new NavEventArgs("eUsers"));
                    break;
                case "Add":
                    RaiseNavEvent(this, new NavEventArgs("eUser"));
                    break;
                case "Edit":
                    // Edit and Delete need a selected row; otherwise the click does nothing.
                    if (rgListItems.SelectedValue != null) RaiseNavEvent(this, new NavEventArgs("eUser", new Guid(rgListItems.SelectedValue.ToString())));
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
                l.Add(new ActionInfo("Refresh", "Refresh Users", "~/images/icons/refresh.png"));
                l.Add(new ActionInfo("Add", "Add User", "~/images/icons/add.png"));
                l.Add(new ActionInfo("Edit", "Edit User", "~/images/icons/edit.png"));
                // Only Delete carries a confirmation question.
                l.Add(new ActionInfo("Delete", "Delete User", "~/images/icons/delete.png", "Are you sure you want to delete this user?", true));
                return l;
            }
        }
        #endregion
    }
}
