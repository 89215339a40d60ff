/*
 * Lists phones by MAC address with their creation date in server local time and owner name, with a
 * quick-search filter and double-click to open a phone. Row edit commands and Add lead to the
 * single-phone screen "ePhone"; Reboot and Register start a command for each selected phone on its
 * own thread and then reload the list via NavEvent. The grid keeps its rows across postbacks, so
 * data is fetched only when the grid is empty or a filter runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using System.Web.UI;
using solnetro.snomtastic.admin;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols
{
    public class ePhones : EditBase
    {
        protected RadGrid rgListItems;
        protected System.Web.UI.WebControls.HiddenField hfSelectedItemId;

        public AppConfig ac = new AppConfig();

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Bound when the screen opens; a postback keeps the rows shown, so a command reaches
            // the phones selected.
            if (rgListItems.Items.Count == 0) BindGridItems();
        }

        /// <summary>
        /// Scripts are registered under keys typed to EditBase, so a second registration of the
        /// same key on one page is ignored.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);
            // eval client-side value in grid on doubleclick event
            ScriptManager.RegisterClientScriptBlock(this, typeof(EditBase), "ClientEvents", common.DblClickScript, true);
            // eval client side value in grid on filter event
            ScriptManager.RegisterClientScriptBlock(this, typeof(EditBase), "FilterEvents", GetQuickSearchScript(), true);
        }

        private string GetQuickSearchScript()
        {
            // Builds onQuickSearch, which on Enter (key code 13) filters the given column with the
            // typed text; the grid's ClientID is written in so $find reaches this grid's client
            // object.
            string script = "";
            script += "function onQuickSearch(event, column, text)";
            script += "{";

            script += "var key = (window.event) ? window.event.keyCode : event.which;";
            script += "if (key == 13)";
            script += "  {";
            script += "    var masterTable = $find('" + rgListItems.ClientID + "').get_masterTableView();";
            script += "    masterTable.filter(column, text, 1, true);";
            script += "  }";
            script += "}     ";

            return script;
        }

        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            // The quick search's filter needs fresh data, because Page_Load does not rebind.
            if (e.CommandName == RadGrid.FilterCommandName) BindGridItems();

            if (e.CommandName == RadGrid.EditCommandName)
            {
                // Cancelling keeps the grid from opening its own edit form; the phone opens in
                // ePhone instead.
                e.Canceled = true;
                // Rows kept from the page carry no DataItem, so the id is read from the data key.
                Guid id = new Guid(rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("PhoneId").ToString());
                RaiseNavEvent(this, new NavEventArgs("ePhone", id));
            }
        }

        public void BindGridItems()
        {
            PhoneController oPhone = new PhoneController();
            List<PhoneInfo> PhoneList = oPhone.SelectPhones("MacAddress Asc");
            UserController oUser = new UserController();
            foreach (PhoneInfo phone in PhoneList)
            {
                // Dates become server local time before binding; a user lookup per phone with a
                // UserId fills UserName, left as loaded when no user is found.
                phone.CreatedDate = phone.CreatedDate.ToLocalTime();
                if (phone.UserId != Guid.Empty)
                {
                    UserInfo user = oUser.SelectUser(phone.UserId);
                    if (user != null) phone.UserName = user.UserName;
                }
            }
            rgListItems.DataSource = PhoneList;
            rgListItems.DataBind();
        }

        private void SendPhoneCommand(PhoneCommand.CommandType cmd)
        {
            // Each selected row gets its own thread, so one slow phone does not hold up the
            // others, and the request does not wait for any of them.
            foreach (GridDataItem item in rgListItems.SelectedItems)
            {
                // The phone is read by the row's data key, as rows kept from the page carry no
                // DataItem.
                PhoneCommand command = new PhoneCommand(new PhoneController().SelectPhone(new Guid(item.GetDataKeyValue("PhoneId").ToString())), cmd);
                Thread thread = new Thread(new ThreadStart(command.SendCommand));
                thread.Start();
            }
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
                    // Refresh reloads this control through the host; Add opens ePhone with an
                    // empty id.
                    RaiseNavEvent(this, new NavEventArgs("ePhones"));
                    break;
                case "Add":
                    RaiseNavEvent(this, new NavEventArgs("ePhone", Guid.Empty));
                    break;
                case "Reboot":
                    SendPhoneCommand(PhoneCommand.CommandType.Reboot);
                    // The list reloads right after the threads start, so commands may still be
                    // running.
                    RaiseNavEvent(this, new NavEventArgs("ePhones"));
                    break;
                case "Register":
                    SendPhoneCommand(PhoneCommand.CommandType.Reregister);
                    RaiseNavEvent(this, new NavEventArgs("ePhones"));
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
                l.Add(new ActionInfo("Refresh", "Refresh Phone List", "~/images/icons/refresh.png"));
                l.Add(new ActionInfo("Add", "Add Phone", "~/images/icons/add.png"));
                l.Add(new ActionInfo("Register", "Re-Register Selected", "~/images/icons/user.png"));
                // Only Reboot carries a confirmation question.
                l.Add(new ActionInfo("Reboot", "Reboot Selected", "~/images/icons/reboot.png", "Are you sure you wish to reboot the selected phones?", true));
                return l;
            }
        }
        #endregion
    }
}
