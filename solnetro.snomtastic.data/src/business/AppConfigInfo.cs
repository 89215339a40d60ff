namespace solnetro.snomtastic.data.business
{
    using System;

    /// <summary>
    /// General information about item AppConfigInfo
    /// </summary>
    [Serializable]
    public class AppConfigInfo
    {
        /// <summary>
        /// AppConfigId
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Parameterless so that serialization and data binding can create it.
        /// </summary>
        public AppConfigInfo()
        {

        }

        /// <summary>
        /// Id is left as Guid.Empty here and comes from the store.
        /// </summary>
        public AppConfigInfo(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
