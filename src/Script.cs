using UnityEngine;

/// <summary>
/// The paint tile's component, on the root of a tile; its child 0 holds the tile's MeshRenderer.
/// </summary>
public class Script : MonoBehaviour
{
    public bool hited;
    public bool Used;

    void Start()
    {
        // GameManager_QQCMG.Start waits a moment, so every tile has counted itself by then.
        GameManager_QQCMG.Instance.Gobj.Add(this);
    }
}
