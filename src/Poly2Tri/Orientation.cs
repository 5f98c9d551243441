/*
 * Declares orientation, algorithm and mode choices for triangulation; DTSweep is the only
 * algorithm.
 */
namespace Poly2Tri
{
    public enum Orientation
    {
        CW, CCW, Collinear
    }

    public enum TriangulationAlgorithm
    {
        DTSweep
    }

    public enum TriangulationMode
    {
        Unconstrained, Constrained, Polygon
    }
}
