// Plain stand-in for the CoreGraphics types of Xamarin.Mac that the macOS head calls.
namespace CoreGraphics
{
    public struct CGSize
    {
        public CGSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    public struct CGRect
    {
        public CGRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Size = new CGSize(width, height);
        }

        public double X { get; }
        public double Y { get; }
        public CGSize Size { get; }
    }
}
