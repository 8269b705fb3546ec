// Stand-in for the native-ad sample script: an ad loads at once and is used up when shown.
using UnityEngine;

public class NativeAdTest : MonoBehaviour
{
    private bool m_Loaded;

    public void LoadAd()
    {
        m_Loaded = true;
    }

    public bool IsLoaded()
    {
        return m_Loaded;
    }

    public void ShowAd(int index)
    {
        m_Loaded = false;
    }
}
