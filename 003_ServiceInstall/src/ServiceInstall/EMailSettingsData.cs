/*
 * Holds SMTP mail settings as a plain bag of values (server, port, sender, recipient, password,
 * subject and body), each exposed through a property that reads and writes its backing field with
 * no checks.
 */
using System.Linq;

namespace ServiceInstall
{
    public class EMailSettingsData
    {
        /// <summary>
        /// All strings start empty rather than null and the port starts at 0, so a setting that was
        /// never assigned reads back as empty or 0.
        /// </summary>
        string smtp = string.Empty;
        int portno = 0;
        string from = string.Empty;
        string to = string.Empty;
        string password = string.Empty;
        string subject = string.Empty;
        string body = string.Empty;

        public string Body
        {
            get { return body; }
            set { body = value; }
        }
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public string SMTP
        {
            get { return smtp; }
            set { smtp = value; }
        }

        public int PortNo
        {
            get { return portno; }
            set { portno = value; }
        }


        public string From
        {
            get { return from; }
            set { from = value; }
        }


        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string To
        {
            get { return to; }
            set { to = value; }
        }
    }
}
