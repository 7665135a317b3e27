/*
 * Keeps a Game Jolt session and submits scores. Start reads the saved user name and signs in with
 * the saved name and token; Update submits the score once per game over, passing a different fixed
 * number for each Snake.gameMode; signIn either opens the sign-in window or signs out and clears
 * the saved credentials.
 */
using UnityEngine;
using GameJolt.API;
using GameJolt.API.Objects;

public class GJ : MonoBehaviour {
	/// <summary>
	/// Guards Update so each game over submits at most once.
	/// </summary>
	public bool sentScore;
	public bool loggedIn;
	public string currPlayer;

	// Use this for initialization
	void Start () {

		currPlayer = PlayerPrefs.GetString("lastUser");

		AutoLogin();

		sentScore = false;

		
	}

	public static void AutoLogin(){
		// The user is built before the emptiness check, but it is signed in only when both saved
		// values are non-empty.
		var user = new User(PlayerPrefs.GetString("lastUser").Trim().ToLower(), PlayerPrefs.GetString("lastToken").Trim());
		
		
		if (PlayerPrefs.GetString("lastUser") != string.Empty && PlayerPrefs.GetString("lastToken") != string.Empty)
		{
			user.SignIn((success) => {

				if (success)
				{
					// The trimmed and lowercased values are written back only after a successful
					// sign-in.
					PlayerPrefs.SetString("lastUser", PlayerPrefs.GetString("lastUser").Trim().ToLower());
					PlayerPrefs.SetString("lastToken", PlayerPrefs.GetString("lastToken").Trim());
					GameJolt.UI.Controllers.SignInWindow.signInSession = PlayerPrefs.GetString("lastUser");
				}
			});
		}
	}


	void Update () {


		int playerScore = Snake.playerScore;
		string text = playerScore.ToString() + " Points";
		string extraData = "";

		// Clearing the flag during play lets the next game over submit again.
		if (Snake.gameActive == true)
		sentScore = false;

        if ((Snake.gameOver == true) && (sentScore == false) && (playerScore > 0) && (Snake.gameMode == 0)) {
			sentScore = true;
			// The callback ignores the result and sentScore is already set, so a failed submission
			// is not retried.
			Scores.Add(playerScore, text, 158874, extraData, (bool success) =>  {});
        }
		
        if ((Snake.gameOver == true) && (sentScore == false) && (playerScore > 0) && (Snake.gameMode == 1)) {
			sentScore = true;
			Scores.Add(playerScore, text, 158875, extraData, (bool success) =>  {});
        }
 


	
	}


	public void signIn() {

		// A null session means no one is signed in.
		if (GameJolt.UI.Controllers.SignInWindow.signInSession == null)
		    GameJolt.API.Core.MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn();
		else {
			GameJolt.UI.Controllers.SignInWindow.signInSession = null;
			GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser.SignOut();
			PlayerPrefs.SetString("lastUser", null);
			PlayerPrefs.SetString("lastToken", null);
			

		}
	}
}
