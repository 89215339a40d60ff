/*
 * Maps user rows between SqlDataProvider and UserInfo for data-bound pages. ObjectFromDataRow
 * turns each row into a UserInfo, with defaults for NULL columns, and ListFromDataTable collects
 * them. Insert and update send every field back to the provider as separate arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using solnetro.snomtastic.data;

namespace solnetro.snomtastic.data.business
{
    [DataObject(true)]
    public class UserController
    {
        /// <summary>
        /// NULL dates are read as DateTime.MinValue, a NULL group as Guid.Empty and a NULL password
        /// as String.Empty, the values that the provider writes back as NULL.
        /// </summary>
        private UserInfo ObjectFromDataRow(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            else
            {
                UserInfo oi = new UserInfo();
                // UserId alone is read without a DBNull check; a row with a NULL UserId throws
                // here.
                oi.UserId = dr.Field<Guid>("UserId");
                oi.GroupId = (dr["GroupId"] != DBNull.Value ? dr.Field<Guid>("GroupId") : Guid.Empty);
                oi.UserName = (dr["UserName"] != DBNull.Value ? dr.Field<string>("UserName") : string.Empty);
                // The password is kept as stored; common.GetFormattedValue decrypts it with
                // RijndaelEnhanced when it builds a value for a phone.
                oi.Password = (dr["Password"] != DBNull.Value ? dr.Field<string>("Password") : string.Empty);
                oi.PasswordUpdate = (dr["PasswordUpdate"] != DBNull.Value ? dr.Field<DateTime>("PasswordUpdate") : DateTime.MinValue);
                oi.PasswordUpdateAD = (dr["PasswordUpdateAD"] != DBNull.Value ? dr.Field<DateTime>("PasswordUpdateAD") : DateTime.MinValue);
                oi.CreatedDate = (dr["CreatedDate"] != DBNull.Value ? dr.Field<DateTime>("CreatedDate") : DateTime.MinValue);
                oi.UpdatedDate = (dr["UpdatedDate"] != DBNull.Value ? dr.Field<DateTime>("UpdatedDate") : DateTime.MinValue);
                oi.LastAccessDate = (dr["LastAccessDate"] != DBNull.Value ? dr.Field<DateTime>("LastAccessDate") : DateTime.MinValue);

                return oi;
            }
        }

        private List<UserInfo> ListFromDataTable(DataTable dt)
        {
            List<UserInfo> list = new List<UserInfo>();

            // Keeps the provider's row order and yields one UserInfo per row; an empty table gives
            // an empty list.
            foreach(DataRow dr in dt.Rows)
            {
                list.Add(ObjectFromDataRow(dr));
            }

            return list;
        }

        public SqlDataProvider DataProvider { get; set; }

        public UserController()
        {
            DataProvider = new SqlDataProvider();
        }

        #region Methods

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertUser(UserInfo oi)
        {
            // UserId is not passed; the Guid the provider returns identifies the new user, and
            // CreatedDate and the other dates are stored as the caller set them.
            return DataProvider.InsertUser(oi.GroupId, oi.UserName, oi.Password, oi.PasswordUpdate, oi.PasswordUpdateAD, oi.CreatedDate, oi.UpdatedDate, oi.LastAccessDate);
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdateUser(UserInfo oi)
        {
            // Every column is written, so load the user with SelectUser, change it, then update; a
            // fresh UserInfo would replace the stored values with its defaults.
            return DataProvider.UpdateUser(oi.UserId, oi.GroupId, oi.UserName, oi.Password, oi.PasswordUpdate, oi.PasswordUpdateAD, oi.CreatedDate, oi.UpdatedDate, oi.LastAccessDate);
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteUser(Guid userId)
        {
            return DataProvider.DeleteUser(userId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public UserInfo SelectUser(Guid userId)
        {
            // A null row from the provider gives null here.
            return ObjectFromDataRow(DataProvider.SelectUser(userId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<UserInfo> SelectUsers()
        {
            return ListFromDataTable(DataProvider.SelectUsers());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<UserInfo> SelectUsers(string sortExpression)
        {
            // An empty sort text keeps the provider's order; otherwise UserComparer sorts the list
            // in place.
            List<UserInfo> list = SelectUsers();
            if (sortExpression.Length > 0)
            {
                list.Sort(new UserComparer(sortExpression));
            }
            return list;
        }

        #endregion
    }
}
