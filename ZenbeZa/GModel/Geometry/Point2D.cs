namespace ZenbeZa.GModel.Geometry
{
    /// <summary>
    /// 2D point with double coordinates; equal when both coordinates are.
    /// </summary>
    public struct Point2D
    {
        public Point2D(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
