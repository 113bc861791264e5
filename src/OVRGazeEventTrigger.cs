/*
 * EventTrigger subclass with no added members; it behaves exactly as EventTrigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OVRGazeEventTrigger : EventTrigger
{
}
