using UnityEngine;

/// <summary>
/// The level's windows are plain GameObjects under this object.
/// </summary>
public class UIManager_QQCMG : MonoBehaviour
{
    public GameObject winUI;

    void Start()
    {
        // The level starts: input counts from now until the win clears it.
        GameManager_QQCMG.isPlaying = true;
    }

    public void disposeAll()
    {
        foreach (Transform window in transform)
        {
            window.gameObject.SetActive(false);
        }
    }

    public void showWinUI(object data)
    {
        winUI.SetActive(true);
    }
}
