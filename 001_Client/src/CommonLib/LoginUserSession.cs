/*
 * Static font and screen-size settings for the whole process; font size starts at 12 and the
 * others start at null.
 */
namespace Scheduler.CommonLib
{
    public static class LoginUserSession
    {
        public static string _appFontType = null;
        public static string _appFontStyle = null;
        public static string _appScreenSize = null;
        public static int _appFontSize = 12;
    }
}
