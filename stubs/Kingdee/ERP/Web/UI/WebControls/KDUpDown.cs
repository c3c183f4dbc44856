// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): the number
// spinner renders as ASP.NET's own text box holding a number; Value is that number (0 when the
// box holds none).
using System.Globalization;

namespace Kingdee.ERP.Web.UI.WebControls
{
    public class KDUpDown : System.Web.UI.WebControls.TextBox
    {
        public float Value
        {
            get
            {
                float value;
                return float.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            set { Text = value.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
