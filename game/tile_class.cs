/*
 * Holds a serializable pair of integer grid coordinates, given through the two-argument
 * constructor and zeroed by reset; either constructor also sets the initialized flag.
 */
using System;
using Boo.Lang.Runtime;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable()]
public class tile_class : System.Object
{
    public int x;

    public int y;

    private bool initialized;

    public tile_class()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;
    }

    public tile_class(int x, int y)
    {
        if (initialized)
        {
        }
        else
        {
            initialized = true;
        }

        // Assigned whatever the initialized check found, so a new tile always starts at the given
        // x and y.
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Only the coordinates return to the origin; initialized keeps its value.
    /// </summary>
    public virtual void reset()
    {
        x = 0;
        y = 0;
    }
}
