// Stand-in for the map library ThinkGeo.MapSuite.Core, which can't be had here: the rectangle and
// point shapes that the plug-in and the stand-in plug-ins use, with only the members they call.
namespace ThinkGeo.MapSuite.Core
{
    public class PointShape
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>
    /// An axis-aligned rectangle. The default one has all corners at the origin, so its width and
    /// height are 0.
    /// </summary>
    public class RectangleShape
    {
        private double minX, minY, maxX, maxY;

        public RectangleShape()
        {
        }

        public RectangleShape(double minX, double minY, double maxX, double maxY)
        {
            this.minX = minX;
            this.minY = minY;
            this.maxX = maxX;
            this.maxY = maxY;
        }

        public double Width { get { return maxX - minX; } }
        public double Height { get { return maxY - minY; } }
        public PointShape LowerLeftPoint { get { return new PointShape { X = minX, Y = minY }; } }
        public PointShape UpperRightPoint { get { return new PointShape { X = maxX, Y = maxY }; } }

        /// <summary>
        /// Grows this rectangle to the smallest one that holds both.
        /// </summary>
        public void ExpandToInclude(RectangleShape other)
        {
            minX = System.Math.Min(minX, other.minX);
            minY = System.Math.Min(minY, other.minY);
            maxX = System.Math.Max(maxX, other.maxX);
            maxY = System.Math.Max(maxY, other.maxY);
        }
    }
}
