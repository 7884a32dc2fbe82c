/*
 * Shifts a material's texture offset by device gravity each physics step, in the same way
 * GravityPositionOffset moves a position, on two axes. With UseCustomTexture set, the named
 * texture property is read and written instead of the main texture, and the main offset read in
 * Start is replaced. Each access of material works on this renderer's own instance.
 */
using UnityEngine;

public class GravityUVOffset : MonoBehaviour {

    public Vector2 Offset;
    public Vector3 Rate;
    
    public bool UseCustomTexture = false;
    public string CustomTextureName;

    private Vector2 mOrignalValue;
    private MeshRenderer mRenderer;

    void Start()
    {
        mRenderer = GetComponent<MeshRenderer>();
        mOrignalValue = mRenderer.material.mainTextureOffset;

        if (UseCustomTexture) {
            mOrignalValue = mRenderer.material.GetTextureOffset(CustomTextureName);
        }
    }

    void FixedUpdate()
    {
        Vector2 offsetVect = new Vector2(
            Mathf.Clamp(Offset.x * GravityController.Instance.Value.x * Rate.x, -Offset.x, Offset.x),
            Mathf.Clamp(Offset.y * GravityController.Instance.Value.y * Rate.y, -Offset.y, Offset.y)
        );
        offsetVect = offsetVect + mOrignalValue;
        if (UseCustomTexture) {
            mRenderer.material.SetTextureOffset (CustomTextureName, offsetVect);
        } else {
            mRenderer.material.mainTextureOffset = offsetVect;
        }
    }

}
