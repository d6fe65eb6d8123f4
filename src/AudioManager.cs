/*
 * Adds to its own GameObject an audio listener and two audio sources. One loops the background
 * music clip from the moment Init runs, the other plays the click clip on demand, and each can be
 * switched on or off.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] AudioClip m_BGMClip;
    [SerializeField] AudioClip m_clickSoundClip;
    AudioSource m_BGMSource;
    AudioSource m_ClickSource;
    AudioListener m_audioListener;
    bool m_initFlag = false;

    /// <summary>
    /// Reads the source created in Init, so this member and the others need Init to have run first.
    /// </summary>
    public bool BGMActive {
        get { return m_BGMSource.enabled; }
    }

    public bool ClickEffectActive {
        get { return m_ClickSource.enabled; }
    } 

    public void Init()
    {
        if (m_initFlag)
            return;
        m_initFlag = true;
        m_audioListener = gameObject.AddComponent<AudioListener>();

        m_BGMSource = gameObject.AddComponent<AudioSource>();
        m_BGMSource.playOnAwake = true;
        m_BGMSource.loop = true;
        m_BGMSource.clip = m_BGMClip;
        m_BGMSource.Play();

        m_ClickSource = gameObject.AddComponent<AudioSource>();
        m_ClickSource.playOnAwake = false;
        m_ClickSource.loop = false;
        m_ClickSource.clip = m_clickSoundClip;
    }

    public void PlayClickSoundEffect() {
        m_ClickSource.Play();
    }

    public void SetBGMActive(bool open)
    {
        m_BGMSource.enabled = open;
    }
    public void SetClickEffectActive(bool open)
    {
        m_ClickSource.enabled = open;
    }
}
