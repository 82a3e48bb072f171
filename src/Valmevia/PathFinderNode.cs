/*
 * Two plain integer coordinate pairs, Point and PathFinderNode, with identical fields.
 */
namespace Valmevia
{
    public struct Point
    {
        public int X;
        public int Y;
    }

    public struct PathFinderNode
    {
        public int X;
        public int Y;
    }
}
