namespace solnetro.snomtastic.data.business
{
    using System;

    /// <summary>
    /// General information about item UserInfo
    /// </summary>
    [Serializable]
    public class UserInfo
    {
        /// <summary>
        /// UserId
        /// </summary>
        public Guid UserId { get; set; }
        /// <summary>
        /// GroupId
        /// </summary>
        public Guid GroupId { get; set; }
        /// <summary>
        /// UserName
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// PasswordUpdate
        /// </summary>
        public DateTime PasswordUpdate { get; set; }
        /// <summary>
        /// PasswordUpdateAD
        /// </summary>
        public DateTime PasswordUpdateAD { get; set; }
        /// <summary>
        /// CreatedDate
        /// </summary>
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// UpdatedDate
        /// </summary>
        public DateTime UpdatedDate { get; set; }
        /// <summary>
        /// LastAccessDate
        /// </summary>
        public DateTime LastAccessDate { get; set; }

        /// <summary>
        /// Needed for serialization and data binding, which build the object before setting its
        /// properties.
        /// </summary>
        public UserInfo()
        {

        }

        /// <summary>
        /// UserId is not taken. All the DateTime values are stored exactly as passed, with no
        /// defaults and no time-zone conversion.
        /// </summary>
        public UserInfo(Guid groupId, string userName, string password, DateTime passwordUpdate, DateTime passwordUpdateAD, DateTime createdDate, DateTime updatedDate, DateTime lastAccessDate)
        {
            this.GroupId = groupId;
            this.UserName = userName;
            this.Password = password;
            this.PasswordUpdate = passwordUpdate;
            this.PasswordUpdateAD = passwordUpdateAD;
            this.CreatedDate = createdDate;
            this.UpdatedDate = updatedDate;
            this.LastAccessDate = lastAccessDate;
        }
    }
}
