/*
 * A PropertyAttribute that only stores the string passed to its constructor in Varname, for a
 * property drawer to read.
 */
using UnityEngine;

public class ArrayElementTitleAttribute : PropertyAttribute
{
    public string Varname;

    public ArrayElementTitleAttribute(string ElementTitleVar)
    {
        Varname = ElementTitleVar;
    }
}
