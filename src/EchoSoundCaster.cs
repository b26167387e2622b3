/*
 * Plays this object's AudioSource once, at a volume that falls off with the 2D distance to the
 * object named GameMonitor, then destroys the object after playback ends. For example, a distance
 * of 60 gives 1.25 - 0.5 = 0.75 of itsAudioVolume. Within 30 units the volume is full, and from
 * 150 units on it is silent.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EchoSoundCaster : MonoBehaviour {
    public float itsAudioVolume;

    public virtual IEnumerator Start() {
        AudioSource theAudio = null;
        float theDistance;
        theDistance = default(float);
        theAudio = this.GetComponent<AudioSource>();
        yield return new WaitForSeconds(0.1f);
        theDistance = Vector2.Distance(GameObject.Find("GameMonitor").transform.position, this.transform.position);
        theAudio.volume = itsAudioVolume * Mathf.Clamp01(1.25f - theDistance / 120);
        theAudio.Play();
        yield return new WaitForSeconds(1);

        while (theAudio.isPlaying) {
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(this.gameObject);
    }

    public virtual void Main() {
        return;
    }

}
