/*
 * Recolors a UI graphic's mesh as a BaseMeshEffect that runs in one of two modes, chosen by isMid.
 * In mid mode, each quad of four vertices is rebuilt as six vertices and four triangles. The two
 * added vertices sit at the midpoints of the left and right edges and take the configured color,
 * so that color runs across the middle. Otherwise, every vertex of the triangle stream gets a
 * color lerped from the first vertex's color toward the configured color, by its place in the
 * mesh's bounding box along the chosen axis. Both modes clear the helper and refill it with the
 * new vertices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GradientIamge : BaseMeshEffect
{
    /// <summary>
    /// Axis of the non-mid gradient: Vertical measures position.y, Horizontal measures position.x.
    /// </summary>
    enum Direction
    {
        Vertical,//垂直
        Horizontal//水平
    }
    [SerializeField]
    private Direction mDirection;//方向
    [SerializeField]
    private Color color = Color.white;
    [SerializeField]
    private bool isMid = true;

    public override void ModifyMesh(VertexHelper vh)
    {
        // Returning here leaves the mesh as the graphic built it.
        if (!IsActive())
            return;
        if (vh.currentVertCount == 0)
            return;
        if (isMid)
        {
                    List<UIVertex> AllVertex = new List<UIVertex>();
        // Reads the vertices in fours as left-top, right-top, right-bottom and left-bottom, so the
        // count is expected to be a multiple of four, as quad-based graphics give.
        for (int i = 0; i < vh.currentVertCount; i = i + 4)
        {//每四个顶点为一组做处理
            UIVertex LeftTop = new UIVertex();
            UIVertex RightTop = new UIVertex();
            UIVertex RightButtom = new UIVertex();
            UIVertex LeftButtom = new UIVertex();
            vh.PopulateUIVertex(ref LeftTop,i);
            vh.PopulateUIVertex(ref RightTop,i+1);
            vh.PopulateUIVertex(ref RightButtom,i+2);
            vh.PopulateUIVertex(ref LeftButtom, i+3);
            //Center
            UIVertex Center0 = new UIVertex();
            // Midpoint of the right edge. Position and uv are both averaged so the texture stays
            // continuous across the split, while the corner vertices keep their own colors.
            Center0.position = (RightTop.position + RightButtom.position) / 2;
            Center0.uv0 = (RightTop.uv0 + RightButtom.uv0) / 2;
            Center0.color = this.color;
            Center0.normal = LeftTop.normal;
            Center0.tangent = LeftTop.tangent;

            UIVertex Center1 = new UIVertex();
            Center1.position = (LeftTop.position + LeftButtom.position) / 2;
            Center1.uv0 = (LeftTop.uv0 + LeftButtom.uv0) / 2;
            Center1.color = this.color;
            Center1.normal = LeftTop.normal;
            Center1.tangent = LeftTop.tangent;

            // Per quad, the output order is LT=0, RT=1, right midpoint=2, RB=3, LB=4, left
            // midpoint=5; the index loop below depends on this order.
            AllVertex.Add(LeftTop);
            AllVertex.Add(RightTop);
            AllVertex.Add(Center0);
            AllVertex.Add(RightButtom);
            AllVertex.Add(LeftButtom);
            AllVertex.Add(Center1);
            }
        List<int> indices = new List<int>();
        // Each six-vertex group becomes four triangles that all share the right midpoint. The
        // second quad starts at 6, giving 6,7,8 then 6,8,11, then 8,9,10 and 8,10,11.
        for (int i = 0; i < AllVertex.Count; i = i + 6)
        {//每六个顶点，得到四个三角形
            indices.Add(i);
            indices.Add(i + 1);
            indices.Add(i + 2);

            indices.Add(i);
            indices.Add(i + 2);
            indices.Add(i + 5);

            indices.Add(i + 2);
            indices.Add(i + 3);
            indices.Add(i + 4);

            indices.Add(i + 2);
            indices.Add(i + 4);
            indices.Add(i + 5);
        }
        // Clear drops the original vertices and indices, so only the rebuilt stream remains.
        vh.Clear();
        vh.AddUIVertexStream(AllVertex, indices);
        }
        else
        {
            List<UIVertex> mCurVertexs = new List<UIVertex>();
            // Gives a triangle list of three vertices per triangle, the same layout
            // AddUIVertexTriangleStream takes back at the end.
            vh.GetUIVertexStream(mCurVertexs);
            if (mCurVertexs == null|| mCurVertexs.Count ==0)
            {
                return;
            }
            // Start color of the gradient, taken from the first vertex of the stream.
            Color mVertexColor = mCurVertexs[0].color;//顶点颜色

            #region 计算坐标最大最小值
            float minX = mCurVertexs[0].position.x;
            float maxX = mCurVertexs[0].position.x;
            float minY = mCurVertexs[0].position.y;
            float maxY = mCurVertexs[0].position.y;
            // Scans every vertex to find the bounding box that the percentage below is measured
            // against.
            for (int i = 1; i < mCurVertexs.Count; i++)
            {
                float y = mCurVertexs[i].position.y;
                if (y > maxY)
                    maxY = y;
                else if (y < minY)
                    minY = y;

                float x = mCurVertexs[i].position.x;
                if (x > maxX)
                    maxX = x;
                else if (x < minX)
                    minX = x;
            }
            #endregion

            for (int i = 0; i < mCurVertexs.Count; i++)
            {
                UIVertex mVertex = mCurVertexs[i];
                float Percentage = 0f;
                if (mDirection == Direction.Vertical)
                {
                    // Example: with minY -50 and maxY 50, a vertex at y 0 gets 0.5, halfway from
                    // the start color to the configured color; Color.Lerp clamps this value to
                    // 0..1.
                    Percentage = (mVertex.position.y - minY) / (maxY - minY);
                }
                else
                {
                    Percentage = (mVertex.position.x - minX) / (maxX - minX);
                }
                mVertex.color = Color.Lerp(mVertexColor, this.color, Percentage);
                mCurVertexs[i] = mVertex;
            }
            vh.Clear();
            vh.AddUIVertexTriangleStream(mCurVertexs);
        }

    }
}
