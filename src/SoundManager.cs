using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sound effects from Resources Sound/SE/ and looping music from Sound/BGM/.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager> {

  Dictionary<string, AudioClip> seClips = new Dictionary<string, AudioClip>();
  AudioSource seSource;
  AudioSource bgmSource;

  void Awake() {
    if (this != SoundManager.Instance) {
      Destroy(this);
      return;
    }
    seSource = gameObject.AddComponent<AudioSource>();
    bgmSource = gameObject.AddComponent<AudioSource>();
    bgmSource.loop = true;
  }

  public void LoadSe(string key, string name) {
    seClips[key] = Resources.Load("Sound/SE/" + name) as AudioClip;
  }

  /// <summary>
  /// Plays the effect once; a key that was not loaded is loaded from Sound/SE/key first.
  /// </summary>
  public void PlaySe(string key, int loop = -1) {
    if (!seClips.ContainsKey(key)) {
      LoadSe(key, key);
    }
    if (seClips[key] == null) {
      Debug.LogWarning("SoundManager::PlaySe() no sound " + key);
      return;
    }
    seSource.PlayOneShot(seClips[key]);
  }

  /// <summary>
  /// Loops Sound/BGM/name in place of the music playing.
  /// </summary>
  public void PlayBgm(string name) {
    bgmSource.Stop();
    bgmSource.clip = Resources.Load("Sound/BGM/" + name) as AudioClip;
    bgmSource.Play();
  }
}
