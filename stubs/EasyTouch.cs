// Stand-in for EasyTouch's gesture component, which can't be had here. GameManager_QQCMG adds it and calls none of
// its members; SwipeManager reads the swipes.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
}
