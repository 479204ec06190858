using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds, loaded from Resources by path: one-shot sound effects (a source per
/// playing effect, so an effect can be stopped by its path), secondary music tracks keyed by path,
/// and one background music source. Made on first use and kept across scene loads. Every source
/// sits on its own child object named after the path it plays.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager s_instance;

    public static AudioManager Instance
    {
        get
        {
            // A destroyed manager compares equal to null, so a new one is made.
            if (s_instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<AudioManager>();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// A sound effect source and the path it was last asked to play.
    /// </summary>
    private class EffectSource
    {
        public AudioSource source;
        public string path;
        // Time at which the (possibly delayed) effect starts.
        public float startTime;
    }

    private readonly List<EffectSource> m_effects = new List<EffectSource>();

    private readonly Dictionary<string, AudioSource> m_music = new Dictionary<string, AudioSource>();

    private AudioSource m_bgSource;

    private string m_bgPath;

    /// <summary>
    /// Plays a one-shot effect after delay seconds.
    /// </summary>
    public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return;
        }
        PlayEffect(clip, path, volume, delay);
    }

    public void PlaySoundEffect(AudioClip clip, float volume)
    {
        if (clip == null)
        {
            return;
        }
        PlayEffect(clip, clip.name, volume, 0f);
    }

    /// <summary>
    /// Stops every playing (or still delayed) effect started with that path.
    /// </summary>
    public void StopSoundEffect(string path)
    {
        foreach (EffectSource effect in m_effects)
        {
            if (effect.source != null && effect.path == path)
            {
                effect.source.Stop();
                effect.path = null;
            }
        }
    }

    /// <summary>
    /// Plays a secondary track (songs, spray, ticking...) next to the background music; playing a
    /// path again restarts it.
    /// </summary>
    public void PlayMusic(string path, float volume = 1f, bool loop = true)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return;
        }
        AudioSource source;
        if (!m_music.TryGetValue(path, out source) || source == null)
        {
            source = CreateSource(path);
            m_music[path] = source;
        }
        source.Stop();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.Play();
    }

    /// <summary>
    /// Stops the track started with that path, and the background music if it plays that path.
    /// </summary>
    public void StopMusicByPath(string path)
    {
        AudioSource source;
        if (m_music.TryGetValue(path, out source) && source != null)
        {
            source.Stop();
        }
        if (m_bgSource != null && m_bgPath == path)
        {
            m_bgSource.Stop();
        }
    }

    /// <summary>
    /// Replaces the background music; the same clip already playing is left playing.
    /// </summary>
    public void PlayBgMusic(AudioClip clip, bool loop = true)
    {
        if (clip == null)
        {
            return;
        }
        SetBgMusic(clip, clip.name, loop);
    }

    public void PlayBgMusic(string path, bool loop = true)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return;
        }
        SetBgMusic(clip, path, loop);
    }

    public void StopBgMusic()
    {
        if (m_bgSource != null)
        {
            m_bgSource.Stop();
        }
    }

    private void SetBgMusic(AudioClip clip, string path, bool loop)
    {
        if (m_bgSource == null)
        {
            m_bgSource = CreateSource("BgMusic");
        }
        m_bgSource.loop = loop;
        if (m_bgSource.clip == clip && m_bgSource.isPlaying)
        {
            return;
        }
        m_bgSource.Stop();
        m_bgSource.clip = clip;
        m_bgPath = path;
        m_bgSource.Play();
    }

    private void PlayEffect(AudioClip clip, string path, float volume, float delay)
    {
        EffectSource effect = GetFreeEffect();
        effect.path = path;
        effect.source.gameObject.name = path;
        effect.source.clip = clip;
        effect.source.volume = volume;
        effect.source.loop = false;
        if (delay > 0f)
        {
            effect.startTime = Time.time + delay;
            effect.source.PlayDelayed(delay);
        }
        else
        {
            effect.startTime = Time.time;
            effect.source.Play();
        }
    }

    /// <summary>
    /// An effect source that is not playing and not waiting for a delayed start, or a new one.
    /// </summary>
    private EffectSource GetFreeEffect()
    {
        m_effects.RemoveAll((e) =>
        {
            return e.source == null;
        });
        foreach (EffectSource effect in m_effects)
        {
            bool waiting = effect.path != null && Time.time < effect.startTime;
            if (!effect.source.isPlaying && !waiting)
            {
                return effect;
            }
        }
        EffectSource created = new EffectSource();
        created.source = CreateSource("SoundEffect");
        m_effects.Add(created);
        return created;
    }

    private AudioSource CreateSource(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform, false);
        return go.AddComponent<AudioSource>();
    }

    private AudioClip LoadClip(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            Debug.Log("AudioManager: no clip at " + path);
        }
        return clip;
    }
}
