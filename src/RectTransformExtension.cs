/*
 * Extension that turns a RectTransform's world corners into a Rect: corner 0 gives the position,
 * and corner 2 minus corner 0 gives the size; z is dropped.
 */
using UnityEngine;

public static class RectTransformExtension
{
    public static Rect GetWorldRect(this RectTransform rectTransform)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        // Get the bottom left corner.
        Vector3 position = new Vector3(corners[0].x, corners[0].y);

        Vector3 size = new Vector3(corners[2].x - corners[0].x, corners[2].y - corners[0].y);

        return new Rect(position, size);
    }
}
