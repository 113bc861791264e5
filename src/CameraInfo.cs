/*
 * Empty subclass of MultiSceneUtil that adds nothing to the inherited transform array.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraInfo : MultiSceneUtil
{
}
