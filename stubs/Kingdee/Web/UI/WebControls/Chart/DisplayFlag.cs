// Stand-in for the charting renderer's label parts (Kingdee.Web.UI.WebControls.Chart.DisplayFlag):
// which of category name, series name and value an entity's label shows.
namespace Kingdee.Web.UI.WebControls.Chart
{
    public class DisplayFlag
    {
        public bool ShowCName { get; set; }

        public bool ShowSName { get; set; }

        public bool ShowVName { get; set; }
    }
}
