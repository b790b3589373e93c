using System;
using System.Collections.Generic;

/// <summary>
/// A k-d tree over a fixed set of points, built by median split, for nearest-neighbour queries.
/// The distance function must give the squared euclidean distance of the coordinates, as the
/// search prunes a branch by the squared distance to its splitting plane.
/// </summary>
public class CKDTree<T> {
    private class CNode {
        public T Point;
        public int Axis;
        public CNode Left;
        public CNode Right;
    }

    private int m_dimensions;
    private Func<T, int, double> m_fnGetCoord;
    private Func<T, T, double> m_fnDistSquared;
    private CNode m_root;

    public CKDTree(List<T> p_points, int p_dimensions, Func<T, int, double> p_fnGetCoord) {
        m_dimensions = p_dimensions;
        m_fnGetCoord = p_fnGetCoord;
        m_root = Build(new List<T>(p_points), 0, p_points.Count, 0);
    }

    public void SetDistanceFunction(Func<T, T, double> p_fnDistSquared) {
        m_fnDistSquared = p_fnDistSquared;
    }

    /// <summary>
    /// Returns the stored point closest to p_point, or default(T) when the tree is empty.
    /// </summary>
    public T FindNearest(T p_point) {
        T localBest = default(T);
        double localBestDist = double.MaxValue;
        Search(m_root, p_point, ref localBest, ref localBestDist);
        return localBest;
    }

    /// <summary>
    /// Sorts the range by the depth's axis and makes its median the node; the lower half goes
    /// left, the upper half right.
    /// </summary>
    private CNode Build(List<T> p_points, int p_start, int p_count, int p_depth) {
        if (p_count <= 0) {
            return null;
        }
        int localAxis = p_depth % m_dimensions;
        p_points.Sort(p_start, p_count, Comparer<T>.Create((a, b) => m_fnGetCoord(a, localAxis).CompareTo(m_fnGetCoord(b, localAxis))));
        int localMedian = p_start + p_count / 2;

        CNode localNode = new CNode();
        localNode.Point = p_points[localMedian];
        localNode.Axis = localAxis;
        localNode.Left = Build(p_points, p_start, localMedian - p_start, p_depth + 1);
        localNode.Right = Build(p_points, localMedian + 1, p_start + p_count - localMedian - 1, p_depth + 1);
        return localNode;
    }

    /// <summary>
    /// Searches the side of the plane that holds p_point first; the other side only when the plane
    /// is nearer than the best point found so far.
    /// </summary>
    private void Search(CNode p_node, T p_point, ref T p_best, ref double p_bestDist) {
        if (p_node == null) {
            return;
        }
        double localDist = m_fnDistSquared(p_point, p_node.Point);
        if (localDist < p_bestDist) {
            p_best = p_node.Point;
            p_bestDist = localDist;
        }

        double localDiff = m_fnGetCoord(p_point, p_node.Axis) - m_fnGetCoord(p_node.Point, p_node.Axis);
        Search(localDiff < 0 ? p_node.Left : p_node.Right, p_point, ref p_best, ref p_bestDist);
        if (localDiff * localDiff < p_bestDist) {
            Search(localDiff < 0 ? p_node.Right : p_node.Left, p_point, ref p_best, ref p_bestDist);
        }
    }
}
