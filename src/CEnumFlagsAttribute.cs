/*
 * Empty PropertyAttribute subclass with no fields; it only marks a serialized field.
 */
using UnityEngine;

public class CEnumFlagsAttribute : PropertyAttribute
{
    public CEnumFlagsAttribute() { }
}
