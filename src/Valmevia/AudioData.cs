/*
 * Wraps one sound. The constructor creates a GameObject named after the sound under the
 * SoundManager singleton's transform, adds an AudioSource, and loads the clip of the same name
 * from Art/Music/ through ResourcesManager. Play and Stop act on that source. Release drops the
 * clip reference and destroys the GameObject.
 */
using CaltaLia;
using UnityEngine;

namespace Valmevia
{
    public class AudioData
    {
        /// <summary>
        /// 音效名称
        /// </summary>
        public string name;

        /// <summary>
        /// 音频
        /// </summary>
        private AudioSource audioSource;
        
        /// <summary>
        /// 音频 audioClip
        /// </summary>
        private AudioClip audioClip;

        /// <summary>
        /// 音频 Go
        /// </summary>
        private GameObject audioGo;

        public AudioData(string name)
        {
            // Always true in a new instance, since audioGo has no initializer, so the body runs on
            // every construction.
            if (audioGo == null)
            {
                audioGo = new GameObject(name);
            
                //父节点进行转换
                audioGo.transform.SetParent(MonoSingleton<SoundManager>.Instance.transform, false);
                //重置transform
                audioGo.transform.position = Vector3.zero;
                audioSource = audioGo.AddComponent<AudioSource>();

                audioClip = Singleton<ResourcesManager>.Instance.GetResource<AudioClip>(name, "Art/Music/");
                
                audioSource.clip = audioClip;
            }
        }

        /// <summary>
        /// 播放
        /// </summary>
        public void Play()
        {
            if (audioSource != null)
            {
                // Play is skipped while the source is already playing, so repeated calls do not
                // restart the sound from the beginning.
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            if (audioSource != null)
            {
                if (audioSource.isPlaying)
                {
                    audioSource.Stop();
                }
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release()
        {
            audioClip = null;
            if (audioGo != null)
            {
                GameObject.Destroy(audioGo);
            }
        }
    }
}
