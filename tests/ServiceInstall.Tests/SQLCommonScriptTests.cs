/*
 * Checks that the SQL scripts double each single quote in every embedded value: the backup path,
 * machine id, database id and status. For example, a path with one quote must show it as two
 * quotes in the script.
 */
using Xunit;

namespace ServiceInstall.Tests
{
    public class SQLCommonScriptTests
    {
        [Fact]
        public void Scripts_DoubleEachQuoteInEmbeddedValues()
        {
            SQLCommonScript script = new SQLCommonScript();

            Assert.Contains(@"Set @backupAddress='C:\O''Brien\Sales.bak'", script.GetDBBackupScript(@"C:\O'Brien\Sales.bak"));
            // The quoted id "7'" shows up as '7''' because the doubled quote sits before the
            // closing delimiter.
            string status = script.SetDataBaseSchedulerStatusScript("M'1", "7'", "2'");
            Assert.Contains("Where MachineId ='M''1' and DB_ID()='7'''", status);
            Assert.Contains("Set Status='2'''", status);
            Assert.Contains("Values('2''','')", status);
        }
    }
}
