/*
 * Plays sound effects from Resources/Sound as one-shots, only while UIClass.AudioActive is 1 and a
 * MusicController exists.
 */
using UnityEngine;

/// <summary>
/// 音效
/// </summary>
public static class MusicCtrl
{
    static AudioSource effectSource;

    //音效打开时播放 Resources/Sound 下的音效
    public static void PlayEffect(string name)
    {
        if (UIClass.AudioActive != 1 || MusicController.Instance == null)
        {
            return;
        }
        if (effectSource == null)
        {
            // Added once to MusicController's object and reused for every effect.
            effectSource = MusicController.Instance.gameObject.AddComponent<AudioSource>();
        }
        effectSource.PlayOneShot(Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip);
    }
}
