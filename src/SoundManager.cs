/*
 * Plays the sound effects named in SoundClip. Each clip is loaded from Resources/Sound once and
 * played through one AudioSource on the manager's object. SavePlayState is 0 for sound on and 1
 * for off; it is kept in PlayerPrefs, so it holds after a restart, and no effect plays while off.
 */
using System.Collections.Generic;
using UnityEngine;

/// 音效管理
public class SoundManager : BaseManage<SoundManager>
{
    /// <summary> 音效播放器 </summary>
    AudioSource audioSource;
    /// <summary> 已加载的音效 </summary>
    Dictionary<int, AudioClip> clipDic;

    /// <summary>
    /// 声音状态 {0: 开, 1: 关}
    /// </summary>
    public int SavePlayState
    {
        get
        {
            return PlayerPrefs.GetInt("SavePlayState");
        }
        set
        {
            PlayerPrefs.SetInt("SavePlayState", value);
        }
    }

    public void playEffectById(int id)
    {
        if (SavePlayState == 1)
        {
            return;
        }
        if (clipDic == null)
        {
            clipDic = new Dictionary<int, AudioClip>();
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        if (!clipDic.ContainsKey(id))
        {
            // 1001 loads "Sound/Button".
            clipDic.Add(id, Resources.Load<AudioClip>(string.Format("Sound/{0}", (SoundClip)id)));
        }
        audioSource.clip = clipDic[id];
        audioSource.Play();
    }
}
