/*
 * Empty MonoBehaviour base class; IRButton derives from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IFButton : MonoBehaviour
{
    public IFButton()
    {
    }
}
