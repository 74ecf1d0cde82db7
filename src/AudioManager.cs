using UnityEngine;

/// <summary>
/// Plays the background music, an eidolon's music or voice over it, and the sound effects, on the
/// AudioSources of one object kept across scenes. Music and clips load from Resources by path.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private const string MUSIC_PATH = "Audio/music/";
    private const string MAIN_SCENE_MUSIC = "main_scene";
    private const string DEFAULT_CLIP_PATH = "Audio/sound_effect/default_click";

    private static AudioManager instance_;

    public float musicVolumn
    {
        get { return musicVolumn_; }
        set
        {
            musicVolumn_ = value;
            musicSource_.volume = value;
            eidolonSource_.volume = value;
        }
    }

    private float musicVolumn_ = 1f;
    private AudioSource musicSource_;
    private AudioSource eidolonSource_;
    private bool isMusicPause_;
    // Set while an eidolon's music paused the background music; it resumes when that one ends.
    private bool isPausedByEidolon_;
    private SystemDelegate.VoidDelegate eidolonEnd_;

    public static AudioManager GetInstance()
    {
        if (instance_ == null)
        {
            GameObject go = new GameObject("AudioManager");
            Object.DontDestroyOnLoad(go);
            instance_ = go.AddComponent<AudioManager>();
        }
        return instance_;
    }

    private void Awake()
    {
        musicSource_ = gameObject.AddComponent<AudioSource>();
        musicSource_.loop = true;
        eidolonSource_ = gameObject.AddComponent<AudioSource>();
    }

    private void Update()
    {
        if (eidolonEnd_ != null && !eidolonSource_.isPlaying)
        {
            EndEidolonMusic();
        }
    }

    private void OnDestroy()
    {
        if (instance_ == this)
        {
            instance_ = null;
        }
    }

    /// <summary>
    /// Loops the named track of the music folder; the same track already playing is left as it is.
    /// </summary>
    public void ChangeMusic(string musicName)
    {
        AudioClip clip = Resources.Load<AudioClip>(MUSIC_PATH + musicName);
        if (clip == null)
        {
            BJDebug.LogWarning("AudioManager: no music " + musicName);
            return;
        }
        if (musicSource_.clip == clip && musicSource_.isPlaying)
        {
            return;
        }
        musicSource_.clip = clip;
        musicSource_.volume = musicVolumn_;
        musicSource_.Play();
        if (isMusicPause_)
        {
            musicSource_.Pause();
        }
    }

    public void ChangeToMainScenceMusic()
    {
        ChangeMusic(MAIN_SCENE_MUSIC);
    }

    public void SetMusicPause(bool isPause)
    {
        isMusicPause_ = isPause;
        if (isPause)
        {
            musicSource_.Pause();
        }
        else
        {
            musicSource_.UnPause();
        }
    }

    /// <summary>
    /// Plays the eidolon's music or voice at path, pausing the background music while it plays when
    /// isPauseMusic; onEnd is called when it ends or is replaced. An empty path only stops the one
    /// playing.
    /// </summary>
    public void PlayEidolonMusic(string path, bool isPauseMusic, bool isLoop, SystemDelegate.VoidDelegate onEnd = null)
    {
        if (eidolonSource_.isPlaying || eidolonEnd_ != null)
        {
            eidolonSource_.Stop();
            EndEidolonMusic();
        }
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            BJDebug.LogWarning("AudioManager: no clip " + path);
            return;
        }
        eidolonSource_.clip = clip;
        eidolonSource_.loop = isLoop;
        eidolonSource_.volume = musicVolumn_;
        eidolonSource_.Play();
        eidolonEnd_ = onEnd != null ? onEnd : delegate { };
        if (isPauseMusic && !isMusicPause_)
        {
            musicSource_.Pause();
            isPausedByEidolon_ = true;
        }
    }

    private void EndEidolonMusic()
    {
        SystemDelegate.VoidDelegate end = eidolonEnd_;
        eidolonEnd_ = null;
        if (isPausedByEidolon_)
        {
            isPausedByEidolon_ = false;
            if (!isMusicPause_)
            {
                musicSource_.UnPause();
            }
        }
        if (end != null)
        {
            end();
        }
    }

    /// <summary>
    /// Plays the clip once on a source of its own, removed when it ends; null when there is no clip.
    /// </summary>
    public AudioSource PlaySound(AudioClip clip)
    {
        if (clip == null)
        {
            return null;
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
        Destroy(source, clip.length);
        return source;
    }

    public AudioSource PlaySoundEffect(string path)
    {
        return PlaySound(Resources.Load<AudioClip>(path));
    }

    public AudioClip GetDefaultClip()
    {
        return Resources.Load<AudioClip>(DEFAULT_CLIP_PATH);
    }
}
