/*
 * When an object tagged Interactable collides with this one, shows the bend object, hides obj_bend
 * and reports situation two as cleared to Interation07_2; every colliding object's name is logged.
 */
using UnityEngine;

public class BendCollider : MonoBehaviour
{
    private float time;
    [SerializeField] GameObject bend;
    [SerializeField] GameObject obj_bend;
    [SerializeField] private Interation07_2 sc_Interation07_2;
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Interactable"))
        {
            Debug.Log("성공");
            bend.SetActive(true);
            obj_bend.SetActive(false);

            sc_Interation07_2.situation02_Clear();
        }
        Debug.Log(collision.gameObject.name);
    }
}
