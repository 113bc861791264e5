/*
 * One JSON script step; ScriptManager casts typ to ScriptType and reads the string fields per
 * type.
 */
using System;
using UnityEngine;

[Serializable]
public class ScriptInfo
{
    public int index;

    public int typ;
    public string narr;
    public string charName;
    public string text;
    public string special1;
    public string special2;
    public string explain;
}
