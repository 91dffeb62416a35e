/*
 * Carries an hour count and a minute count, both starting at 0; the setters accept any int without
 * range checks.
 */
namespace Scheduler.CommonLib
{
    public class TimerData
    {
        int hours = 0, minutes = 0;
        
        public int Hours
        {
            get { return hours; }
            set { hours = value; }
        }

        public int Minutes
        {
            get { return minutes; }
            set { minutes = value; }
        }
    }
}
