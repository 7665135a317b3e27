using UnityEngine;
using UnityEngine.UI;

public class GUI : MonoBehaviour {

    private Text ScoreText;


	// Use this for initialization
	void Start () {
        ScoreText = this.gameObject.GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
        // Only refreshed while the game is awake, so it freezes otherwise.
        if (Snake.gameAwake == true) {

            ScoreText.text = "Score: " + Snake.playerScore;

        }
    }
}
