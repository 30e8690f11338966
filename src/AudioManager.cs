/*
 * Plays sound effects and background music through a shared effects AudioSource, a looping music
 * AudioSource on a child object, and pooled sources bound to string tags. Initial must run first.
 * It reads the on/off switches and volumes from PlayerPrefs, creates the sources, and loads every
 * clip under Resources/Audios into allAudios, where each name-based play call looks its clip up.
 * Effect calls check soundOn themselves, while music is silenced by muting its source. Each switch
 * or volume change is saved to PlayerPrefs at once, and switch changes are broadcast through
 * UFEventCenter with the new bool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效名称，与音频剪辑同名
/// </summary>
public enum SoundName
{
    AccBelt,
}

/// <summary>
/// Built on UFSingleton, so Instance finds or creates the one AudioManager and keeps it across
/// scene loads.
/// </summary>
public class AudioManager : UFSingleton<AudioManager>
{
    /// <summary>
    /// Lives on the manager's own GameObject; PlayOneShot lets overlapping effects share it, and it
    /// is also the fallback source for tags the pool cannot serve.
    /// </summary>
    private AudioSource audioSource;            //音效播放器
    /// <summary>
    /// Created by Initial on a child object named Music and set to loop, so one music clip plays at
    /// a time and repeats.
    /// </summary>
    private AudioSource musicSource;            //音乐播放器

    /// <summary>
    /// 音效开关
    /// </summary>
    public bool soundOn { get; private set; }
    /// <summary>
    /// 音乐开关
    /// </summary>
    public bool musicOn { get; private set; }

    /// <summary>
    /// Initial sets this backing field straight from PlayerPrefs, bypassing the setter, so loading
    /// the settings does not save them again.
    /// </summary>
    private float _musicVolume;
    /// <summary>
    /// 音乐音量
    /// </summary>
    public float musicVolume
    {
        set
        {
            _musicVolume = value;
            if (musicSource != null)
            {
                musicSource.volume = _musicVolume;
            }
            // Every assignment saves all four settings and calls PlayerPrefs.Save, so a slider
            // that sets this on each frame also writes on each frame.
            SaveSettingToLocal();
        }
        get
        {
            return _musicVolume;
        }
    }

    private float _soundVolume;
    /// <summary>
    /// 音效音量
    /// </summary>
    public float soundVolume
    {
        set
        {
            _soundVolume = value;
            // Before Initial the source is null; the value is still kept and saved.
            if (audioSource != null)
            {
                audioSource.volume = _soundVolume;
            }
            SaveSettingToLocal();
        }
        get
        {
            return _soundVolume;
        }
    }

    /// <summary>
    /// 缓存的音频剪辑
    /// </summary>
    public Dictionary<string, AudioClip> allAudios = new Dictionary<string, AudioClip>();

    /// <summary>
    /// 正在播放的音频
    /// </summary>
    private Dictionary<string, AudioSource> audioSourcesWithTag = new Dictionary<string, AudioSource>();

    static string audioFilePath = string.Empty; //音频路径

    public void Initial()
    {
        // With nothing saved yet, both switches default to on and both volumes to 1.
        soundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;
        musicOn = PlayerPrefs.GetInt("MusicOn", 1) == 1;
        _soundVolume = PlayerPrefs.GetFloat("SoundVolume", 1f);
        _musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);

        // An AudioSource already on this object is reused with its own volume; only a newly added
        // one gets the saved volume here, until soundVolume is next set.
        audioSource = this.GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = this.gameObject.AddComponent<AudioSource>();
            audioSource.volume = _soundVolume;
        }

        // Guarded so a second Initial call does not create another Music child.
        if (musicSource == null)
        {
            GameObject music = new GameObject("Music");
            music.transform.SetParentAndInitial(this.transform);
            musicSource = music.AddComponent<AudioSource>();
            musicSource.maxDistance = 1;
            musicSource.minDistance = 1;
            musicSource.loop = true;
            musicSource.volume = _musicVolume;
            // Music saved as switched off stays muted, as SwitchMusicState and SetMusicState leave it.
            musicSource.mute = !musicOn;
        }
        // Runs on each Initial call; clips already cached are kept, so a repeat call logs a
        // duplicate warning for every clip.
        CacheAudiosFromResources();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="audioName"></param>
    public void PlayAudio(string audioName)
    {
        // An unknown name gives a null clip, which the lookup logs and PlayAudio(AudioClip) then
        // ignores.
        AudioClip audioClip = GetAudioClipByName(audioName);
        PlayAudio(audioClip);
    }

    /// <summary>
    /// 带标志的播放
    /// </summary>
    /// <param name="audioName"></param>
    /// <param name="tag"></param>
    public void PlayAudioWithTag(string audioName, string tag)
    {
        // With effects switched off nothing plays, and no source is bound to the tag yet.
        if (!soundOn)
        {
            return;
        }
        // Each tag gets one source on first use and keeps it, so replaying a tag restarts that
        // source with the new clip, while different tags play over one another.
        if (!audioSourcesWithTag.ContainsKey(tag))
        {
            AudioSource audio = audioSource;
            // RequestObject returns null when no pool entry is registered under "AudioSource"; the
            // tag then falls back to the shared effects source, so stopping that tag stops the
            // shared source.
            GameObject go = UFObjectsPool.Instance.RequestObject("AudioSource");
            if (go != null)
            {
                AudioSource pooledAudio = go.GetComponent<AudioSource>();
                if (pooledAudio != null)
                {
                    audio = pooledAudio;
                }
            }
            audioSourcesWithTag.Add(tag, audio);
        }
        AudioSource taggedSource = audioSourcesWithTag[tag];
        taggedSource.clip = GetAudioClipByName(audioName);
        taggedSource.Play();
        taggedSource.volume = soundVolume;
    }

    /// <summary>
    /// 停止指定音效
    /// 要停止对应的只需调用对应的标志
    /// </summary>
    /// <param name="tag"></param>
    public void StopAudio(string tag)
    {
        // Unknown tags are ignored; after stopping, the source stays bound to its tag for later
        // plays.
        if (!audioSourcesWithTag.ContainsKey(tag))
        {
            return;
        }
        audioSourcesWithTag[tag].Stop();
    }

    /// <summary>
    /// 播放音效---在某个位置上
    /// </summary>
    /// <param name="audioName"></param>
    public void PlayAudioAtPosition(string audioName, Vector3 position)
    {
        if (!soundOn)
        {
            return;
        }
        AudioClip audioClip = GetAudioClipByName(audioName);

        // Z is forced to -100 whatever the input's z; PlayClipAtPoint plays through a temporary
        // source created at that point.
        AudioSource.PlayClipAtPoint(audioClip, new Vector3(position.x, position.y, -100));//在二维场景中，是2d的扇形声音效果
    }

    /// <summary>
    /// 循环播放音效
    /// </summary>
    /// <param name="audioName"></param>
    /// <param name="times"></param>
    public void LoopPlayAudio(string audioName, int times)
    {
        AudioClip audioClip = GetAudioClipByName(audioName);
        // Checked before the coroutine starts because the loop reads audioClip.length.
        if (audioClip == null)
        {
            return;
        }
        StartCoroutine(IEnum_LoopPlayAudio(audioClip, times));
    }

    /// <summary>
    ///  指定音效播放---一次
    /// </summary>
    /// <param name="audioClip"></param>
    public void PlayAudio(AudioClip audioClip)
    {
        //把音效存储在内存中---没必要进行存储
        if (!soundOn)
        {
            return;
        }
        if (audioClip == null)
        {
            return;
        }
        // PlayOneShot does not replace the source's clip, so several effects can overlap on this
        // one source at its current volume.
        audioSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// 指定音乐播放
    /// </summary>
    /// <param name="musicName"></param>
    public void PlayMusic(string musicName)
    {
        AudioClip music = GetAudioClipByName(musicName);
        PlayMusic(music);
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="audioClip"></param>
    public void PlayMusic(AudioClip audioClip)
    {
        if (audioClip == null)
        {
            return;
        }
        // musicSource exists only after Initial. This call is not gated by musicOn: music that is
        // switched off still starts, on the muted source.
        musicSource.Stop();
        musicSource.clip = audioClip;
        musicSource.Play();
    }

    /// <summary>
    /// 关闭音乐
    /// </summary>
    public void StopMusic()
    {
        musicSource.Stop();
    }
    /// <summary>
    /// 指定音效循环播放
    /// </summary>
    /// <param name="audioClip"></param>
    /// <returns></returns>
    IEnumerator IEnum_LoopPlayAudio(AudioClip audioClip, int times)
    {
        // With times 3 the clip plays at 0, at one clip length and at two clip lengths; a times of
        // 0 or less still plays once, because the play comes before the count check.
        while (true)
        {
            // Goes through PlayAudio(AudioClip), so turning sound off mid-loop silences the
            // remaining plays without ending the coroutine.
            PlayAudio(audioClip);
            times--;
            if (times <= 0)
                break;
            yield return new WaitForSeconds(audioClip.length);
        }
    }

    #region sound and music s
    /// <summary>
    /// 切换音效开关
    /// </summary>
    public void SwitchSoundState()
    {
        soundOn = !soundOn;
        // The value is sent as a bool, so listeners must register a UFEventDeliver<bool> for the
        // cast in BroadCast to succeed.
        UFEventCenter.BroadCast(UFGameEvent.ST_OnSoundStateChange, soundOn);
        SaveSettingToLocal();
    }

    /// <summary>
    /// 切换音乐开关
    /// </summary>
    public void SwitchMusicState()
    {
        musicOn = !musicOn;
        if (musicSource != null)
        {
            // Muting rather than stopping keeps the music playing silently, so switching back on
            // makes it audible at its current position.
            musicSource.mute = !musicOn;
        }
        UFEventCenter.BroadCast(UFGameEvent.ST_OnMusicStateChange, musicOn);
        SaveSettingToLocal();
    }

    /// <summary>
    /// 指定值设置的音效开关，(直接用于设置界面调用）
    /// </summary>
    /// <param name="value"></param>
    public void SetSoundState(bool value)
    {
        // Returning on an unchanged value skips the broadcast and the save.
        if (soundOn == value)
            return;
        soundOn = value;
        UFEventCenter.BroadCast(UFGameEvent.ST_OnSoundStateChange, soundOn);
        SaveSettingToLocal();
    }
    /// <summary>
    /// 制定值设置的音乐开关，（直接用于设置界面）
    /// </summary>
    /// <param name="value"></param>
    public void SetMusicState(bool value)
    {
        if (musicOn == value)
            return;
        musicOn = value;
        if (musicSource != null)
        {
            musicSource.mute = !musicOn;
        }
        UFEventCenter.BroadCast(UFGameEvent.ST_OnMusicStateChange, musicOn);
        SaveSettingToLocal();
    }
    #endregion

    /// <summary>
    /// 暂停音效
    /// </summary>
    public void TempStopSound()
    {
        // Only these two sources are disabled; tagged pooled sources and PlayClipAtPoint sounds
        // keep playing.
        musicSource.enabled = false;
        audioSource.enabled = false;
    }
    /// <summary>
    /// 恢复音效
    /// </summary>
    public void RecoverSound()
    {
        musicSource.enabled = true;
        audioSource.enabled = true;
    }
    //================= 把资源存到本地内存  =================================== 
    /// <summary>
    /// 把所有音频加载到内存---优化一下把音频存储到内存中，这么大的内存是不是不太好
    /// </summary>
    void CacheAudiosFromResources()
    {
        audioFilePath = "Audios"; //Resources下的声音所有存储在Auids下
        // LoadAll puts every clip found at this Resources path into memory at once.
        AudioClip[] audioClips = Resources.LoadAll<AudioClip>(audioFilePath);
        for (int i = 0; i < audioClips.Length; i++)
        {
            // When two clips share a name, the first one loaded is kept and the other is only
            // reported.
            if (!allAudios.ContainsKey(audioClips[i].name))
            {
                allAudios.Add(audioClips[i].name, audioClips[i]);
            }
            else
            {
                DebugTools.LogWarning("存在同名音效:" + audioClips[i].name);
            }
        }
        DebugTools.Log("Audio", "缓存完成,数量:" + allAudios.Count);
    }

    /// <summary>
    /// 根据音频的名字获得剪辑
    /// </summary>
    /// <param name="audioName"></param>
    /// <returns></returns>
    private AudioClip GetAudioClipByName(string audioName)
    {
        AudioClip result = null;
        // A null audioName makes TryGetValue throw ArgumentNullException.
        if (!allAudios.TryGetValue(audioName, out result))
        {
            Debug.Log("音频文件不存在:" + audioName);
        }
        return result;
    }

    /// <summary>
    /// 保存本地设置
    /// </summary>
    private void SaveSettingToLocal()
    {
        // All four settings are written and saved together, whichever one changed.
        PlayerPrefs.SetFloat("SoundVolume", _soundVolume);
        PlayerPrefs.SetFloat("MusicVolume", _musicVolume);
        PlayerPrefs.SetInt("SoundOn", soundOn ? 1 : 0);
        PlayerPrefs.SetInt("MusicOn", musicOn ? 1 : 0);
        PlayerPrefs.Save();
    }

}
