// Stand-in for the Data Access Application Block's SqlHelper: hands each call on to MariaDB through MySqlConnector.
using System.Data;
using System.Data.SqlClient;
using MySqlConnector;

namespace Microsoft.ApplicationBlocks.Data
{
    public static class SqlHelper
    {
        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                return CreateCommand(connection, commandType, commandText, commandParameters).ExecuteNonQuery();
            }
        }

        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                DataSet dataSet = new DataSet();
                new MySqlDataAdapter(CreateCommand(connection, commandType, commandText, commandParameters)).Fill(dataSet);
                return dataSet;
            }
        }

        private static MySqlCommand CreateCommand(MySqlConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            MySqlCommand command = new MySqlCommand(commandText, connection);
            command.CommandType = commandType;
            foreach (SqlParameter parameter in commandParameters)
            {
                // Only each parameter's name and value are copied here. Direction, type and size
                // are dropped, and output values never reach the caller, unlike the real
                // SqlHelper, which attaches the SqlParameter objects themselves.
                command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
            }
            return command;
        }
    }
}
