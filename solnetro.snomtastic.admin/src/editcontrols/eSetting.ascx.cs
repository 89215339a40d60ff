/*
 * Edits one setting: its name, index, category, subcategory and encrypted flag. The record id is
 * kept in a hidden field and the form is filled in Page_Init; for a new item only the two
 * drop-downs are bound. The subcategory list follows the chosen category. bindLists binds
 * categories first and then subcategories from ddCategory's selected value, and changing the
 * category rebinds the subcategories. Save, Delete and Return each end by raising a navigation
 * event to the eSettings control.
 */
using System;
using System.Collections.Generic;
using solnetro.snomtastic.data;
using solnetro.snomtastic.admin.components;
using solnetro.snomtastic.data.business;
using Telerik.Web.UI;

namespace solnetro.snomtastic.admin.editcontrols {
    public class eSetting : EditBase {
        protected RadFormDecorator RadFormDecorator1;
        protected System.Web.UI.WebControls.Label lblHeaderLeft;
        protected System.Web.UI.WebControls.Label lblHeaderRight;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected RadComboBox ddCategory;
        protected RadComboBox ddSubCategory;
        protected System.Web.UI.WebControls.TextBox txtIndex;
        protected System.Web.UI.WebControls.CheckBox chkEncrypted;
        protected RadInputManager rimMain;
        protected System.Web.UI.WebControls.HiddenField hfItemId;

        #region Properties

        public bool IsNewItem {
            get { return ActiveItemId == Guid.Empty; }
        }

        /// <summary>
        /// An empty hidden field reads as Guid.Empty, which makes IsNewItem true; text that is not
        /// a Guid makes new Guid throw.
        /// </summary>
        public Guid ActiveItemId {
            get {
                return hfItemId.Value != string.Empty ? new Guid(hfItemId.Value) : Guid.Empty;
            }
            set {
                hfItemId.Value = value.ToString();
            }
        }

        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e) {

        }

        protected void Page_Init(object sender, EventArgs e) {
            // A non-empty ItemId overwrites the stored id. Otherwise the hidden field keeps its
            // current value.
            if (ItemId != Guid.Empty) { ActiveItemId = ItemId; }
            if (ActiveItemId != Guid.Empty) { 
                bindItem(); 
            } else {
                // A new item still needs both drop-downs filled; the fresh SettingInfo supplies
                // the ids to select.
                bindLists(new SettingInfo());
            }
            // Event handlers do not carry over between requests, so this one is attached on every
            // Init.
            ddCategory.SelectedIndexChanged += ddCategory_SelectedIndexChanged;
        }

        protected void ddCategory_SelectedIndexChanged(object o, RadComboBoxSelectedIndexChangedEventArgs e) {
            // Passing Guid.Empty skips the selection step in bindSubCategories, so no earlier
            // subcategory choice is applied to the new list.
            bindSubCategories(new Guid(ddCategory.SelectedValue), Guid.Empty);
        }

        #endregion

        #region Public Methods

        private void bindItem() {
            SettingController settingController = new SettingController();
            SettingInfo setting = settingController.SelectSetting(ActiveItemId);
            if (setting != null) {
                lblHeaderRight.Text = setting.Name;
                txtName.Text = setting.Name;
                txtIndex.Text = setting.SettingIndex.ToString();
                chkEncrypted.Checked = setting.Encrypted;
                // The drop-downs are bound only when the record exists, after the text fields are
                // filled.
                bindLists(setting);
            }
        }

        private void bindLists(SettingInfo si) {
            bindCategories(si.CategoryId);
            // This must follow bindCategories, because subcategories are read for whichever
            // category ended up selected. A stale category id therefore falls back to the first
            // category and its subcategories.
            bindSubCategories(new Guid(ddCategory.SelectedValue), si.SubcategoryId);
        }

        private void bindCategories(Guid CategoryId) {
            CategoryController categoryController = new CategoryController();
            List<CategoryInfo> categories = categoryController.SelectCategories("Name Asc");
            ddCategory.DataSource = categories;
            ddCategory.DataTextField = "Name";
            ddCategory.DataValueField = "CategoryId";
            ddCategory.DataBind();

            // Guid.Empty leaves the selection to the combo. An id that is not in the list falls
            // back to index 0; for example, a setting whose category no longer exists shows the
            // first category by name.
            if (CategoryId != Guid.Empty) {
                if (ddCategory.Items.FindItemByValue(CategoryId.ToString()) != null) {
                    ddCategory.Items.FindItemByValue(CategoryId.ToString()).Selected = true;
                } else {
                    ddCategory.SelectedIndex = 0;
                }
            }
        }

        private void bindSubCategories(Guid CategoryId, Guid SubCategoryId) {
            SubcategoryController subCategoryController = new SubcategoryController();
            List<SubcategoryInfo> subCategories = subCategoryController.SelectSubcategoriesByCategory(CategoryId, "Name Asc");
            ddSubCategory.DataSource = subCategories;
            ddSubCategory.DataTextField = "Name";
            ddSubCategory.DataValueField = "SubcategoryId";
            ddSubCategory.DataBind();

            // The same rule as for categories applies: an empty id leaves the combo's default, and
            // an unknown id selects index 0.
            if (SubCategoryId != Guid.Empty) {
                if (ddSubCategory.Items.FindItemByValue(SubCategoryId.ToString()) != null) {
                    ddSubCategory.Items.FindItemByValue(SubCategoryId.ToString()).Selected = true;
                } else {
                    ddSubCategory.SelectedIndex = 0;
                }
            }
        }

        private void SaveItem() {
            if (Page.IsValid) {
                SettingController settingController = new SettingController();
                SettingInfo setting = new SettingInfo();
                // Loading first keeps any fields this form does not edit when the record is
                // updated.
                if (!IsNewItem) { setting = settingController.SelectSetting(ActiveItemId); }
                setting.Name = txtName.Text;
                // The typed index goes through common.TryToParse before it is stored as
                // SettingIndex.
                setting.SettingIndex = common.TryToParse(txtIndex.Text);
                // Both ids are taken from the combos' selected values, so the saved subcategory
                // comes from the list bound for the category shown.
                setting.CategoryId = new Guid(ddCategory.SelectedValue);
                setting.SubcategoryId = new Guid(ddSubCategory.SelectedValue);
                setting.Encrypted = chkEncrypted.Checked;
                if (IsNewItem) { settingController.InsertSetting(setting); } else { settingController.UpdateSetting(setting); }
                RaiseNavEvent(this, new NavEventArgs("eSettings", ActiveItemId));
            }
        }

        /// <summary>
        /// There is no default check here, unlike the configuration controls. The setting with
        /// ActiveItemId is deleted and the list is shown.
        /// </summary>
        private void DeleteItem(){
            SettingController settingController = new SettingController();
            settingController.DeleteSetting(ActiveItemId);
            RaiseNavEvent(this, new NavEventArgs("eSettings", ActiveItemId));
        }

        public override void EditBase_ActionEvent(object sender, ActionClickArgs e) {
            // Names must match those built in ActionList; any other name is ignored.
            switch (e.ActionName) {
                case "Save":
                    SaveItem();
                    break;
                case "Delete":
                    DeleteItem();
                    break;
                case "Return":
                    RaiseNavEvent(this, new NavEventArgs("eSettings", ActiveItemId));
                    break;
            }
        }

        public override List<ActionInfo> ActionList {
            get {
                List<ActionInfo> actions = new List<ActionInfo>();
                actions.Add(new ActionInfo("Save", "Save Changes", "~/images/icons/save.png", string.Empty, true, true));
                // The last argument is !IsNewItem, so this entry's flag is false until the setting
                // has been saved.
                actions.Add(new ActionInfo("Delete", "Delete Setting", "~/images/icons/delete.png", "Deleting this setting will also remove it from any configurations. Are you sure you wish to delete this setting?", !IsNewItem));
                actions.Add(new ActionInfo("Return", "Return", "~/images/icons/undo.png"));
                return actions;
            }
        }

        #endregion
    }
}
