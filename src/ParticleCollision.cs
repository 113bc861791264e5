/*
 * Hides a target after a set number of particle hits: each OnParticleCollision adds one, and the
 * hit that makes the count equal nMaxCollCount disables this collider, deactivates hideObject and
 * reports success to finishObject.
 */
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    int nCollisionCount;
    public int nMaxCollCount;

    new Rigidbody rigidbody;
    new Collider coll;
    public GameObject hideObject;
    public CommonInteract finishObject;

    void Awake()
    {
        coll = GetComponent<Collider>();
    }

    void OnParticleCollision(GameObject other)
    {
        if (nCollisionCount > nMaxCollCount)
        {
            return;
        }
        nCollisionCount++;

        // With nMaxCollCount 3 the third hit hides, and later hits never hide again.
        if (nCollisionCount == nMaxCollCount)
        {
            HideObject();
        }
    }

    public void HideObject()
    {
        coll.enabled = false;
        Debug.Log("HideObject");
        hideObject.SetActive(false);
        finishObject?.SuccessMission();
    }
}
