// Stand-in for the charting renderer's drawn value (Kingdee.Web.UI.WebControls.Chart.Entity): one
// value of one series in one category; a pie slice moves Offset pixels out of the pie; with ShowInfo
// it carries a label of the parts DFlag names.
namespace Kingdee.Web.UI.WebControls.Chart
{
    public class Entity
    {
        internal Entity(string seriesName, string categoryName, double value)
        {
            SeriesName = seriesName;
            CategoryName = categoryName;
            Value = value;
            DFlag = new DisplayFlag();
        }

        internal string SeriesName { get; private set; }

        internal string CategoryName { get; private set; }

        internal double Value { get; private set; }

        public float Offset { get; set; }

        public bool ShowInfo { get; set; }

        public DisplayFlag DFlag { get; private set; }

        /// <summary>The label: the parts DFlag names, or the value when it names none.</summary>
        internal string Label
        {
            get
            {
                string text = string.Empty;
                if (DFlag.ShowCName) text += CategoryName + " ";
                if (DFlag.ShowSName) text += SeriesName + " ";
                if (DFlag.ShowVName || text.Length == 0) text += Value.ToString("0.##");
                return text.Trim();
            }
        }
    }
}
