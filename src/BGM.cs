/*
 * Plays or stops this object's AudioSource from a saved "BGM" flag that defaults to on. It keeps a
 * Toggle on the same object in step with that flag when one exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
public class BGM : MonoBehaviour
{
    AudioSource _audioSource;
    Toggle _toggle;
    bool ison;

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _toggle = GetComponent<Toggle>();
    }

    // Start is called before the first frame update
    void Start()
    {
        ison = ES3.Load<bool>("BGM", true);
        if (_toggle)
        {
            _toggle.isOn = ison;
        }
        BGMSET();
    }
    void BGMSET()
    {
        if (ison)
        {
            // The source is enabled before Play so music can start even if the component was
            // turned off.
            _audioSource.enabled = true;
            _audioSource.Play();
        }
        else
        {
            _audioSource.Stop();
        }
    }
    /// <summary>
    /// Meant for the toggle's change callback; unlike Start it expects the Toggle to exist, and it
    /// saves the new state before applying it.
    /// </summary>
    public void OnChange()
    {
        ES3.Save<bool>("BGM", _toggle.isOn);
        ison = _toggle.isOn;
        BGMSET();
    }

}
