using System;
using Boo.Lang.Runtime;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Unity serializes public x and y, so renaming them loses saved values.
/// </summary>
[System.Serializable()]
public class tile_class : System.Object
{
    public int x;

    public int y;

    private bool bk;

    public tile_class()
    {
        if (bk)
        {
            return;
        }

        bk = true;
    }

    public tile_class(int x1, int y2)
    {
        if (bk)
        {
        }
        else
        {
            bk = true;
        }

        x = x1;
        y = y2;
    }

    /// <summary>
    /// Only the coordinates return to the origin; bk keeps its value.
    /// </summary>
    public virtual void reset()
    {
        x = 0;
        y = 0;
    }
}
