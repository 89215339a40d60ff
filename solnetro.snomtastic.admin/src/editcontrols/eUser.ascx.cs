/*
 * Creates, edits or deletes an application user: the user name is picked from a directory listing,
 * the group from the stored groups, and an optional password is encrypted before saving. The id
 * comes from the inherited ItemId and is kept in hfItemId, and an empty id means a new user, which
 * drives both IsNewItem and the choice between insert and update. Init fills the header and date
 * labels for an existing user, then both drop-downs. Save, Delete and Return each end by raising a
 * navigation event to the eUsers list.
 */
#region Using Statements

using System;
using System.Web.UI;
using solnetro.snomtastic.admin.components;

using System.Collections.Generic;
using System.DirectoryServices;
using solnetro.snomtastic.data.business;
using solnetro.snomtastic.data.security;
using Telerik.Web.UI;

#endregion
namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eUser : EditBase
    {

        #region Private Declarations
        /// <summary>
        /// Supplies the adRoot, adLogin, adPassword and adFilter values read by bindUsersFromAD,
        /// with adPassword held encrypted.
        /// </summary>
        public AppConfig ac = new AppConfig();
        #endregion

        #region Public Properties
        /// <summary>
        /// Derived, not stored: a user counts as new exactly when no id is held, so this changes as
        /// soon as ActiveItemId is set.
        /// </summary>
        public bool IsNewItem
        {
            get
            {
                return (ActiveItemId == Guid.Empty);
            }
        }

        /// <summary>
        /// An empty hidden field reads as Guid.Empty, and a malformed value makes the Guid
        /// constructor throw.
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
        /// Both branches bind the drop-downs, and a new user gets a fresh UserInfo so the same path
        /// runs without loading a record.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (ItemId != Guid.Empty)
            {
                ActiveItemId = ItemId;
            }

            if (ActiveItemId != Guid.Empty)
            {
                bindItem();
            }
            else
            {
                bindLists(new UserInfo());
            }
        }
        #endregion

        #region Control Event Handlers
        #endregion

        #region Base Method Implementations
        protected void bindItem()
        {
            UserController userController = new UserController();
            UserInfo userInfo = userController.SelectUser(ActiveItemId);

            if (userInfo != null)
            {
                lblHeaderLeft.Text = "User - " + userInfo.UserName;
                lblHeaderRight.Text = "";

                // Once a user exists, the directory account cannot be changed, and only the group
                // and password stay editable.
                ddUser.Enabled = false;
                lblPasswordUpdate.Text = data.common.LongDateTime(userInfo.PasswordUpdate);
                lblPasswordUpdateAD.Text = data.common.LongDateTime(userInfo.PasswordUpdateAD);
                lblCreatedDate.Text = data.common.LongDateTime(userInfo.CreatedDate);
                lblUpdatedDate.Text = data.common.LongDateTime(userInfo.UpdatedDate);
                lblLastAccessDate.Text = data.common.LongDateTime(userInfo.LastAccessDate);

                bindLists(userInfo);
            }
        }

        protected void bindLists(UserInfo ui)
        {
            bindGroups(ui.GroupId);
            bindUsersFromAD(ui.UserName);
        }

        /// <summary>
        /// Groups are sorted by name and each gets the group icon, and the stored GroupId is
        /// selected only if it matches an item's value.
        /// </summary>
        protected void bindGroups(Guid GroupId)
        {
            GroupController groupController = new GroupController();
            List<GroupInfo> GroupsList = groupController.SelectGroups("Name Asc");
            ddGroups.DataSource = GroupsList;
            ddGroups.DataValueField = "GroupId";
            ddGroups.DataTextField = "Name";
            ddGroups.DataBind();

            foreach (RadComboBoxItem i in ddGroups.Items)
            {
                i.ImageUrl = "~/images/icons/group.png";
            }

            if (ddGroups.FindItemByValue(GroupId.ToString()) != null)
            {
                ddGroups.FindItemByValue(GroupId.ToString()).Selected = true;
            }
        }

        /// <summary>
        /// The outer catch swallows any failure, such as bad settings or credentials, leaving the
        /// user list with whatever was added so far and no selection.
        /// </summary>
        protected void bindUsersFromAD(string UserName)
        {
            try
            {

                RijndaelEnhanced re = new RijndaelEnhanced();
                string servername = ac.Items["adRoot"];
                string username = ac.Items["adLogin"];
                string password = re.Decrypt(ac.Items["adPassword"]);

                DirectoryEntry de = new DirectoryEntry(servername, username, password);

                DirectorySearcher srch = new DirectorySearcher(de);
                // A non-zero PageSize makes the searcher request paged results, so listings larger
                // than the server's per-query limit still come back in full.
                srch.PageSize = 1000;
                srch.PropertiesToLoad.Add("cn");
                srch.PropertiesToLoad.Add("userPrincipalName");

                srch.Filter = ac.Items["adFilter"];
                SearchResultCollection results = srch.FindAll();

                foreach (SearchResult sr in results)
                {
                    // An entry with no userPrincipalName throws on the [0] index and is skipped by
                    // this catch, and the principal name serves as both the text and the value.
                    try
                    {
                        RadComboBoxItem newItem = new RadComboBoxItem();
                        newItem.Value = sr.Properties["userPrincipalName"][0].ToString(); ;
                        newItem.Text = sr.Properties["userPrincipalName"][0].ToString(); ;
                        newItem.ImageUrl = "~/images/icons/user.png";

                        ddUser.Items.Add(newItem);

                    }
                    catch
                    {

                    }
                }

                // Sorting happens after all items are added, and the stored user name is then
                // matched against the item values.
                ddUser.Sort = RadComboBoxSort.Ascending;
                ddUser.SortItems();

                if (ddUser.FindItemByValue(UserName) != null)
                {
                    ddUser.FindItemByValue(UserName).Selected = true;
                }

            }
            catch
            {
            }
        }

        void SaveItem()
        {
            if (this.Page.IsValid)
            {
                UserController userController = new UserController();
                UserInfo userInfo = new UserInfo();
                RijndaelEnhanced re = new RijndaelEnhanced();

                if (!IsNewItem)
                {
                    userInfo = userController.SelectUser(ActiveItemId);
                }

                // The name comes from the selected item's text, which equals its value as built in
                // bindUsersFromAD.
                userInfo.UserName = ddUser.SelectedItem.Text;
                userInfo.GroupId = new Guid(ddGroups.SelectedValue);
                userInfo.UpdatedDate = DateTime.UtcNow;

                // A blank password box keeps the stored password and its update date, while a
                // typed one is encrypted and stamps PasswordUpdate.
                if (txtPassword.Text != string.Empty)
                {
                    userInfo.Password = re.Encrypt(txtPassword.Text);
                    userInfo.PasswordUpdate = DateTime.UtcNow;
                }

                // CreatedDate is set only on insert, and all timestamps here are UTC.
                if (IsNewItem)
                {
                    userInfo.CreatedDate = DateTime.UtcNow;
                    userController.InsertUser(userInfo);
                }
                else
                {
                    userController.UpdateUser(userInfo);
                }




                // For a new user ActiveItemId is still Guid.Empty at this point, so the list is
                // opened with an empty id.
                RaiseNavEvent(this, new NavEventArgs("eUsers", ActiveItemId));
            }
        }

        void DeleteItem()
        {
            UserController userController = new UserController();

            userController.DeleteUser(ActiveItemId);
            RaiseNavEvent(this, new NavEventArgs("eUsers", ActiveItemId));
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
                    RaiseNavEvent(this, new NavEventArgs("eUsers", ActiveItemId));
                    break;
            }
        }
        #endregion

        #region Override Base Properties
        /// <summary>
        /// The Delete entry's last argument is false for a new user, since IsNewItem is true while
        /// no id is held.
        /// </summary>
        public override List<ActionInfo> ActionList
        {
            get
            {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Save", "Save User", "~/images/icons/save.png", "", true, true));
                actions.Add(new ActionInfo("Delete", "Delete User", "~/images/icons/delete.png", "Are you sure you want to delete this User", IsNewItem == false));
                actions.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return actions;
            }
        }
        #endregion
        #region Control Functions
        #endregion
    }
}
