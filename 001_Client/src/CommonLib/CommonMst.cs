/*
 * Holds an integer id and a name, which default to 0 and the empty string, behind plain properties
 * with no validation.
 */
namespace Scheduler.CommonLib
{
    public class CommonMst
    {
        int id = 0;
        string name = string.Empty;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public CommonMst()
        {
        }
    }
}
