// Stand-in for Microsoft.ApplicationBlocks.Data.SqlHelper, which no registry serves.
// It calls the stored procedures of the local MariaDB through MySqlConnector: CALL name(?, ?, ...)
// with the values bound by position, as the real helper binds them to the procedure's parameters.
using System.Data;
using System.Text;
using MySqlConnector;

namespace Microsoft.ApplicationBlocks.Data
{
    /// <summary>
    /// Each method opens its own connection from the string and runs the built command. Unlike the
    /// real helper, which throws ArgumentException when the values and the procedure's parameters
    /// differ in number, this stub never checks the count.
    /// </summary>
    public static class SqlHelper
    {
        private static MySqlCommand CreateCommand(MySqlConnection connection, string spName, object[] parameterValues)
        {
            StringBuilder text = new StringBuilder("CALL ").Append(spName).Append('(');
            MySqlCommand command = connection.CreateCommand();
            for (int i = 0; i < parameterValues.Length; i++)
            {
                text.Append(i == 0 ? "?" : ", ?");
                command.Parameters.Add(new MySqlParameter { Value = parameterValues[i] ?? System.DBNull.Value });
            }
            command.CommandText = text.Append(')').ToString();
            return command;
        }

        public static object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                return CreateCommand(connection, spName, parameterValues).ExecuteScalar();
            }
        }

        public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                DataSet ds = new DataSet();
                new MySqlDataAdapter(CreateCommand(connection, spName, parameterValues)).Fill(ds);
                return ds;
            }
        }

        /// <summary>The connection closes with the reader.</summary>
        public static IDataReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
        {
            MySqlConnection connection = new MySqlConnection(connectionString);
            connection.Open();
            return CreateCommand(connection, spName, parameterValues).ExecuteReader(CommandBehavior.CloseConnection);
        }
    }
}
