using UnityEngine;

public class Gameover : MonoBehaviour {

    // Update is called once per frame
    void Update() {
        if (Snake.gameOver == true)
                 Destroy(gameObject);

    }

    /// <summary>
    /// Any collider entering this trigger ends the game, regardless of tag.
    /// </summary>
    void OnTriggerEnter(Collider other) { Snake.gameOver = true; }

}
