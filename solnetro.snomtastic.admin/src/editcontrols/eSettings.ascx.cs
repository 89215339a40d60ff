/*
 * Lists settings in a RadGrid, sorted by name and filtered by a subcategory or a category taken
 * from the id handed in. Page_Init stores that id in a hidden field and resolves it as either kind
 * of filter. Page_Load binds the grid only while it is empty. The Add, Edit and Delete toolbar
 * actions and the grid's edit command all end in a NavEvent, either to "eSetting" for a single
 * setting or back to "eSettings" after a delete.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data;
using solnetro.snomtastic.data.business;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols
{
    public partial class eSettings : EditBase
    {
        #region Properties
        public RadComboBox ddCategory { get; set; }
        public RadComboBox ddSubCategory { get; set; }

        /// <summary>
        /// Kept in a hidden field so the id survives postbacks; an empty field reads as Guid.Empty,
        /// and text that is not a GUID makes the Guid constructor throw FormatException.
        /// </summary>
        public Guid ActiveItemId
        {
            get
            {
                if (this.hfItemId.Value != string.Empty)
                    return new Guid(this.hfItemId.Value);
                else
                    return Guid.Empty;
            }
            set { this.hfItemId.Value = value.ToString(); }
        }

        /// <summary>
        /// Category filter, stored and read the same way as ActiveItemId.
        /// </summary>
        public Guid CategoryId
        {
            get
            {
                if (this.hfCategoryId.Value != string.Empty)
                    return new Guid(this.hfCategoryId.Value);
                else
                    return Guid.Empty;
            }
            set { this.hfCategoryId.Value = value.ToString(); }
        }

        public Guid SubCategoryId
        {
            get
            {
                if (this.hfSubCategoryId.Value != string.Empty)
                    return new Guid(this.hfSubCategoryId.Value);
                else
                    return Guid.Empty;
            }
            set { this.hfSubCategoryId.Value = value.ToString(); }
        }
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // Bound when the screen opens; a postback keeps the rows shown, so an action reaches
            // the setting selected.
            if (this.rgListItems.Items.Count == 0) this.BindGridItems();
        }

        /// <summary>
        /// Only a non-empty ItemId overwrites the stored id, so a request where the host passes
        /// Guid.Empty keeps whatever the hidden field already holds.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (this.ItemId != Guid.Empty)
            {
                this.ActiveItemId = this.ItemId;
            }
            this.rgListItems.ItemCommand += new GridCommandEventHandler(rgListItems_ItemCommand);
            // The key "ClientEvents" under typeof(EditBase) makes the script register once per
            // page, even if several edit controls run this line.
            ScriptManager.RegisterClientScriptBlock(this, typeof(EditBase), "ClientEvents", common.DblClickScript, true);

            // The same id is tried as a subcategory and as a category; whichever lookup finds a
            // record sets its filter field, and an id matching neither leaves both at Guid.Empty.
            SubcategoryController sc = new SubcategoryController();
            SubcategoryInfo s = sc.SelectSubcategory(this.ActiveItemId);

            CategoryController cc = new CategoryController();
            CategoryInfo c = cc.SelectCategory(this.ActiveItemId);

            if (s != null)
            {
                this.SubCategoryId = s.SubcategoryId;
            }

            if (c != null)
            {
                this.CategoryId = c.CategoryId;
            }
        }


        #endregion

        #region Event Handlers
        protected void rgListItems_ItemCommand(object source, GridCommandEventArgs e)
        {
            // Sorting and filtering need the data source again, so the grid is rebound for those
            // commands.
            if (e.CommandName == RadGrid.SortCommandName || e.CommandName == RadGrid.FilterCommandName)
            {
                this.BindGridItems();
            }

            if (e.CommandName == RadGrid.EditCommandName)
            {
                // Cancelling stops the grid's inline edit mode; the clicked row's SettingId data
                // key is sent on as a navigation to "eSetting" instead.
                e.Canceled = true;
                Guid activeItemID = new Guid(this.rgListItems.Items[e.Item.ItemIndex].GetDataKeyValue("SettingId").ToString());
                this.RaiseNavEvent(this, new NavEventArgs("eSetting", activeItemID));
            }
        }
        #endregion

        #region Implemented Methods
        /// <summary>
        /// Subcategory takes precedence over category: with both set, only
        /// SelectSettingsBySubcategory runs, and with neither set, every setting is listed.
        /// </summary>
        public void BindGridItems()
        {
            SettingController sc = new SettingController();
            List<SettingInfo> sl;

            if (this.SubCategoryId != Guid.Empty)
            {
                sl = sc.SelectSettingsBySubcategory(this.SubCategoryId, "Name Asc");
            }
            else if (this.CategoryId != Guid.Empty)
            {
                sl = sc.SelectSettingsByCategory(this.CategoryId, "Name Asc");
            }
            else
            {
                sl = sc.SelectSettings("Name Asc");
            }

            foreach (SettingInfo s in sl)
            {
                // FillDetails is called on each row before binding, so the grid can show its
                // detail values.
                s.FillDetails();
            }

            this.rgListItems.DataSource = sl;
            this.rgListItems.DataBind();
        }

        /// <summary>
        /// Deletes the setting, then navigates to "eSettings" so the host reloads the list.
        /// </summary>
        public void DeleteItem(Guid id)
        {
            
            SettingController sc = new SettingController();
            sc.DeleteSetting(id);

            this.RaiseNavEvent(this, new NavEventArgs("eSettings", id));
        }

        #endregion

        #region Event Handlers
        public override void EditBase_ActionEvent(object sender, solnetro.snomtastic.admin.components.ActionClickArgs e)
        {
            switch (e.ActionName)
            {
                // Guid.Empty tells "eSetting" to open an empty form for a new setting.
                case "Add":
                    this.RaiseNavEvent(this, new NavEventArgs("eSetting", Guid.Empty));
                    break;
                case "Edit":
                    // Edit and Delete act only when a grid row is selected; with no selection,
                    // SelectedValue is null and the action is ignored.
                    if (this.rgListItems.SelectedValue != null)
                        this.RaiseNavEvent(this, new NavEventArgs("eSetting", new Guid(this.rgListItems.SelectedValue.ToString())));
                    break;
                case "Delete":
                    if (this.rgListItems.SelectedValue != null)
                        this.DeleteItem(new Guid(this.rgListItems.SelectedValue.ToString()));
                    break;
            }    
        }

        public override List<ActionInfo> ActionList
        {
            get
            {
                //return a list of actions
                List<ActionInfo> al = new List<ActionInfo>();
                al.Add(new ActionInfo("Add", "Add Setting", "~/images/icons/add.png"));
                al.Add(new ActionInfo("Edit", "Edit Setting", "~/images/icons/edit.png"));
                al.Add(new ActionInfo("Delete", "Delete Setting", "~/images/icons/delete.png", "Are you sure you want to delete this setting?", true));

                return al;
            }

        }

        #endregion

    }
}
