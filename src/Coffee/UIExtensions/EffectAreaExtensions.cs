/*
 * Resolves which rectangle a UI effect covers: the graphic's RectTransform rect, a fixed unit rect
 * for per-character use, or the bounding box of the mesh vertices. An optional positive aspect
 * ratio then recomputes the smaller side from the larger one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public static class EffectAreaExtensions
    {
        static readonly Rect rectForCharacter = new Rect(0, 0, 1, 1);

        public static Rect GetEffectArea(this EffectArea area, VertexHelper vh, Graphic graphic, float aspectRatio = -1f)
        {
            Rect rect = new Rect();
            switch (area)
            {
                case EffectArea.RectTransform:
                    rect = graphic.rectTransform.rect;
                    break;

                case EffectArea.Character:
                    rect = rectForCharacter;
                    break;

                case EffectArea.Fit:
                    UIVertex vertex = new UIVertex();
                    // Min starts at float.MaxValue and max at float.MinValue, so the first vertex
                    // sets every edge. With no vertices, the rect stays at those starting values.
                    rect.yMin = rect.xMin = float.MaxValue;
                    rect.yMax = rect.xMax = float.MinValue;
                    for (int i = 0; i < vh.currentVertCount; i++)
                    {
                        vh.PopulateUIVertex(ref vertex, i);
                        if (vertex.position.x < rect.xMin) rect.xMin = vertex.position.x;
                        if (vertex.position.y < rect.yMin) rect.yMin = vertex.position.y;
                        if (vertex.position.x > rect.xMax) rect.xMax = vertex.position.x;
                        if (vertex.position.y > rect.yMax) rect.yMax = vertex.position.y;
                    }
                    break;

                default:
                    rect = graphic.rectTransform.rect;
                    break;
            }

            // Apply aspect ratio if aspectRatio > 0.
            if (0 < aspectRatio)
            {
                // For example, a 100 by 200 rect with ratio 1 becomes 200 by 200, and a 300 by 100
                // rect with ratio 2 becomes 300 by 150.
                if (rect.width < rect.height)
                    rect.width = rect.height * aspectRatio;
                else
                    rect.height = rect.width / aspectRatio;
            }

            return rect;
        }
    }
}
