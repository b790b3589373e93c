/*
 * Turns a sprite image into a glow mask whose alpha fades with distance from the sprite's outline.
 * Sprite pixels that touch a non-sprite pixel on a side are gathered as outline points into a
 * two-dimensional CKDTree keyed by X and Y. Each non-sprite pixel then looks up its nearest
 * outline point and gets alpha from that distance over the glow width. CreateGlowPixels covers the
 * whole image and returns a new array, while InsertGlowPixels covers a rectangle and rewrites the
 * shared pixel array in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CIntPoint {
    public int X;
    public int Y;

    public CIntPoint(int p_x, int p_y) {
        X = p_x;
        Y = p_y;
    }

    /// <summary>
    /// Coordinate accessor for the two-dimensional tree: axis 0 yields X and any other axis yields
    /// Y.
    /// </summary>
    public static double GetCoord(CIntPoint p_point, int p_axis) {
        return p_axis == 0 ? (double)p_point.X : (double)p_point.Y;
    }

    /// <summary>
    /// Squared Euclidean distance, so nearest-point search and the glow-width test need no square
    /// root.
    /// </summary>
    public static double GetDistSquared(CIntPoint p_1, CIntPoint p_2) {
        double localX = p_1.X - p_2.X;
        double localY = p_1.Y - p_2.Y;
        return localX * localX + localY * localY;
    }

    public override string ToString()
    {
        return "[" + X.ToString() + "," + Y.ToString() + "]";
    }
}

public class CSpriteHighlighter {
    private Color32[] m_pixels;
    private int m_stride;
    private Func<Color32, bool> m_fnIsColorPartOfSprite;

    public CSpriteHighlighter(Color32[] p_pixels, int p_stride, Func<Color32, bool> p_fnIsColorPartOfSprite) {
        if (p_pixels == null) {
            throw new ArgumentNullException("p_pixels");
        }
        m_pixels = p_pixels;

        // A stride of exactly the pixel count is accepted, which makes the whole array a single
        // row.
        if (p_stride < 0 || p_stride > p_pixels.Length) {
            throw new ArgumentOutOfRangeException("p_pixels", p_pixels, "Stride needs to be positive and less than the number of total pixels");
        }
        m_stride = p_stride;

        if (p_fnIsColorPartOfSprite == null) {
            throw new ArgumentNullException("p_fnIsColorPartOfSprite");
        }
        m_fnIsColorPartOfSprite = p_fnIsColorPartOfSprite;
    }

    /// <summary>
    /// A pixel is an edge when it belongs to the sprite and at least one of its four side
    /// neighbours does not; neighbours beyond the image border are skipped, so the border itself
    /// never makes an edge.
    /// </summary>
    private bool IsPixelAnEdge(int p_index) {
        if (!m_fnIsColorPartOfSprite(m_pixels[p_index])) {
            return false;
        }

        // The column test keeps index ±1 from wrapping into the adjacent row; with stride 4, index
        // 4 is column 0, so its left check is skipped instead of reading index 3.
        int localColumn = p_index % m_stride;
        if (localColumn > 0 && !m_fnIsColorPartOfSprite(m_pixels[p_index - 1])) {
            return true;
        }
        if (localColumn < m_stride - 1 && !m_fnIsColorPartOfSprite(m_pixels[p_index + 1])) {
            return true;
        }
        if (p_index >= m_stride && !m_fnIsColorPartOfSprite(m_pixels[p_index - m_stride])) {
            return true;
        }
        if (p_index < m_pixels.Length - m_stride && !m_fnIsColorPartOfSprite(m_pixels[p_index + m_stride])) {
            return true;
        }
        return false;
    }

    private CKDTree<CIntPoint> CreateEdgePixelTree() {
        List<CIntPoint> localPixelsInEdge = new List<CIntPoint>();
        for (int i = 0; i < m_pixels.Length; i++) {
            if (IsPixelAnEdge(i)) {
                localPixelsInEdge.Add(new CIntPoint(i % m_stride, i / m_stride));
            }
        }
        CKDTree<CIntPoint> localTree = new CKDTree<CIntPoint>(localPixelsInEdge, 2, CIntPoint.GetCoord);
        localTree.SetDistanceFunction(CIntPoint.GetDistSquared);
        return localTree;
    }

    /// <summary>
    /// Only pixels inside the rectangle become tree points, though IsPixelAnEdge still reads
    /// neighbours just outside it.
    /// </summary>
    private CKDTree<CIntPoint> CreateEdgePixelTree(int p_x, int p_y, int p_width, int p_height) {
        List<CIntPoint> localPixelsInEdge = new List<CIntPoint>();
        int localOff = p_x + p_y * m_stride;
        for (int i = 0; i < p_height; i++) {
            for (int j = 0; j < p_width; j++) {
                if (IsPixelAnEdge(localOff)) {
                    localPixelsInEdge.Add(new CIntPoint(j + p_x, i + p_y));
                }
                localOff++;
            }
            // Rewinds to the row start and moves down one row; for x 2, y 1, stride 10 and width
            // 3, offset 12 becomes 15, then 22, the start of the next row.
            localOff -= p_width;
            localOff += m_stride;
        }
        CKDTree<CIntPoint> localTree = new CKDTree<CIntPoint>(localPixelsInEdge, 2, CIntPoint.GetCoord);
        localTree.SetDistanceFunction(CIntPoint.GetDistSquared);
        return localTree;
    }

    public Color32[] CreateGlowPixels(double p_glowWidth) {
        CKDTree<CIntPoint> localEdgePixels = CreateEdgePixelTree();

        double localGlowWidthSquared = p_glowWidth * p_glowWidth;
        Color32[] localResultPixels = new Color32[m_pixels.Length];
        CIntPoint localNearest;
        CIntPoint localPoint = new CIntPoint(0, 0);

        for (int i = 0; i < m_pixels.Length; i++) {
            if (m_fnIsColorPartOfSprite(m_pixels[i])) {
                // Sprite pixels are given no glow and zero alpha here.
                localResultPixels[i] = new Color32(1, 1, 1, 0);
                continue;
            }

            localPoint.X = i % m_stride;
            localPoint.Y = i / m_stride;
            localNearest = localEdgePixels.FindNearest(localPoint);

            double localDist = CIntPoint.GetDistSquared(localPoint, localNearest);

            if (localDist > localGlowWidthSquared) {
                localResultPixels[i] = new Color32(0, 0, 0, 0);
                continue;
            }

            // Alpha falls linearly with distance; with glow width 4 and squared distance 4, 2 / 4
            // = 0.5 gives (1 - 0.5) * 255 = 127.5, cast down to 127.
            double localColor = Math.Sqrt(localDist) / p_glowWidth;
            localResultPixels[i] = new Color32(0, 0, 0, (byte)((1 - (float)localColor) * 255.0f));
        }
        return localResultPixels;
    }

    public void InsertGlowPixels(int p_glowWidth, int p_x, int p_y, int p_width, int p_height) {
        // The tree must be built before the loop below, because the loop clears sprite pixels in
        // m_pixels and would otherwise erase the outline it searches.
        CKDTree<CIntPoint> localEdgePixels = CreateEdgePixelTree(p_x, p_y, p_width, p_height);

        double localGlowWidthSquared = p_glowWidth * p_glowWidth;
        CIntPoint localNearest;
        CIntPoint localPoint = new CIntPoint(0, 0);

        for (int i = p_y; i < p_y + p_height; i++) {
            for (int j = p_x; j < p_x + p_width; j++) {
                int localI = j + i * m_stride;

                if (m_fnIsColorPartOfSprite(m_pixels[localI])) {
                    m_pixels[localI] = new Color32(0, 0, 0, 0);
                    continue;
                }
                localPoint.X = j;
                localPoint.Y = i;
                localNearest = localEdgePixels.FindNearest(localPoint);

                double localDist = CIntPoint.GetDistSquared(localPoint, localNearest);

                if (localDist > localGlowWidthSquared) {
                    m_pixels[localI] = new Color32(0, 0, 0, 0);
                    continue;
                }

                double localColor = Math.Sqrt(localDist) / p_glowWidth;
                byte localOutColor = (byte)((1.0f - (float)localColor) * 255.0f);

                m_pixels[localI] = new Color32(0, 0, 0, localOutColor);
            }
        }
    }
}
