/*
 * Holds one setting row: its ids, name, index and encrypted flag. It also holds two display names,
 * Category and Subcategory, which FillDetails fills on request by looking them up through the
 * category and subcategory controllers. The display names stay unset until FillDetails is called.
 */
namespace solnetro.snomtastic.data.business
{
    using System;

    /// <summary>
    /// General information about item SettingInfo
    /// </summary>
    [Serializable]
    public class SettingInfo
    {
    
        public string Category { get; set; }
        public string Subcategory { get; set; }
        /// <summary>
        /// Each lookup sits in its own empty catch. If a lookup throws, including when no row comes
        /// back and reading Name fails, that display name keeps its previous value (null on a new
        /// object), and the other lookup still runs.
        /// </summary>
        public void FillDetails()
        {
            CategoryController cc = new CategoryController();
            try
            {
                Category = cc.SelectCategory(CategoryId).Name;
            }
            catch { }
            cc = null;


            SubcategoryController scc = new SubcategoryController();
            try
            {
                Subcategory = scc.SelectSubcategory(SubcategoryId).Name;
            }
            catch { }
            scc = null;
        }
        /// <summary>
        /// SettingId
        /// </summary>
        public Guid SettingId { get; set; }
        /// <summary>
        /// CategoryId
        /// </summary>
        public Guid CategoryId { get; set; }
        /// <summary>
        /// SubcategoryId
        /// </summary>
        public Guid SubcategoryId { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// SettingIndex
        /// </summary>
        public Int32 SettingIndex { get; set; }
        /// <summary>
        /// Encrypted
        /// </summary>
        public bool Encrypted { get; set; }

        public SettingInfo()
        {

        }

        /// <summary>
        /// SettingId is left as Guid.Empty here. Inserting through SettingController passes every
        /// field except the id.
        /// </summary>
        public SettingInfo(Guid categoryId, Guid subcategoryId, String name, Int32 settingIndex, bool encrypted)
        {
            this.CategoryId = categoryId;
            this.SubcategoryId = subcategoryId;
            this.Name = name;
            this.SettingIndex = settingIndex;
            this.Encrypted = encrypted;
        }
    }
}
