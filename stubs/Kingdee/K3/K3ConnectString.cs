// Stand-in for the host ERP platform's connect-string class (Kingdee.K3): the host platform
// is not available here. It parses the "key=value;" property string the login builds.
using System;
using System.Collections.Generic;

namespace Kingdee.K3
{
    public class K3ConnectString
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public K3ConnectString(string props)
        {
            Props = props ?? string.Empty;
            // the inner "ConnectString={...}" part holds its own ';'
            int depth = 0, start = 0;
            for (int i = 0; i <= Props.Length; i++)
            {
                char c = i < Props.Length ? Props[i] : ';';
                if (c == '{') depth++;
                else if (c == '}') depth--;
                else if (c == ';' && depth == 0)
                {
                    string part = Props.Substring(start, i - start);
                    int eq = part.IndexOf('=');
                    if (eq > 0)
                    {
                        values[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim('{', '}', ' ');
                    }
                    start = i + 1;
                }
            }
        }

        public string Props { get; private set; }

        public string this[string key]
        {
            get { string v; return values.TryGetValue(key, out v) ? v : string.Empty; }
        }

        public string Language { get { return this["Language"]; } }

        public override string ToString() { return Props; }
    }
}
