// Stand-in for QuickOutline's Outline: a plain component whose enabled the scripts switch.
using UnityEngine;

public class Outline : MonoBehaviour
{
}
