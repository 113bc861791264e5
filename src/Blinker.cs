/*
 * Blink sets the renderer's material to highlightColor, and LateUpdate eases it back toward the
 * color captured in Awake.
 */
using UnityEngine;

public class Blinker : MonoBehaviour {

	public Color highlightColor;
    Renderer rend;
    Color original;
	
	void Awake () {
        rend = GetComponent<Renderer>();
        original = rend.material.color;
	}
	
	public void Blink () {
        rend.material.color = highlightColor;
	}

    void LateUpdate()
    {
        // Each frame closes 5×deltaTime of the remaining gap, which is about 8% per frame at 60
        // fps.
        rend.material.color += (original - rend.material.color) * Time.deltaTime * 5;
    }

}
