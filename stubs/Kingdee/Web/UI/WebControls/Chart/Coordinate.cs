// Stand-in for the charting renderer's coordinate (Kingdee.Web.UI.WebControls.Chart.Coordinate):
// the captions of its category (X) and value (Y) axes.
namespace Kingdee.Web.UI.WebControls.Chart
{
    public class Coordinate
    {
        public Coordinate()
        {
            XCaption = new Caption();
            YCaption = new Caption();
        }

        public Caption XCaption { get; private set; }

        public Caption YCaption { get; private set; }
    }
}
