namespace solnetro.snomtastic.data.business
{
    using System;

    /// <summary>
    /// Configuration is a display value that callers fill in separately.
    /// </summary>
    [Serializable]
    public class SubnetInfo
    {
        public string Configuration { get; set; }
        public Guid SubnetId { get; set; }
        public Guid ConfigurationId { get; set; }
        public string IP { get; set; }
        public string Mask { get; set; }
        public string StartIP { get; set; }
        public string EndIP { get; set; }
        public long StartInt { get; set; }
        public long EndInt { get; set; }
    }
}
