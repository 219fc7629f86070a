/*
 * Extension methods that sort a UIListGrid.Pivot into horizontal and vertical bands, each by
 * comparing it against three named pivots, so callers can write pivot.IsLeft() instead of
 * repeating the comparisons.
 */
using UnityEngine;

#pragma warning disable 414
#pragma warning disable 0162

/**
 * Extension methods for convenient access to UIListGrid pivots
 */
public static class UIListUtils
{
    public static bool IsLeft(this UIListGrid.Pivot pivot)
    {
        return pivot == UIListGrid.Pivot.Left || pivot == UIListGrid.Pivot.TopLeft || pivot == UIListGrid.Pivot.BottomLeft;
    }

    public static bool IsRight(this UIListGrid.Pivot pivot)
    {
        return pivot == UIListGrid.Pivot.Right || pivot == UIListGrid.Pivot.TopRight || pivot == UIListGrid.Pivot.BottomRight;
    }

    public static bool IsCenterX(this UIListGrid.Pivot pivot)
    {
        // Horizontal centre covers Center, Top and Bottom, so Top gives true here and also from
        // IsTop.
        return pivot == UIListGrid.Pivot.Center || pivot == UIListGrid.Pivot.Top || pivot == UIListGrid.Pivot.Bottom;
    }
    public static bool IsTop(this UIListGrid.Pivot pivot)
    {
        return pivot == UIListGrid.Pivot.Top || pivot == UIListGrid.Pivot.TopLeft || pivot == UIListGrid.Pivot.TopRight;
    }

    public static bool IsBottom(this UIListGrid.Pivot pivot)
    {
        return pivot == UIListGrid.Pivot.Bottom || pivot == UIListGrid.Pivot.BottomLeft || pivot == UIListGrid.Pivot.BottomRight;
    }

    public static bool IsCenterY(this UIListGrid.Pivot pivot)
    {
        // Vertical centre mirrors IsCenterX: Left and Right count here, so Left answers true to
        // both IsLeft and IsCenterY.
        return pivot == UIListGrid.Pivot.Center || pivot == UIListGrid.Pivot.Left || pivot == UIListGrid.Pivot.Right;
    }
}
