/*
 * Holds one group row: its id, the id of the configuration it belongs to, its name, and a
 * Configuration string for display.
 */
namespace solnetro.snomtastic.data.business
{
    using System;

    [Serializable]
    public class GroupInfo
    {
        public string Configuration { get; set; }
      
        /// <summary>
        /// GroupId
        /// </summary>
        public Guid GroupId { get; set; }
      
        /// <summary>
        /// ConfigurationId
        /// </summary>
        public Guid ConfigurationId { get; set; }
      
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        public GroupInfo()
        {

        }

        /// <summary>
        /// GroupId is not set here, so it stays Guid.Empty.
        /// </summary>
        public GroupInfo(Guid configurationId, string name)
        {
            this.ConfigurationId = configurationId;
            this.Name = name;
        }

    }
}
