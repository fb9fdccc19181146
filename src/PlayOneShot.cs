/*
 * Plays the AudioSource on its own object and keeps that object across scene loads until playback
 * ends. SoundManager creates the object, sets the clip and calls Play with a channel type.
 * CheckSource then re-reads that channel's mute and volume every frame, so settings changes apply
 * to sounds already playing. When playback stops, the object leaves SoundManager's free-sound list
 * if tagged for it, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TORVATRA.Game.Touken.Common;

public class PlayOneShot : MonoBehaviour {

  private AudioSource source;

  void Awake()
  {
	  GameObject.DontDestroyOnLoad(this);
  }

  public void Play(string type) {

	  StartCoroutine (CheckSource(type));
  }

IEnumerator CheckSource(string type) {

    source = GetComponent<AudioSource>();

    source.Play ();

    // A looping source stays in this loop until something stops it or clears its clip; an unknown
    // type keeps the mute and volume SoundManager set at creation.
    while(source.isPlaying) {

            if (type == "BGM")
            {
                source.mute = SoundManager.Instance.BGMMute;
                source.volume = SoundManager.Instance.BGMVolume;
            }
            else if (type == "SE")
            {
                source.mute = SoundManager.Instance.SEMute;
                source.volume = SoundManager.Instance.SEVolume;
            }
            else if (type == "VOICE")
            {
                source.mute = SoundManager.Instance.VoiceMute;
                source.volume = SoundManager.Instance.VoiceVolume;
            }
            // MuteAll can only force mute on here, never lift a channel mute.
            if (SoundManager.Instance.MuteAll)
            {
                source.mute = SoundManager.Instance.MuteAll;
            }

            if (source.clip == null) {
                source.Stop();
            }
            yield return null;
        }

     source.Stop ();

     if (gameObject.tag == "PlaySound" && SoundManager.Instance.SoundObj.Contains(gameObject)) {

         SoundManager.Instance.SoundObj.Remove(gameObject);
      }

     StartCoroutine(Destroy ());
  }

  public IEnumerator Destroy () {

      // The object may already be destroyed by another path, so this returns instead of destroying
      // it again.
      if (SoundManager.Instance.IsDestroiedObject(gameObject)) {

          yield break;
      }

      Object.Destroy(gameObject);
  }
}
