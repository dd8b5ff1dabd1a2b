/*
 * Scrolls the main texture offset of the renderer's materials by speedx and speedz units per
 * second.
 */
using UnityEngine;

public class UVAni : MonoBehaviour {
    public float speedx = 2f;
    public float speedz = 2f;
    private float offsetx;
    private float offsetz;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        offsetx += Time.deltaTime * speedx;
        offsetz += Time.deltaTime * speedz;
        Vector2 offset;
        offset.x = offsetx;
        offset.y = offsetz;
        // renderer.materials gives this object its own material instances, so other objects
        // sharing the material do not scroll.
        foreach (Material m in gameObject.renderer.materials)
        {

            m.mainTextureOffset = offset;
        }
	}
}
