/*
 * MonoBehaviour base holding a serialized array of Transforms for subclasses to share.
 */
using UnityEngine;

public class MultiSceneUtil : MonoBehaviour
{
    public Transform[] arrTransform;
}
