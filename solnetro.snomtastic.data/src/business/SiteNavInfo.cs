namespace solnetro.snomtastic.data.business
{
    using System;

    /// <summary>
    /// General information about item SiteNavInfo
    /// </summary>
    [Serializable]
    public class SiteNavInfo
    {
        /// <summary>
        /// SiteNavId
        /// </summary>
        public Guid SiteNavId { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// ImageUrl
        /// </summary>
        public String ImageUrl { get; set; }
        /// <summary>
        /// ControlUrl
        /// </summary>
        public String ControlUrl { get; set; }
        /// <summary>
        /// ParentId
        /// </summary>
        public Guid ParentId { get; set; }
        /// <summary>
        /// SortOrder
        /// </summary>
        public Int32 SortOrder { get; set; }

        /// <summary>
        /// Parameterless so that serialization and data binding can create it.
        /// </summary>
        public SiteNavInfo()
        {

        }
    }
}
