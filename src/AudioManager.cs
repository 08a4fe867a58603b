using DarkTonic.MasterAudio;
using UnityEngine;

// Plays MasterAudio sound groups by name for this object.
public class AudioManager : MonoBehaviour
{
    public void PlayAuidoVector3(string name)
    {
        MasterAudio.PlaySound3DAtVector3(name, transform.position);
    }

    public void PlayAuidoTransform(string name)
    {
        MasterAudio.PlaySound3DFollowTransform(name, transform);
    }

    public void StopLoopSound(string name)
    {
        MasterAudio.StopSoundGroupOfTransform(transform, name);
    }

    public void StopSounds()
    {
        MasterAudio.StopAllSoundsOfTransform(transform);
    }
}
