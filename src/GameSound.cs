/*
 * Plays background music and UI sounds through one persistent instance loaded from a prefab, with
 * both volumes tied to the Music and Sound setting flags, where 0 means on. It can sit under a
 * camera at a set distance, and silencing sound also moves it, together with its AudioListener,
 * far behind its parent.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GameSound : MonoBehaviour
{

    [Range(0, 20)]
    public float distance;

    public AudioSource m_gameBgm;
    public AudioSource m_gameUISound;

    public AudioClip[] groupbgm;
    public AudioClip bossbgm;
    public AudioClip headbgm;

    static GameSound _inst = null;
    private AudioListener m_listener;
    /// <summary>
    /// Instantiates the prefab on first use and keeps it across scene loads with DontDestroyOnLoad.
    /// </summary>
    public static GameSound GetIns()
    {
        if (_inst != null)
        {
            return _inst;
        }
        GameObject gs = Resources.Load("prefeb/config/GameSound") as GameObject;
        _inst = Instantiate(gs).GetComponent<GameSound>();
        DontDestroyOnLoad(_inst.gameObject);
        return _inst;
    }

    private void Awake()
    {
        m_listener = GetComponent<AudioListener>();
        SetMusicState();
        SetSoundState();
    }

    public void StopMusic(float fadetime)
    {
        // Fades out by tweening pitch to 0, then StopMusic() stops playback and sets pitch back to
        // 1.
        m_gameBgm.DOPitch(0, fadetime).OnComplete(StopMusic);
    }

    public void StopMusic()
    {
        m_gameBgm.pitch = 1;
        m_gameBgm.Stop();
    }

    public void PlayMusic(string music)
    {
        AudioClip ac = Resources.Load(music) as AudioClip;
        PlayMusic(ac);
    }

    public void PlayMusic(AudioClip msc)
    {
        // A fade still running is dropped with its stop, and the pitch it lowered is put back.
        m_gameBgm.DOKill();
        m_gameBgm.pitch = 1;
        m_gameBgm.Stop();
        m_gameBgm.clip = msc;
        m_gameBgm.loop = true;
        m_gameBgm.Play();
    }

    public void PlaySound( string sound)
    {
        
        // Stopping first cuts any earlier one-shot on this source, so only the newest UI sound
        // plays.
        m_gameUISound.Stop();
        AudioClip ac = Resources.Load(sound) as AudioClip;
        m_gameUISound.PlayOneShot(ac);
    }

    public void PlaySound(AudioClip sd)
    {
        m_gameUISound.PlayOneShot(sd);
    }
    private Vector3 m_localpos;
    public void SetCamera(Transform camtrans,float des)
    {
        transform.SetParent(camtrans);
        transform.localRotation = new Quaternion();
        // Sits distance units closer to the camera than des along its local z; e.g. des 15 and
        // distance 5 give z 10. The position is kept so that SetSoundState can restore it.
        m_localpos = new Vector3(0, 0, des - distance);
        transform.localPosition = m_localpos;
        SetSoundState();
    }

    public void SetMusicState()
    {
        int musicflag = AlbeVex.GameManager.GetGameManager().GetSettingFlag(AlbeVex.SettingType.Music);
        if (musicflag == 0)
        {
            m_gameBgm.volume = 1;
        }
        else
        {
            m_gameBgm.volume = 0;
        }
    }

    public void SetSoundState()
    {
        int soundflag = AlbeVex.GameManager.GetGameManager().GetSettingFlag(AlbeVex.SettingType.Sound);
        if (soundflag == 0)
        {
            m_gameUISound.volume = 1;
            transform.localPosition = m_localpos;
        }
        else
        {
            m_gameUISound.volume = 0;
            // Muting also moves this object, which holds the AudioListener, 10000 units back, so
            // positional sounds fall far from the listener too.
            transform.localPosition = new Vector3(0, 0, -10000);
        }
    }


}
