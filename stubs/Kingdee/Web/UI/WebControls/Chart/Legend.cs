// Stand-in for the charting renderer's legend (Kingdee.Web.UI.WebControls.Chart.Legend): where it
// stands; it names the series (a pie's slices: the categories) beside their colours.
namespace Kingdee.Web.UI.WebControls.Chart
{
    public class Legend
    {
        public Legend()
        {
            Align = Position.Right;
        }

        public Position Align { get; set; }
    }
}
