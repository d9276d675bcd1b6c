/*
 * Scrolls the material's main texture by adding offsetDelta to its offset every frame.
 */
using UnityEngine;

public class Stars_MoveOffset : MonoBehaviour {

    public Vector2 offsetDelta;
    private Material material;
    private Vector2 offset;

    void Start()
    {
        material = GetComponent<MeshRenderer>().material;
    }
    void Update () {
        material.SetTextureOffset("_MainTex", offset);
        offset += offsetDelta;
    }

}
