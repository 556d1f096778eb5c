/*
 * Keeps one instance across scene loads, destroying later copies, and shows the interstitial once,
 * on the first frame it reports loaded.
 */
using UnityEngine;

public class DDOL : MonoBehaviour
{
    public static DDOL Inst;
    bool Once;

    private void Awake()
    {
        DontDestroyOnLoad(this);
        if (Inst == null)
        {
            Inst = this;
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    void Update()
    {
        if (AdmobController.instance.interstitial.IsLoaded() && !Once)
        {
            AdmobController.instance.ShowInterstitial();
            Once = true;
        }
    }
}
