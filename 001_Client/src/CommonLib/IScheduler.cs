/*
 * Declares four parameterless void operations that each implementing scheduler must provide.
 */
namespace Scheduler.CommonLib
{
    public interface IScheduler
    {
        void Scheduler();
        void UnInstall();
        void Clear();
        void Home();
    }
}
