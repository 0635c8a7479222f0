/*
 * Data-free PropertyAttribute that tags serialized fields for a custom inspector drawer.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
    public ReadOnlyAttribute()
    { }
}
