// Stand-in for the charting renderer's plotted shapes (Kingdee.Web.UI.WebControls.Chart.Sharp2D):
// the series (MSeries), and after Chart.InitSharp the entities [series, category]; a pie starts at
// StartAngle degrees and its radius is scaled by Zoom.
namespace Kingdee.Web.UI.WebControls.Chart
{
    public class Sharp2D
    {
        internal Sharp2D(Series[] series, string[] categories, double[,] values)
        {
            MSeries = series;
            Categories = categories;
            Values = values;
            Zoom = 1f;
        }

        public Series[] MSeries { get; private set; }

        public Entity[,] Entities { get; private set; }

        public float StartAngle { get; set; }

        public float Zoom { get; set; }

        internal string[] Categories { get; private set; }

        internal double[,] Values { get; private set; }

        internal void CreateEntities()
        {
            Entity[,] entities = new Entity[MSeries.Length, Categories.Length];
            for (int s = 0; s < MSeries.Length; s++)
            {
                for (int c = 0; c < Categories.Length; c++)
                {
                    entities[s, c] = new Entity(MSeries[s].Name, Categories[c], Values[s, c]);
                }
            }
            Entities = entities;
        }
    }
}
