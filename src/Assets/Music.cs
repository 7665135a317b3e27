/*
 * Plays the attached audio at Start and handles two keys each frame: m pauses or resumes the music
 * and records that in the static muteAudio, and c flips CameraOrbit.SmartCam.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class Music : MonoBehaviour {

    public bool musicOn = false;
    public static bool muteAudio = false;

    // Use this for initialization
    void Start()
    {
        muteAudio = false;
        AudioSource music = GetComponent<AudioSource>();
        music.Play();
        musicOn = true;
    }


    // Update is called once per frame
    void Update () {

        AudioSource music = GetComponent<AudioSource>();

        // Both keys are ignored while the GameJolt sign-in window flag is set.
        if (GameJolt.UI.Controllers.SignInWindow.signWindow == false) { 

            if (Input.GetKeyDown("m")) {

            // muteAudio follows the play state, and Obstacles reads it to decide whether to play
            // its sound.
            if (music.isPlaying == true) {

                music.Pause();
                muteAudio = true;
            }

            else {
                music.Play();
                muteAudio = false;
            }
        }




        if (Input.GetKeyDown("c")) {

			if (CameraOrbit.SmartCam == true) {
				CameraOrbit.SmartCam = false;
			}
			else {		
				CameraOrbit.SmartCam = true;
			}
			}
		}




    }
}
