/*
 * A UI graphic that draws a straight line as one quad between two local points. Every setter marks
 * the vertices dirty, so the mesh is rebuilt with the new ends, thickness or color.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
public class UILine : MaskableGraphic
{
    [Header("Точки")]
    [SerializeField] private Vector2 pointA = new Vector2(0, 0);
    [SerializeField] private Vector2 pointB = new Vector2(100, 0);

    [Header("Внешний вид")]
    [SerializeField] private float thickness = 2f;
    [SerializeField] private Color lineColor = Color.white;

    public Vector2 PointA
    {
        get => pointA;
        set { pointA = value; SetVerticesDirty(); }
    }

    public Vector2 PointB
    {
        get => pointB;
        set { pointB = value; SetVerticesDirty(); }
    }

    public float Thickness
    {
        get => thickness;
        set { thickness = value; SetVerticesDirty(); }
    }

    public Color LineColor
    {
        get => lineColor;
        set { lineColor = value; SetVerticesDirty(); }
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();

        // If both points coincide, normalized yields zero, so all four corners collapse and
        // nothing shows.
        Vector2 direction = (pointB - pointA).normalized;
        // Rotating the direction by 90 degrees and scaling by half the thickness gives each side's
        // offset. For example, from (0,0) to (100,0) with thickness 2, perpendicular is (0,1), so
        // the corners are (0,-1), (0,1), (100,1) and (100,-1).
        Vector2 perpendicular = new Vector2(-direction.y, direction.x) * (thickness * 0.5f);

        UIVertex[] quad = new UIVertex[4];
        for (int i = 0; i < 4; i++)
        {
            quad[i] = UIVertex.simpleVert;
            quad[i].color = lineColor;
        }

        // Задаём вершины прямоугольника
        quad[0].position = pointA - perpendicular;
        quad[1].position = pointA + perpendicular;
        quad[2].position = pointB + perpendicular;
        quad[3].position = pointB - perpendicular;

        // Добавляем вершины в mesh
        foreach (var vert in quad)
        {
            vh.AddVert(vert);
        }

        // Соединяем треугольники
        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);
    }
}
