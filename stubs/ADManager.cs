// Stand-in for the ad SDK's manager, which is not rebuilt here: it shows no ads, and ShockPhone vibrates the phone.
using UnityEngine;

public class ADManager
{
    public static readonly ADManager Instance = new ADManager();

    public void ShockPhone() => Handheld.Vibrate();
}
