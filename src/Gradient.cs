/*
 * Colours a UI graphic's mesh with a two-colour gradient across its vertex bounds. ModifyVertices
 * first scans every vertex for the smallest and largest coordinate on the chosen axis. It then
 * sets each vertex colour by interpolating between StartColor and EndColor according to where that
 * vertex lies inside the span. Horizontal runs from StartColor at the left to EndColor at the
 * right; Vertical runs from StartColor at the top to EndColor at the bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Squads/Gradient")]
public class Gradient : BaseVertexEffect
{
    public GradientOrientation Orientation;
    public Color32 StartColor = Color.white;
    public Color32 EndColor = Color.black;
    
    public override void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive())
            return;
        
        if (vertexList.Count == 0)
            return;
        
        switch (Orientation)
        {
            case GradientOrientation.Horizontal:
                // Despite their names, start ends up as the largest x and end as the smallest.
                // Both are seeded from the first vertex, so the scan can begin at index 1.
                var start = vertexList[0].position.x;
                var end = start;
                
                for (var i = 1; i < vertexList.Count; i++)
                {
                    var position = vertexList[i].position.x;
                    if (position > start)
                    {
                        start = position;
                    }
                    else if (position < end)
                    {
                        end = position;
                    }
                }
                
                var horizontalScale = start - end;
                
                for (var i = 0; i < vertexList.Count; i++)
                {
                    var temp = vertexList[i];
                    // The fraction is the distance from the left edge divided by the width. With x
                    // spanning -50 to 50, a vertex at x = 0 gets 50 / 100 = 0.5, halfway between
                    // the two colours.
                    temp.color = Color32.Lerp(StartColor, EndColor, (temp.position.x - end) / horizontalScale);
                    vertexList[i] = temp;
                }
                break;
                
            case GradientOrientation.Vertical:
                var top = vertexList[0].position.y;
                var bottom = top;
                
                for (var i = 1; i < vertexList.Count; i++)
                {
                    var position = vertexList[i].position.y;
                    if (position > top)
                    {
                        top = position;
                    }
                    else if (position < bottom)
                    {
                        bottom = position;
                    }
                }
                
                var verticalScale = top - bottom;
                
                for (var i = 0; i < vertexList.Count; i++)
                {
                    var temp = vertexList[i];
                    temp.color = Color32.Lerp(EndColor, StartColor, (temp.position.y - bottom) / verticalScale);
                    vertexList[i] = temp;
                }
                break;
        }
    }
}
