using UnityEngine;

/// <summary>
/// The first-level guide window: it shows while the saved level is 0.
/// </summary>
public class GuideUI_QQCMG : MonoBehaviour
{
    static GuideUI_QQCMG instance;

    public static GuideUI_QQCMG Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        gameObject.SetActive(PlayerPrefs.GetInt("LevelQQCMG") == 0);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
