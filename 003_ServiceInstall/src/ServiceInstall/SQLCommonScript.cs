/*
 * Builds T-SQL command text without executing it. The commands back up the current database to a
 * file, read or set a status flag in a SchedulerStatus table when that table exists, return
 * machine and client ids as XML, and look up a database name by id. String arguments placed inside
 * quoted literals pass through EscapeSqlLiteral first.
 */
using System;
using System.Linq;

namespace ServiceInstall
{
    public struct SQLCommonScript : IDisposable
    {
        public string GetDBBackupScript(string fileName)
        {
            // DB_NAME() names the database of the executing connection. "with init" overwrites any
            // backup sets already in the target file instead of appending to them.
            string res = " Declare @dbName as nvarchar(250) " + Environment.NewLine + " Select @dbName = (Select DB_NAME())" + Environment.NewLine +
                            " Declare @backupAddress as nvarchar(MAX)" + Environment.NewLine +
                            " Set @backupAddress='" + EscapeSqlLiteral(fileName) + "'" + Environment.NewLine +
                        " backup database @dbName to disk = @backupAddress with init";

            return res;
        }

        public string GetBackUpStatusScript()
        {
            // Yields Status 0 when the table is absent or Status is NULL. A table with several
            // rows returns one row per record.
            string res = " If Exists(Select object_id from sys.tables Where name like 'SchedulerStatus') " + Environment.NewLine + " Begin " + Environment.NewLine +
                        "   Select ISNULL(Status,0) as Status from dbo.SchedulerStatus; " + Environment.NewLine +
                        " End " + Environment.NewLine +
                        " Else " + Environment.NewLine +
                        " Begin " + Environment.NewLine +
                        " Select 0 as Status; " + Environment.NewLine +
                        " End ";
            return res;
        }

        public string CommonScriptProcess()
        {
            // Returns a single row as XML shaped like <root><raw MachineId=".."
            // ClientId=".."/></root>. If a table is empty, the subquery yields NULL and that
            // attribute is left out. More than one row in either table makes the query fail.
            string commonScript = "select (select isnull(MachineId,'') from dbo.SecurityAuthorization) as MachineId,(select isnull(LModule,'') from dbo.LConfig) as ClientId for xml raw('raw'), root('root')";
            return commonScript;
        }

        public string GetDataBaseNameBasedonIdScript(int DBId)
        {
            // Example: 5 gives "...where database_id='5'". SQL Server converts the quoted literal
            // to the integer column's type for the comparison.
            return "Select name from sys.databases where database_id='" + DBId + "'";
        }

        public string GetDataBaseClientIdScript()
        {
            return "Select LModule from dbo.LConfig";
        }

        public string SetDataBaseSchedulerStatusScript(string machineId, string dbId, string schedulerStatus)
        {
            // Acts only when SchedulerStatus exists, a SecurityAuthorization row has this
            // machineId, and dbId equals the current DB_ID(). It then updates Status on every
            // SchedulerStatus row, or inserts one row with an empty second column when the table
            // is empty.
            string scriptString = " If Exists(Select object_id from sys.tables Where name like 'SchedulerStatus') " + Environment.NewLine + " Begin " + Environment.NewLine +
                                  " If Exists(Select Status from dbo.SecurityAuthorization  " + Environment.NewLine +
                                  " Where MachineId ='" + EscapeSqlLiteral(machineId) + "' and DB_ID()='" + EscapeSqlLiteral(dbId) + "') " + Environment.NewLine + " Begin " + Environment.NewLine +
                                  " If Exists(Select Status from dbo.SchedulerStatus ) " + Environment.NewLine + " Begin " + Environment.NewLine +
                                  " Update dbo.SchedulerStatus Set Status='" + EscapeSqlLiteral(schedulerStatus) + "' " + Environment.NewLine + " End " + Environment.NewLine +
                                  " Else " + Environment.NewLine + " Begin " + Environment.NewLine + " Insert into dbo.SchedulerStatus Values('" + EscapeSqlLiteral(schedulerStatus) + "','') " + Environment.NewLine +
                                  " End " + Environment.NewLine +
                                  " End " + Environment.NewLine + " End";

            return scriptString;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value stays inside its literal, for example
            // "O'Neil" becomes "O''Neil". Null passes through, and concatenating it then adds no
            // text.
            return value == null ? value : value.Replace("'", "''");
        }

        public void Dispose()
        {
        }
    }
}
