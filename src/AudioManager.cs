/*
 * Keeps one audio manager alive across scene loads with a music source and a sound-effect source.
 * Awake destroys any extra copy, Start makes the survivor persist, and the Play methods load clips
 * from Resources by path.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public AudioSource musicPLayer;
    public AudioSource soundPLayer;

    void Awake()
    {
        //销毁多余的AudioManager
        if(FindObjectsOfType<AudioManager>().Length>1)
        {
            Destroy(gameObject);
        }
    }
    private void Start() 
    {
        DontDestroyOnLoad(gameObject);
    }
    //播放音效
    public void PlaySFX(string code)
    {
        //从Resources中加载AudioClip
        var sound = Resources.Load<AudioClip>(code);
        // Assigning a new clip replaces whatever is on the source, so a new effect cuts off the
        // one still playing.
        soundPLayer.clip = sound;
        soundPLayer.Play();
    }
    public void PlayMusic(string code)
    {
        var music = Resources.Load<AudioClip>(code);
        if(musicPLayer.clip==music)
            //如果正在播放该clip，直接返回
            return;
        musicPLayer.clip = music;
        musicPLayer.Play();
    }
}
