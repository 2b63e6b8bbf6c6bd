// Stand-in for LeanTween, which can't be had here. The game starts no LeanTween, so there is nothing to cancel.
using UnityEngine;

public static class LeanTween
{
    public static void cancel(GameObject gameObject)
    {
    }
}
