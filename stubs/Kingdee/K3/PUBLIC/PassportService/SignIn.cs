// Stand-in for the host's sign-in (passport) service: no passport server exists here, so no
// signature is checked. A passport is taken as well-formed when it is a list of name=value
// fields joined by '&' with a non-empty Username (e.g. "Username=zhang&Time=20240101"); such a
// passport passes and carries its fields, any other does not pass and carries no values.
using System;
using System.Collections.Generic;

namespace Kingdee.K3.PUBLIC.PassportService
{
    public class SignIn
    {
        public static SignInStatus Verify(string passport)
        {
            Dictionary<string, string> fields = Parse(passport);
            return fields != null && !string.IsNullOrEmpty(Field(fields, "Username")) ? SignInStatus.Passed : SignInStatus.NotPassed;
        }

        public static string GetString(string passport, string name)
        {
            Dictionary<string, string> fields = Parse(passport);
            return fields == null ? string.Empty : Field(fields, name);
        }

        private static string Field(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static Dictionary<string, string> Parse(string passport)
        {
            if (string.IsNullOrEmpty(passport))
            {
                return null;
            }
            Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in passport.Split('&'))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0)
                {
                    return null;
                }
                fields[part.Substring(0, eq)] = part.Substring(eq + 1);
            }
            return fields;
        }
    }
}
