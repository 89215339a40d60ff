namespace solnetro.snomtastic.data.business
{
    using System;

    /// <summary>
    /// Configuration is a display value that callers fill in separately.
    /// </summary>
    [Serializable]
    public class ModelInfo
    {
        public string Configuration { get; set; }
        public Guid ModelId { get; set; }
        public string Name { get; set; }
        public string ErrorMessage { get; set; }
        public Guid ConfigurationId { get; set; }
    }
}
