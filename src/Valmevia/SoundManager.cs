/*
 * Plays sounds by name. PlayAudio fills a list with one AudioData per name on first use, and
 * Release releases them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valmevia
{
/// <summary>
/// 声音管理
/// </summary>
public class SoundManager : MonoSingleton<SoundManager> {

    private AudioListener audioListener;

    private readonly List<AudioData> audioList=new List<AudioData>(); 

    /// <summary>
    /// Initialization adds an AudioListener to this manager's object.
    /// </summary>
    public override void Initialize()
    {
        //创建监听器
        if(audioListener==null)
        {
            transform.gameObject.AddComponent<AudioListener>();
        }
        base.Initialize();
    }

    public void PlayAudio(string audioName)
    {
        // The lookup is a linear scan by name. A miss creates and stores a new player, so later
        // calls with that name reuse the same AudioData.
        AudioData audioData = GetAudioData(audioName);
        if(audioData==null)
        {
            //创建新的audioData
            audioData = CreateAudioData(audioName);
        }
        audioData.Play();
    }

    /// <summary>
    /// 创建音频播放器
    /// </summary>
    /// <param name="audioName"></param>
    /// <returns></returns>
    private AudioData CreateAudioData(string audioName)
    {
        AudioData audioData = new AudioData(audioName);
        audioList.Add(audioData);
        return audioData;
    }

    /// <summary>
    /// 获取音频播放器
    /// </summary>
    /// <param name="audioName"></param>
    /// <returns></returns>
    public AudioData GetAudioData(string audioName)
    {
        for (int i = 0; i < audioList.Count;i++)
        {
            if(audioList[i].name==audioName)
            {
                return audioList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 清理音频播放器
    /// </summary>
    private void ClearAudioData()
    {
        // Each player is released before the list is cleared, so none stays listed after Release.
        for (int i = 0; i < audioList.Count; i++)
        {
            audioList[i].Release();
        }
        audioList.Clear();
    }

    public override void Release()
    {
        ClearAudioData();
        base.Release();
    }
}
}
