/*
 * Reorders draw lists so that items marked Transparency.Set move ahead of any run of
 * Transparency.NotPossible items directly before them. It also exports guide lines for a complex
 * text that is present and not hidden.
 */
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
public class ParametrizedGroupDrawGraphObject : GroupDrawGraphObject {
    /// <summary>
    /// The item is removed before it is inserted, so newIndex counts positions in the shortened
    /// list. A move to a lower index, as SortDrawList makes, lands exactly at newIndex.
    /// </summary>
    private void MoveList(System.Collections.Generic.List<DrawObjectInfo> objects, int oldIndex, int newIndex) {
        if (oldIndex == newIndex) {
            return;
        }

        var item = objects[oldIndex];
        objects.RemoveAt(oldIndex);
        objects.Insert(newIndex, item);
    }

    /// <summary>
    /// Walks from the end of the list. For example, [X, A(NotPossible), B(NotPossible), C(Set)]
    /// becomes [X, C, A, B]. Setting i to target makes the loop continue before the moved run.
    /// </summary>
    protected void SortDrawList(System.Collections.Generic.List<DrawObjectInfo> objects) {
        for (var i = objects.Count - 1; i > 0; --i) {
            if (objects[i].Transparent != Transparency.Set) {
                continue;
            }

            var target = i;
            while (target > 0 && objects[target - 1].Transparent == Transparency.NotPossible) {
                --target;
            }

            // Consecutive Set items from i onward move together and keep their order.
            for (var j = i; j < objects.Count && objects[j].Transparent == Transparency.Set; ++j) {
                MoveList(objects, j, target + (j - i));
            }

            i = target;
        }
    }

    private void DoExportGuideLines(ISchPainterContext context, IComplexText text) {
        if (text is not null && !text.GetState_IsHidden()) {
            Export_ToScreen_GuideLines(context, DrawObjectInfo.GetObjectInfo(context, text));
        }
    }
}
}
