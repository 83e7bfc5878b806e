/*
 * Plays the game's sounds. Init builds a list of clip names from AudioName's static string fields,
 * LoadAudioClipsAt loads that list from Resources in batches, and GetClip loads any name not yet
 * cached. One-shot sounds get either a new GameObject at a position or an idle AudioSource on a
 * transform, and all playback goes through PlayOn, which applies the global volume. Three looping
 * sources made in Awake carry the music and two ambient layers, and their last names are kept for
 * resuming. Sources registered as global keep their own base volume, which SetVolume rescales.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 音效管理: 音效表取自 AudioName, 音效从 Resources/Audio 分批加载; 背景音乐 (BGM) 与两层环境音 (BGA, BGA2); 全局音量
/// </summary>
public class MyAudioManager : UnityAllScenesSingleton<MyAudioManager>
{
    public const string AudioPath = "Audio/";

    private List<string> clipNames = new List<string>();
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    private Dictionary<AudioSource, float> globalAudioSources = new Dictionary<AudioSource, float>();

    private AudioSource bgm;
    private AudioSource bga;
    private AudioSource bga2;
    private string lastBGM = string.Empty;
    private string lastBGA = string.Empty;
    private string lastBGA2 = string.Empty;

    private float currVolume = 1f;

    public override void Awake()
    {
        base.Awake();
        bgm = gameObject.AddComponent<AudioSource>();
        bga = gameObject.AddComponent<AudioSource>();
        bga2 = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// 音效表: AudioName 的每个音效名; 有数量 (名字 + "Count" 或 "_Count") 的展开为 名字1..名字N
    /// </summary>
    public void Init()
    {
        // Clearing first lets Init run again without duplicating names.
        clipNames.Clear();
        foreach (FieldInfo field in typeof(AudioName).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            // Skips fields that are not strings, const fields (IsLiteral) and fields whose names
            // start with audioTextPath, so only non-const static strings become names.
            if (field.FieldType != typeof(string) || field.IsLiteral || field.Name.StartsWith("audioTextPath"))
            {
                continue;
            }
            string name = (string)field.GetValue(null);
            // The count is a non-public static int field named after the field plus Count or
            // _Count. A field Gunshot holding "Shot" with GunshotCount = 3 yields Shot1, Shot2 and
            // Shot3, but no plain Shot.
            FieldInfo countField = typeof(AudioName).GetField(field.Name + "Count", BindingFlags.NonPublic | BindingFlags.Static)
                ?? typeof(AudioName).GetField(field.Name + "_Count", BindingFlags.NonPublic | BindingFlags.Static);
            if (countField == null)
            {
                AddClipName(name);
                continue;
            }
            int count = (int)countField.GetValue(null);
            for (int i = 1; i <= count; i++)
            {
                AddClipName(name + i);
            }
        }
    }

    private void AddClipName(string name)
    {
        // A name is kept once, so the total counts distinct names.
        if (!clipNames.Contains(name))
        {
            clipNames.Add(name);
        }
    }

    public int GetTotalAudioClipsCount()
    {
        return clipNames.Count;
    }

    public void LoadAudioClipsAt(int index, int count)
    {
        // Batch index covers names index*count up to (index+1)*count - 1, cut off at the end of
        // the list: with 25 names and count 10, index 2 loads names 20 to 24 and index 3 loads
        // none.
        for (int i = index * count; i < (index + 1) * count && i < clipNames.Count; i++)
        {
            LoadClip(clipNames[i]);
        }
    }

    private AudioClip LoadClip(string name)
    {
        AudioClip clip = Resources.Load(AudioPath + name, typeof(AudioClip)) as AudioClip;
        // The result is cached even when Resources.Load finds nothing, so a missing clip is stored
        // as null and is not looked up again.
        clips[name] = clip;
        return clip;
    }

    public AudioClip GetClip(string name)
    {
        // Null or empty names give no clip, so PlayOn leaves the source silent.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        AudioClip clip;
        if (clips.TryGetValue(name, out clip))
        {
            return clip;
        }
        return LoadClip(name);
    }

    #region 播放
    public AudioSource Play(string name, Vector3 pos, float volume = 1f, float pitch = 1f, bool is2D = false, bool loop = false)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = pos;
        AudioSource source = obj.AddComponent<AudioSource>();
        source.spatialBlend = is2D ? 0f : 1f;
        PlayOn(source, name, volume, pitch, loop);
        if (!loop)
        {
            // The object is destroyed when the clip ends, its length divided by pitch (a 2 s clip
            // at pitch 2 lasts 1 s), or at once when no clip was found; looping sounds are left to
            // the caller.
            Destroy(obj, source.clip == null ? 0 : source.clip.length / pitch);
        }
        return source;
    }

    public AudioSource Play(string name, Vector3 pos, bool is2D, bool loop = false)
    {
        return Play(name, pos, 1f, 1f, is2D, loop);
    }

    /// <summary>
    /// 在 t 上播放: 复用 t 上空闲的 AudioSource
    /// </summary>
    public AudioSource Play(string name, Transform t, float volume = 1f, float pitch = 1f, bool is2D = false, bool loop = false)
    {
        AudioSource source = null;
        foreach (AudioSource s in t.GetComponents<AudioSource>())
        {
            // A source counts as free only when it is not playing and not registered as global, so
            // this method never takes over a global source on the same object.
            if (!s.isPlaying && !globalAudioSources.ContainsKey(s))
            {
                source = s;
                break;
            }
        }
        if (source == null)
        {
            // When every source on t is busy another is added, so overlapping sounds increase the
            // number of sources on t.
            source = t.gameObject.AddComponent<AudioSource>();
        }
        source.spatialBlend = is2D ? 0f : 1f;
        return PlayOn(source, name, volume, pitch, loop);
    }

    public AudioSource Play(string name, Transform t, bool is2D, bool loop = false)
    {
        return Play(name, t, 1f, 1f, is2D, loop);
    }

    public AudioSource Play(string name, Transform t, float volume, bool is2D, bool loop)
    {
        return Play(name, t, volume, 1f, is2D, loop);
    }

    public AudioSource Play(string name, AudioSource source, float volume = 1f)
    {
        return PlayOn(source, name, volume, 1f, false);
    }

    public void PlayStatic(string name, Vector3 pos, bool is2D = false)
    {
        Play(name, pos, is2D, false);
    }

    private AudioSource PlayOn(AudioSource source, string name, float volume, float pitch, bool loop)
    {
        source.clip = GetClip(name);
        // The requested volume is scaled by the global volume: 0.5 at a global 0.8 plays at 0.4.
        source.volume = volume * currVolume;
        source.pitch = pitch;
        source.loop = loop;
        // Without a clip Play is skipped, but the source still takes the new settings and is
        // returned.
        if (source.clip != null)
        {
            source.Play();
        }
        return source;
    }
    #endregion

    #region 背景音乐与环境音 (空名字为停止)
    public void ChangeBGM(string name)
    {
        // The name is remembered only when something starts; an empty name stops the music but
        // keeps the old name for ResumeBGM.
        if (ChangeLoop(bgm, name))
        {
            lastBGM = name;
        }
    }

    public void ChangeBGA(string name)
    {
        if (ChangeLoop(bga, name))
        {
            lastBGA = name;
        }
        else
        {
            // An empty name for the first ambient layer also stops the second, but lastBGA and
            // lastBGA2 are kept, so ResumeBGA starts both again.
            bga2.Stop();
        }
    }

    public void ChangeBGA2(string name)
    {
        if (ChangeLoop(bga2, name))
        {
            lastBGA2 = name;
        }
    }

    public void ResumeBGM()
    {
        ChangeLoop(bgm, lastBGM);
    }

    public void ResumeBGA()
    {
        ChangeLoop(bga, lastBGA);
        ChangeLoop(bga2, lastBGA2);
    }

    public void StopAllBGMBGA()
    {
        // Clearing the names keeps later Resume calls silent until a new name is set.
        lastBGM = string.Empty;
        lastBGA = string.Empty;
        lastBGA2 = string.Empty;
        bgm.Stop();
        bga.Stop();
        bga2.Stop();
    }

    private bool ChangeLoop(AudioSource source, string name)
    {
        // Stopping first means a repeated call with the same name restarts the loop from its
        // beginning.
        source.Stop();
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        // Loops start at base volume 1 times the global volume.
        PlayOn(source, name, 1f, 1f, true);
        return true;
    }
    #endregion

    #region 音量
    public float GetCurrVolume()
    {
        return currVolume;
    }

    public void SetVolume(float volume)
    {
        currVolume = volume;
        // The loop sources take the new volume directly, matching the base 1 used in ChangeLoop;
        // one-shot sources keep the volume they started with.
        bgm.volume = volume;
        bga.volume = volume;
        bga2.volume = volume;
        foreach (KeyValuePair<AudioSource, float> pair in globalAudioSources)
        {
            // Each global source gets its base volume times the new one: base 0.6 at 0.5 gives
            // 0.3.
            pair.Key.volume = pair.Value * volume;
        }
    }

    public void AddGlobalAudioSource(AudioSource source)
    {
        // The base is the source's volume at registration, so registering again after SetVolume
        // records the already scaled value as the base.
        globalAudioSources[source] = source.volume;
    }

    public void RemoveGlobalAudioSource(AudioSource source)
    {
        globalAudioSources.Remove(source);
    }
    #endregion
}
