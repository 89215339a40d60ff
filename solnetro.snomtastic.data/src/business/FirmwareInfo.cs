namespace solnetro.snomtastic.data.business
{
    using System;

    /// <summary>
    /// General information about item FirmwareInfo
    /// </summary>
    [Serializable]
   public class FirmwareInfo
    {
        /// <summary>
        /// FirmwareId
        /// </summary>
        public Guid FirmwareId { get; set; }
        /// <summary>
        /// ModelId
        /// </summary>
        public Guid ModelId { get; set; }
        /// <summary>
        /// ConfigurationId
        /// </summary>
        public Guid ConfigurationId { get; set; }
        /// <summary>
        /// Version
        /// </summary>
        public String Version { get; set; }
        /// <summary>
        /// Description
        /// </summary>
        public String Description { get; set; }
        /// <summary>
        /// BootLoader
        /// </summary>
        public String BootLoader { get; set; }
        /// <summary>
        /// UpgardeTo
        /// </summary>
        public Guid UpgardeTo { get; set; }
        /// <summary>
        /// SendXML
        /// </summary>
        public bool SendXML { get; set; }
        /// <summary>
        /// FileUrl
        /// </summary>
        public String FileUrl { get; set; }

        /// <summary>
        /// Parameterless so that serialization and data binding can create it.
        /// </summary>
        public FirmwareInfo()
        {

        }

        /// <summary>
        /// FirmwareId is not taken. UpgardeTo holds a Guid reference, and an unset value is
        /// Guid.Empty, not null.
        /// </summary>
        public FirmwareInfo(Guid modelId, Guid configurationId, String version, String description, String bootLoader, Guid upgardeTo, bool sendXML, String fileUrl)
        {
            this.ModelId = modelId;
            this.ConfigurationId = configurationId;
            this.Version = version;
            this.Description = description;
            this.BootLoader = bootLoader;
            this.UpgardeTo = upgardeTo;
            this.SendXML = sendXML;
            this.FileUrl = fileUrl;
        }

        /// <summary>
        /// ModelName and FirmwareModel are not set by either constructor. Callers fill them in for
        /// display.
        /// </summary>
        public string ModelName { get; set; }
        public string FirmwareModel { get; set; }
    }
}
