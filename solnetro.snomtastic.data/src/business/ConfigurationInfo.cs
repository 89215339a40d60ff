using System;

namespace solnetro.snomtastic.data.business
{
    /// <summary>
    /// Marked serializable so instances can be serialized along with their property values.
    /// </summary>
    [Serializable]
    public class ConfigurationInfo
    {
        /// <summary>
        /// The parameterless constructor lets serializers and mappers create an instance before
        /// setting its properties.
        /// </summary>
        public ConfigurationInfo() { }

        /// <summary>
        /// ConfigurationId is not set here and keeps its default until it is assigned.
        /// </summary>
        public ConfigurationInfo(string name, string description, bool isDefault)
        {
            Name        = name;
            Description = description;
            IsDefault   = isDefault;
        }

		#region public properties Properties
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid ConfigurationId { get; set; }

        /// <summary>
        /// Gets or sets the name of the configuration.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the desc.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets whether this is the default configuration.
        /// </summary>
        /// <value>True for the default configuration.</value>
        public Boolean IsDefault { get; set; }
        #endregion

	}    
}
