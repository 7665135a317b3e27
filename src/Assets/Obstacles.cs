/*
 * Any trigger entry ends the game and plays this object's sound unless m muted the music.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class Obstacles : MonoBehaviour {


    void OnTriggerEnter(Collider col) {
        AudioSource soundeffect = GetComponent<AudioSource>();
        Snake.gameOver = true;
        if (Music.muteAudio == false) {
            soundeffect.Play();
        }
    }
}
