// Game sound switch: volume 1 (on) or 0 (off), remembered in PlayerPrefs.
using UnityEngine;

public class SoundManger : BelviNia.TJIOS.MonoSingleton<SoundManger>
{
    public float volume
    {
        get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
    }

    public void openSound()
    {
        PlayerPrefs.SetFloat("SoundVolume", 1f);
    }

    public void closeSound()
    {
        PlayerPrefs.SetFloat("SoundVolume", 0f);
    }
}
