/*
 * Shows the event log newest first and lets the user open an entry, jump to the user or phone it
 * records, refresh the view or delete every entry. Page_Load binds only when the grid has no rows,
 * because a postback restores the rows from the page. Button-bar actions come through
 * EditBase_ActionEvent and grid edit commands through rgListItems_ItemCommand. Each outcome is a
 * navigation raised with RaiseNavEvent, and Refresh and Clear reopen this same screen so it is
 * bound again.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.DirectoryServices;

using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.admin.components;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eEventLog : EditBase
    {
        public AppConfig ac = new AppConfig();

        public Guid SelectedItemId
        {
            // An empty hidden field yields Guid.Empty.
            get { return hfSelectedItemId.Value != string.Empty ? new Guid(hfSelectedItemId.Value) : Guid.Empty; }
            set { hfSelectedItemId.Value = value.ToString(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Bound when the screen opens (Refresh opens it again); a postback keeps the rows
            // shown, so an action reaches the entry selected.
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
                // Cancelling keeps the grid out of inline edit mode, and the command becomes
                // navigation to the entry's detail screen.
                e.Canceled = true;
                // Rows kept from the page carry no DataItem, so the id is read from the data key.
                Guid eventLogId = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("EventLogId").ToString());
                RaiseNavEvent(this, new NavEventArgs("eEventLogItem", eventLogId));
            }
        }

        public void BindGridItems()
        {
            EventLogController ctrl = new EventLogController();
            // Sorting on EventDate descending puts the newest entry on top.
            List<EventLogInfo> ItemList = ctrl.SelectEventLogs("EventDate DESC");
            foreach (EventLogInfo el in ItemList)
            {
                // ToLocalTime treats Utc and Unspecified values as UTC. For example, 12:00 stored
                // on a server at UTC+2 shows as 14:00, while a value already marked Local is
                // unchanged.
                el.EventDate = el.EventDate.ToLocalTime();
            }
            rgListItems.DataSource = ItemList;
            rgListItems.DataBind();
        }

        public void ClearEvents()
        {
            EventLogController ctrl = new EventLogController();
            // After every entry is deleted, the screen is reopened so the grid rebinds empty.
            ctrl.DeleteEventLogAll();
            RaiseNavEvent(this, new NavEventArgs("eEventLog", Guid.Empty));
        }

        /// <summary>
        /// The id is an event log entry id, not a user id; the entry is loaded to find its UserId.
        /// If the entry is missing, nothing happens.
        /// </summary>
        public void UserDetails(Guid id)
        {
            EventLogController ctrl = new EventLogController();
            EventLogInfo el = ctrl.SelectEventLog(id);
            if (el != null)
            {
                RaiseNavEvent(this, new NavEventArgs("eUser", el.UserId));
            }
        }

        /// <summary>
        /// Works like UserDetails, but resolves the entry's PhoneId and opens the phone screen.
        /// </summary>
        public void PhoneDetails(Guid id)
        {
            EventLogController ctrl = new EventLogController();
            EventLogInfo el = ctrl.SelectEventLog(id);
            if (el != null)
            {
                RaiseNavEvent(this, new NavEventArgs("ePhone", el.PhoneId));
            }
        }

        public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                case "Refresh":
                    // Reopening the screen with Guid.Empty forces a fresh query, since Page_Load
                    // would otherwise keep the restored rows.
                    RaiseNavEvent(this, new NavEventArgs("eEventLog", Guid.Empty));
                    break;
                case "Details":
                    // The selected row's key is used as the EventLogId. With no selection, each
                    // row-based action does nothing.
                    if (rgListItems.SelectedValue != null) RaiseNavEvent(this, new NavEventArgs("eEventLogItem", new Guid(rgListItems.SelectedValue.ToString())));
                    break;
                case "User":
                    if (rgListItems.SelectedValue != null) UserDetails(new Guid(rgListItems.SelectedValue.ToString()));
                    break;
                case "Phone":
                    if (rgListItems.SelectedValue != null) PhoneDetails(new Guid(rgListItems.SelectedValue.ToString()));
                    break;
                case "Clear":
                    // Clear needs no selection. The confirmation on its button is the only guard
                    // before every entry is deleted.
                    ClearEvents();
                    break;
            }
        }

        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Refresh", "Refresh Log", "~/images/icons/refresh.png"));
                actions.Add(new ActionInfo("Details", "Log Item Details", "~/images/icons/edit.png"));
                actions.Add(new ActionInfo("User", "User Details", "~/images/icons/user.png"));
                actions.Add(new ActionInfo("Phone", "Phone Details", "~/images/icons/phone.gif"));
                actions.Add(new ActionInfo("Clear", "Clear Log", "~/images/icons/delete.png", "Are you sure you wish to clear the event log?", true));
                return actions;
            }
        }
    }
}
