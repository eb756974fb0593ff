/*
 * Plays audio through AudioSources on one GameObject, created in OnCreate and kept across scene
 * loads. Background music uses a single looping source, so a new clip replaces the playing one.
 * Sound effects share a pool that reuses any source not playing and adds a new source when all are
 * busy. OnCreate must run before any play or stop call, since every other method uses the objects
 * it makes.
 */
using System.Collections.Generic;
using Candy;
using UnityEngine;

/// <summary>
/// 音频管理：在自己的常驻对象上用 AudioSource 播放音效与背景音乐
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    private GameObject _root;
    private AudioSource _backgroundMusic;
    private readonly List<AudioSource> _sounds = new List<AudioSource>();

    private AudioManager()
    { }

    // 创建
    public override void OnCreate()
    {
        base.OnCreate();

        _root = new GameObject("AudioManager");
        GameObject.DontDestroyOnLoad(_root);
        _backgroundMusic = _root.AddComponent<AudioSource>();
        _backgroundMusic.loop = true;
    }

    /// <summary>
    /// 播放音效（可同时播放多个）
    /// </summary>
    public void PlayMultipleSound(AudioClip clip, bool isLoop = false, float volume = 1f)
    {
        // A looping effect keeps its source busy until StopAllMultipleSound or Clear. The pool
        // grows by one each time an effect starts while every source is busy, and nothing here
        // removes sources.
        AudioSource source = _sounds.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = _root.AddComponent<AudioSource>();
            _sounds.Add(source);
        }
        source.clip = clip;
        source.loop = isLoop;
        source.volume = volume;
        source.Play();
    }

    /// <summary>
    /// 播放背景音乐（循环）
    /// </summary>
    public void PlayBackgroundMusic(AudioClip clip)
    {
        _backgroundMusic.clip = clip;
        _backgroundMusic.Play();
    }

    public void StopAllMultipleSound()
    {
        // Stopped sources stay in the pool and are reused by later effects.
        foreach (AudioSource source in _sounds)
        {
            source.Stop();
        }
    }

    // 停止所有声音
    public void Clear()
    {
        StopAllMultipleSound();
        _backgroundMusic.Stop();
    }
}
