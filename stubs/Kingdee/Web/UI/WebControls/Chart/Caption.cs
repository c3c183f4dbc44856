// Stand-in for the charting renderer's caption (Kingdee.Web.UI.WebControls.Chart.Caption): a text
// and its font (none: the chart's font).
using System.Drawing;

namespace Kingdee.Web.UI.WebControls.Chart
{
    public class Caption
    {
        public Caption()
        {
            Info = string.Empty;
        }

        public string Info { get; set; }

        public Font FontStyle { get; set; }
    }
}
