/*
 * Fills text boxes with the fields of one event log entry, including the user name when the entry
 * names a user, and offers jumps to that entry's phone, its user, or back to the log. The entry id
 * arrives as ItemId when the screen opens and is kept in hfItemId across postbacks. bindItem runs
 * in Page_Init whenever an id is known. The action handler loads the entry again to find the
 * linked phone or user id, rather than keeping them from the bind.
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
    public partial class eEventLogItem : EditBase
    {
        public AppConfig ac = new AppConfig();

        public bool IsNewItem
        {
            // True when no entry id is held, either from ItemId or from the hidden field.
            get { return (ActiveItemId == Guid.Empty); }
        }
        public Guid ActiveItemId
        {
            get { return hfItemId.Value != string.Empty ? new Guid(hfItemId.Value) : Guid.Empty; }
            set { hfItemId.Value = value.ToString(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // A non-empty ItemId replaces the held id; otherwise the value kept in hfItemId from
            // an earlier request is used.
            if (ItemId != Guid.Empty) ActiveItemId = ItemId;

            if (ActiveItemId != Guid.Empty)
            {
                bindItem();
            }
        }

        private void bindItem()
        {
            EventLogController ctrl = new EventLogController();
            // If the entry no longer exists, the boxes keep their markup contents.
            EventLogInfo el = ctrl.SelectEventLog(ActiveItemId);
            if (el != null)
            {
                this.txtEventDate.Text = solnetro.snomtastic.data.common.LongDateTime(el.EventDate);
                this.txtEventType.Text = el.EventType;
                this.txtMacAddress.Text = el.MacAddress;
                this.txtIpAddress.Text = el.IpAddress;
                this.txtUserAgent.Text = el.UserAgent;
                this.txtEventMessage.Text = el.EventMessage;
                // The user lookup is skipped when the entry has no user. A user that cannot be
                // found leaves txtUserName unchanged.
                if (el.UserId != Guid.Empty)
                {
                    UserController uctrl = new UserController();
                    UserInfo u = uctrl.SelectUser(el.UserId);
                    if (u != null)
                    {
                        this.txtUserName.Text = u.UserName;
 
                    }
                }
            }

        }

		public override void EditBase_ActionEvent(object sender, ActionClickArgs e)
		{
			// The controller is created for every action, Return included, and each branch does
			// its own lookup.
			EventLogController ctrl = new EventLogController();
			EventLogInfo el;
			switch (e.ActionName)
			{
				case "Phone":
					el = ctrl.SelectEventLog(ActiveItemId);
					// Navigation is skipped when the entry is gone or records no phone; the User
					// case applies the same rule to UserId.
					if ((el != null) && (el.PhoneId != Guid.Empty)) RaiseNavEvent(this, new NavEventArgs("ePhone", el.PhoneId));
					break;
				case "User":
					el = ctrl.SelectEventLog(ActiveItemId);
					if ((el != null) && (el.UserId != Guid.Empty)) RaiseNavEvent(this, new NavEventArgs("eUser", el.UserId));
					break;
				case "Return":
					// Goes back to the log list, passing this entry's id.
					RaiseNavEvent(this, new NavEventArgs("eEventLog", ActiveItemId));
					break;
			}
		}

		public override List<ActionInfo> ActionList
		{
			get
			{
				List<ActionInfo> actions = new List<ActionInfo>();
				actions.Add(new ActionInfo("Phone", "Phone Details", "~/images/icons/phone.gif"));
				actions.Add(new ActionInfo("User", "User Details", "~/images/icons/user.png"));
				actions.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
				return actions;
			}
		}
    }
}
