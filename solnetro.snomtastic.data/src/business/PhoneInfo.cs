/*
 * Carries one phone record between PhoneController, the provider and callers such as
 * GetConfigurationSettingsForPhone. When loaded from the database, absent ids are Guid.Empty,
 * absent text is String.Empty and an absent FirstFailedDate is DateTime.MinValue. Those values
 * therefore stand for no value.
 */
using System;

namespace solnetro.snomtastic.data.business
{
    [Serializable]
    public class PhoneInfo
    {
        public Guid PhoneId { get; set; }
        public string MacAddress { get; set; }
        public Guid UserId { get; set; }
        public Guid ConfigurationId { get; set; }
        public string IpAddress { get; set; }
        public Guid SubnetId { get; set; }
        public string SerialNumber { get; set; }
        public string UserAgent { get; set; }
        public Guid ModelId { get; set; }
        public string Model { get; set; }
        public Guid FirmwareId { get; set; }
        public string Firmware { get; set; }
        public string BootLoader { get; set; }
        public string Extension { get; set; }
        /// <summary>
        /// DateTime.MinValue here means the row held no failure date.
        /// </summary>
        public DateTime FirstFailedDate { get; set; }
        public bool RegistrationFailed { get; set; }
        public int ReRegisterCount { get; set; }
        public string HttpClientPass { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }

        /// <summary>
        /// ObjectFromDataRow uses this constructor and then fills properties one by one.
        /// </summary>
        public PhoneInfo() { }

        /// <summary>
        /// Takes every persisted field except PhoneId, in the same order InsertPhone passes them,
        /// so PhoneId stays Guid.Empty until set.
        /// </summary>
        public PhoneInfo(string macAddress, Guid userId, Guid configurationId, string ipAddress, Guid subnetId, string serialNumber, string userAgent, Guid modelId, string model, Guid firmwareId, string firmware, string bootLoader, string extension, DateTime firstFailedDate, bool registrationFailed, int reRegisterCount, string httpClientPass, DateTime createdDate, DateTime updatedDate)
        {
            this.MacAddress = macAddress;
            this.UserId = userId;
            this.ConfigurationId = configurationId;
            this.IpAddress = ipAddress;
            this.SubnetId = subnetId;
            this.SerialNumber = serialNumber;
            this.UserAgent = userAgent;
            this.ModelId = modelId;
            this.Model = model;
            this.FirmwareId = firmwareId;
            this.Firmware = firmware;
            this.BootLoader = bootLoader;
            this.Extension = extension;
            this.FirstFailedDate = firstFailedDate;
            this.RegistrationFailed = registrationFailed;
            this.ReRegisterCount = reRegisterCount;
            this.HttpClientPass = httpClientPass;
            this.CreatedDate = createdDate;
            this.UpdatedDate = updatedDate;
        }

        /// <summary>
        /// Neither the column mapping nor insert or update uses these two, so they hold values only
        /// when a caller sets them.
        /// </summary>
        public string UserName { get; set; }
        public string ModelName { get; set; }
    }
}
