/*
 * Root JSON object; ScriptManager plays parents in order, starting at index 1.
 */
using System;
using UnityEngine;


[Serializable]
public class ScriptInfos
{
    public ScriptInfo[] parents;
}
