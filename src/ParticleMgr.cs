/*
 * Keeps one success effect that is moved under a given transform, shown for one second, then
 * hidden and returned to its starting parent. GetInstance finds the scene instance once and caches
 * it in a static field.
 */
using UnityEngine;

public class ParticleMgr : MonoBehaviour
{
	public GameObject success;

	static ParticleMgr _instance;
    Transform oriTrans;
    void Awake()
	{
        oriTrans = success.transform.parent;
    }

	public static ParticleMgr GetInstance()
	{
		if (_instance == null)
		{
			_instance = Object.FindObjectOfType<ParticleMgr>();
		}

		return _instance;
	}

	public void SetParticle(Transform parent)
    {
		// With worldPositionStays false, the effect keeps its local offset, so it appears at the
		// same relative spot on each new parent.
		success.transform.SetParent(parent, false);

		success.SetActive(true);
		Invoke("HideParticle", 1.0f);
	}

    public void HideParticle()
    {
	    success.SetActive(false);
        success.transform.SetParent(oriTrans, false);
    }
}
