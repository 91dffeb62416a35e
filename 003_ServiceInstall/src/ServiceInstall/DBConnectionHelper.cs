/*
 * Runs SQL scripts against a SQL Server database over Windows authentication, either for effect or
 * to collect a text result, logging each failure instead of throwing it.
 */
using System;
using System.Data.SqlClient;


namespace ServiceInstall
{
    /// <summary>
    /// Holds no state, and Dispose is empty, so a using block around it only scopes the variable.
    /// </summary>
    public struct DBConnectionHelper : IDisposable
    {
        /// <summary>
        /// CommandTimeout 0 lets the script run without a time limit. The success line is logged
        /// after any script that completes, and exceptions, including a failed Open, are only
        /// logged, so the caller cannot tell success from failure.
        /// </summary>
        public void CommandExecution(string script, String serverName, String dbName)
        {
            try
            {
                string connectionStr = GetConnectionString(serverName, dbName);
                SqlConnection myConnection = new SqlConnection(connectionStr);
                myConnection.Open();
                using (myConnection)
                {
                    new SqlCommand(script, myConnection)
                    {
                        CommandTimeout = 0
                    }.ExecuteNonQuery();
                    Library.WriteErrorLog("'" + dbName + "' backup successfully completed.");
                }
                myConnection.Close();
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
        }
        #region StoredProcedureProcess

        /// <summary>
        /// Concatenates the first column of every row with no separator: rows "ab" and "cd" give
        /// "abcd"; no rows or any exception gives an empty string.
        /// </summary>
        public string CommandExecutionAndReturnResult(string script, String serverName, String dataBaseName)
        {
            string strResult = string.Empty;
            try
            {
                string connectionStr = GetConnectionString(serverName, dataBaseName);
                SqlConnection myConnection = new SqlConnection(connectionStr);
                myConnection.Open();
                using (myConnection)
                {
                    using (SqlDataReader dr = new SqlCommand(script, myConnection) { CommandTimeout = 0 }.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
                    {
                        while (dr.Read())
                        {
                            strResult = strResult + dr[0];
                        }
                    }
                }
                myConnection.Close();
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
                strResult = string.Empty;
            }
            return strResult;
        }
        #endregion
        #region Get ConnectionString

        /// <summary>
        /// Uses Windows integrated security with no user or password; a null server or database
        /// name becomes an empty string.
        /// </summary>
        public string GetConnectionString(string sqlServerName, string databaseName)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.IntegratedSecurity = true;
            builder.PersistSecurityInfo = false;
            builder.InitialCatalog = databaseName ?? string.Empty;
            builder.DataSource = sqlServerName ?? string.Empty;
            return builder.ConnectionString;
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {

        }
        #endregion
    }
}
