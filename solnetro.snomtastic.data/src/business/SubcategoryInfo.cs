/*
 * Serializable holder of one subcategory's id, its CategoryId and its name.
 */
namespace solnetro.snomtastic.data.business
{
    using System;

    [Serializable]
    public class SubcategoryInfo
    {
        public Guid SubcategoryId { get; set; }
        public Guid CategoryId { get; set; }
        public string Name { get; set; }
    }
}
