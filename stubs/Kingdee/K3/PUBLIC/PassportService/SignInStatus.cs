// Stand-in for the host's sign-in (passport) service: the results a verification can give.
namespace Kingdee.K3.PUBLIC.PassportService
{
    public enum SignInStatus
    {
        Passed,
        NotPassed,
        ReservedUser,
        LockedUser,
        UnauthorizedUser,
        ServerNoCertificate,
        ServerNoPrivateKey,
        ServerPrivateKeyDenied,
        ServerVerifyFailed,
        ClientNoCertificate,
        ClientVerifyFailed
    }
}
