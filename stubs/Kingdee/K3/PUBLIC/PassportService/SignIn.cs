// Stand-in for the host's sign-in (passport) service: no passport server exists here, so no
// passport passes verification and a passport carries no values.
namespace Kingdee.K3.PUBLIC.PassportService
{
    public class SignIn
    {
        public static SignInStatus Verify(string passport)
        {
            return SignInStatus.NotPassed;
        }

        public static string GetString(string passport, string name)
        {
            return string.Empty;
        }
    }
}
