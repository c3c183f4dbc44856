// Stand-in for the MindFusion.WebChart flow-chart renderer: a link from one box to another.
namespace MindFusion.WebChart
{
    public class Arrow
    {
        public Arrow()
        {
            Text = string.Empty;
        }

        public Box Origin { get; set; }

        public Box Destination { get; set; }

        public string Text { get; set; }
    }
}
