// Stand-in for the host ERP platform's resource manager (Kingdee.K3): only remembers the
// language the host would use.
namespace Kingdee.K3
{
    public class ResManager
    {
        [System.ThreadStatic]
        private static string currentLanguage;

        public static string CurrentLanguage { get { return currentLanguage ?? "chs"; } }

        public static void SetCurrentLanguage(string language)
        {
            currentLanguage = language;
        }
    }
}
