/*
 * Pairs a name with a selected flag; the flag starts false, and the name starts empty unless it is
 * passed to the constructor.
 */
namespace Scheduler.CommonLib
{
    public class SelectionChangedData
    {
        string name = string.Empty;
        bool selected = false;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// Sets only the name; Selected stays false until it is assigned.
        /// </summary>
        public SelectionChangedData(string name)
        {
            Name = name;
        }

        public SelectionChangedData()
        {
        }
    }
}
