/*
 * Draws the outline of a radar chart as a closed band of quads, one quad per side. It uses
 * VerticesCount, GetVolume and CreatePos from the polygon base class, and draws nothing while
 * MaxVolume is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadarChartLineUGUI : RadarChartPolygonUGUI
{
    [SerializeField]
    [Tooltip("線の太さ")]
    [Range(0.001f, 0.03f)]
    private float LineWidth = 0.02f;

    // 頂点設定
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // 既存の要素をクリア
        vh.Clear();

        // 物理パラメーターが登録されていないならここで終了
        if(MaxVolume == 0){
            return;
        }

        UIVertex v = UIVertex.simpleVert;
        v.color = color;    // 表示色の設定

        DrawFrame(vh, MaxVolume);
    }

    // 線の描画処理
    private void DrawFrame(VertexHelper vh, float vol)
    {
        int currentVerticesCount = vh.currentVertCount;
        UIVertex v = UIVertex.simpleVert;
        v.color = color;    // 表示色の設定

        for(int i = 0; i < VerticesCount; i++)
        {
            float Q = 360f / VerticesCount * 0.5f;
            // Q is half the angle between spokes. Dividing by cos Q widens the offset along the
            // spoke so each edge ends up LineWidth thick. For 6 vertices, Q is 30° and the offset
            // is 0.02 / 0.866 / 2 ≈ 0.0116.
            float offset = LineWidth / Mathf.Cos(Q * Mathf.Deg2Rad) / 2;

            // The first spoke points straight up at 90°, and the spokes go clockwise from there.
            float angle = (90 - (360f / VerticesCount) * i) * Mathf.Deg2Rad;
            float fromX = 0.5f + Mathf.Cos(angle) * ((0.5f * GetVolume(i)) - offset);
            float fromY = 0.5f + Mathf.Sin(angle) * ((0.5f * GetVolume(i)) - offset);

            float toX = 0.5f + Mathf.Cos(angle) * ((0.5f * GetVolume(i)) + offset);
            float toY = 0.5f + Mathf.Sin(angle) * ((0.5f * GetVolume(i)) + offset);

            Vector2 from = CreatePos(fromX, fromY);
            Vector2 to = CreatePos(toX, toY);
            
            v.position = from;
            vh.AddVert(v);
            v.position = to;
            vh.AddVert(v);
            // The modulo wraps the last quad back to the first vertex pair, and
            // currentVerticesCount skips any vertices already in vh. For 5 vertices and i = 4, the
            // triangles are 8,9,0 and 0,9,1.
            vh.AddTriangle(i * 2 % (VerticesCount * 2) + currentVerticesCount, (i * 2 + 1) % (VerticesCount * 2) + currentVerticesCount, (i + 1) * 2 % (VerticesCount * 2) + currentVerticesCount);
            vh.AddTriangle((i + 1) * 2 % (VerticesCount * 2) + currentVerticesCount, (i * 2 + 1) % (VerticesCount * 2) + currentVerticesCount, ((i + 1) * 2 + 1) % (VerticesCount * 2) + currentVerticesCount);
        }
    }
}
