/*
 * Holds two enums: SPName with one member and TransType with three.
 */
namespace Scheduler.CommonLib
{
    public enum SPName
    {
        USP_SchedulerHelper
    }

    public enum TransType
    {
        CheckSchedulerValidation,
        GetLicensesStatus,
        GetMacId
    }


}
