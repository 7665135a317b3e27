/*
 * A snake game played on the outer faces of a cube, with a main menu, pause, game-over screen and
 * two modes, one untimed and one with a 120 second countdown. Update runs every frame and does
 * most of the work in a fixed order: it lays out the UI, shows sign-in state, reloads high scores,
 * counts down the timer, starts or restarts a round, handles game over, reads turn input for the
 * current face, and finally switches faces when the head crosses an edge. Movement happens
 * separately in Move, which InvokeRepeating calls every snakeSpeed seconds; that call is cancelled
 * on pause and game over. OnTriggerEnter feeds back into Move through the static ate flag and into
 * Update through gameOver. Several static fields are shared with other classes: SpawnFood,
 * CameraOrbit, SignInWindow and Music.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameJolt.API;
using GameJolt;
using GameJolt.UI;
using GameJolt.UI.Controllers;
using GameJolt.API.Objects;
using System;

/// <summary>
/// OnTriggerEnter fetches an AudioSource with GetComponent to play the game-over sound, so this
/// attribute makes sure one is always attached.
/// </summary>
[RequireComponent(typeof(AudioSource))]

public class Snake : MonoBehaviour {

    public GameObject Floor;

    /// <summary>
    /// The number (1 to 6) of the cube face the head is on. Face 1 is the plane y = 10, 2 is z =
    /// -11, 3 is y = -11, 4 is z = 10, 5 is x = -11 and 6 is x = 10. This value picks which key
    /// mapping Update uses and which edge checks can fire.
    /// </summary>
    public static int currFloor;

    public float currRotation;

    /// <summary>
    /// Lets code outside the keyboard ask for a turn. Update treats 1, 2, 3 and 4 like Up, Left,
    /// Down and Right, and sets it back to 0 once a turn is applied. A request that is blocked
    /// stays pending.
    /// </summary>
    public static int moveDir;

    public GameObject tailPrefab;

    public GameObject tailPrefab2;

    /// <summary>
    /// Set by OnTriggerEnter when food is eaten. The next Move uses it to add a segment instead of
    /// shifting one, and then clears it.
    /// </summary>
    public static bool ate = false;

    public int countTime;

    /// <summary>
    /// Cleared when the head wraps onto a new face and set again one step later. While it is false,
    /// both turn input and further face switches are ignored, so a single edge crossing cannot
    /// chain into more.
    /// </summary>
    public bool canRotate;

    /// <summary>
    /// Cleared for 0.2 s after each food contact and restored by Coll. While it is false, food
    /// gives no score and touching the tail does not end the game.
    /// </summary>
    public bool canCollide;

    /// <summary>
    /// Cleared by each turn and restored by Turn after turnSpeed seconds. This allows at most one
    /// turn per interval.
    /// </summary>
    public bool canTurn;

    public static int playerScore;

    /// <summary>
    /// True on the game-over screen and also in the menu state after returnToMenu. Start sets it to
    /// false, so the first round starts through the gameAwake branch rather than the restart
    /// branch.
    /// </summary>
    public static bool gameOver;

    /// <summary>
    /// Marks that the first round has started. Once it is true, the first-run block in Update never
    /// runs again, and every later start goes through the gameOver branch.
    /// </summary>
    public static bool gameAwake;

    public static bool gameActive;

    /// <summary>
    /// Both high scores are read from PlayerPrefs again every frame. A value saved during game over
    /// therefore appears on the next frame.
    /// </summary>
    public int highScoreClassic;

    public int highScoreTimeChallenge;

    /// <summary>
    /// Seconds between Move calls. InvokeRepeating reads the rate only when it is called, so a
    /// lower value takes effect only on the next resume or restart.
    /// </summary>
    public float snakeSpeed;

    /// <summary>
    /// 0 selects classic and 1 selects time challenge. Only mode 1 runs the countdown and shows the
    /// remaining time.
    /// </summary>
    public static int gameMode;

    /// <summary>
    /// A one-shot start request set by playClassic or playTimeChallenge. The first Move call clears
    /// it, which stops the start blocks in Update from running again.
    /// </summary>
    public bool gameStart;

    public GameObject mainMenu;

    public GameObject gameOverMenu;

    public GameObject gameUI;

    public GameObject pauseMenu;

    public GameObject adsMenu;

    public Image pauseLayer;

    public TextMesh StartText;

    public TextMesh ControlsText;

    public TextMesh ControlsTextSub;

    public TextMesh GameInfoText;

    public TextMesh GameInfoTextSub;

    public Text loginName;

    public Text timeLeft;

    public Text ScoreText;

    public Text Title;

    public Text Copyright;

    public Text Play;

    public Text Instructions;

    public Button AdsOn;

    public Button AdsOff;

    public Button pauseButton;

    public Button signInButton;

    public Text signInText;

    public Text GameOverText;

    public Text YouScored;

    public Text HighScore;

    public Text RestartText;

    public Text selectGameMode;

    public Button classicMode;

    public Button timeMode;

    public GameObject wall1;

    public GameObject wall2;

    public GameObject wall3;

    public GameObject wall4;

    public GameObject wall5;

    public GameObject wall6;

    public float turnSpeed;

    /// <summary>
    /// Body segments ordered from the head outward: index 0 is next to the head and the last entry
    /// is the tip.
    /// </summary>
    private List<Transform> tail = new List<Transform>();

    /// <summary>
    /// The world-space step added to the head on each Move. It is always one of the six unit axis
    /// vectors, so positions stay on whole numbers and the exact == checks in Update keep matching.
    /// </summary>
    private Vector3 dir = Vector3.right;

    /// <summary>
    /// Seconds left in time-challenge mode. It is reset to 120 on every start and for every frame
    /// of game over.
    /// </summary>
    public float timeRemaining = 120;

    /// <summary>
    /// Only drives the colours of the AdsOn and AdsOff buttons. camOn and camOff change it together
    /// with CameraOrbit.SmartCam.
    /// </summary>
    public bool adsOn = true;

    /// <summary>
    /// Puts the scene in its menu state: UI hidden, round inactive, head at the origin, face 1, all
    /// gates open. pauseLayer is sized to the current screen so it covers it fully.
    /// </summary>
    void Start () {
        adsOn = true;
        snakeSpeed = 0.08f;
        transform.position = new Vector3(0f, 0f, 0f);
        pauseMenu.SetActive(false);
        gameUI.SetActive(false);
        GameOverText.enabled = false;
        YouScored.enabled = false;
        HighScore.enabled = false;
        RestartText.enabled = false;
        ScoreText.enabled = false;
        gameActive = false;
        gameOver = false;
        canCollide = true;
        currFloor = 1;
        canRotate = true;
        canTurn = true;
        pauseLayer.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// Steps the head one cell along dir and places a tailPrefab2 segment in the cell it left. This
    /// is called before InitialSnake2, so when both have run, this segment ends up second from the
    /// head.
    /// </summary>
    void InitialSnake()
    {
        var prevpos = this.transform.position;
        this.transform.Translate(dir);
        GameObject g = Instantiate(tailPrefab2, prevpos, Quaternion.identity);
        tail.Insert(0, g.transform);
    }

    void RestartGame()
    {

    }

    /// <summary>
    /// Same as InitialSnake but uses tailPrefab. Because it inserts at index 0 after InitialSnake,
    /// its segment is the one directly behind the head.
    /// </summary>
    void InitialSnake2()
    {
        var prevpos = this.transform.position;
        this.transform.Translate(dir);
        GameObject g = Instantiate(tailPrefab, prevpos, Quaternion.identity);
        tail.Insert(0, g.transform);
    }

    /// <summary>
    /// Clearing gameStart here marks the start request as handled, so Update's start branches do
    /// not run again on later frames.
    /// </summary>
    void Move()
    {
        gameStart = false;
        var prevpos = this.transform.position;
        this.transform.Translate(dir);

        // Growing: a new segment fills the vacated cell and every other segment stays where it is,
        // so the body gets one longer.
        if (ate)
        {
            GameObject g = Instantiate(tailPrefab, prevpos, Quaternion.identity);
            tail.Insert(0, g.transform);

            ate = false;
        }
        else if (tail.Count > 0)
        {
            // Without growth, only the tip moves: it jumps to the vacated cell and goes to the
            // front. For example, [A,B,C] with the head leaving p puts C at p and gives [C,A,B].
            // With an empty tail, only the head moves.
            tail.Last().position = prevpos;
            tail.Insert(0, tail.Last());
            tail.RemoveAt(tail.Count - 1);
        }
    }

    /// <summary>
    /// Called through Invoke turnSpeed seconds after each turn to open the turn gate again.
    /// </summary>
    void Turn()
    {
        canTurn = true;
    }

    /// <summary>
    /// True while the main menu is showing. Restart by Space and the game-over texts only apply
    /// when it is false.
    /// </summary>
    public static bool onMenu = true;

    /// <summary>
    /// Asks for a classic round. Update starts it on the next frame, through the first-run block or
    /// the restart block.
    /// </summary>
    public void playClassic()
    {
        gameStart = true;
        gameMode = 0;

    }

    /// <summary>
    /// Asks for a time-challenge round. It is handled the same way as playClassic, but with
    /// gameMode set to 1.
    /// </summary>
    public void playTimeChallenge()
    {
        gameStart = true;
        gameMode = 1;
    }

    void Update () {
        // The UI is positioned in screen pixels and recalculated every frame, so it follows
        // changes in resolution. The term 10/Screen.height adds only a fraction of a pixel, so y
        // is just above 10.
        Copyright.transform.position = new Vector3(Screen.width / 2f, 10f / Screen.height + 10f, 0f);
        AdsOn.transform.position = new Vector3(Screen.width / 2f - 35, Copyright.transform.position.y + 50, 0f);
        AdsOff.transform.position = new Vector3(Screen.width / 2f + 35, Copyright.transform.position.y + 50, 0f);
        // Screen.width - Screen.width + 35 evaluates to 35, so the pause button sits 35 px in from
        // the top-left corner.
        pauseButton.transform.position = new Vector3(Screen.width - Screen.width + 35, Screen.height -35, 0f);
        Title.transform.position = new Vector3(Screen.width / 2f,  Screen.height - 80, 0f);
        Play.transform.position = new Vector3(Screen.width / 2f +140, Title.transform.position.y - 45, 0f);
        Instructions.transform.position = new Vector3(Screen.width / 2f, AdsOn.transform.position.y + 30, 0f);
        Title.transform.position = new Vector3(Screen.width / 2f, Screen.height - 80, 0f);
        ScoreText.transform.position = new Vector3(Screen.width / 2f, Screen.height - 80, 0f);
        GameOverText.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f + 50, 0f);
        RestartText.transform.position = new Vector3(Screen.width / 2f, GameOverText.transform.position.y - 160, 0f);
        YouScored.transform.position = new Vector3(Screen.width / 2f - 120, GameOverText.transform.position.y - 80, 0f);
        HighScore.transform.position = new Vector3(Screen.width / 2f + 100, GameOverText.transform.position.y - 80, 0f);
        loginName.transform.position = new Vector3(Screen.width - 120, Screen.height - 60, 0f);
        signInButton.transform.position = new Vector3(loginName.transform.position.x, loginName.transform.position.y-10, 0f);
        selectGameMode.transform.position = new Vector3(Screen.width / 2f, Instructions.transform.position.y + 90, 0f);
        classicMode.transform.position = new Vector3(Screen.width / 2f - 100, selectGameMode.transform.position.y - 40, 0f);
        timeMode.transform.position = new Vector3(Screen.width / 2f + 100, selectGameMode.transform.position.y - 40, 0f);
        timeLeft.transform.position = new Vector3(Screen.width / 2f, Screen.height / 100f, 0f);

        if (gameMode == 1)
        {
            // The cast drops the fraction, so 37.8 seconds shows as 37.
            timeLeft.text = "Time Remaining\n" + (int)timeRemaining;
        }

        else
        {
            timeLeft.text = " ";
        }

        // When CameraOrbit.SmartCam is set, the six walls are hidden by scaling them to zero.
        // Otherwise each becomes a 19.99 by 19.99 plate, 0.01 thick.
        if(CameraOrbit.SmartCam)
        {
            wall1.transform.localScale = new Vector3(0f, 0f, 0f);
            wall2.transform.localScale = new Vector3(0f, 0f, 0f);
            wall3.transform.localScale = new Vector3(0f, 0f, 0f);
            wall4.transform.localScale = new Vector3(0f, 0f, 0f);
            wall5.transform.localScale = new Vector3(0f, 0f, 0f);
            wall6.transform.localScale = new Vector3(0f, 0f, 0f);
        }

        else
        {
            wall1.transform.localScale = new Vector3(19.99f, 19.99f, 0.01f);
            wall2.transform.localScale = new Vector3(19.99f, 19.99f, 0.01f);
            wall3.transform.localScale = new Vector3(19.99f, 19.99f, 0.01f);
            wall4.transform.localScale = new Vector3(19.99f, 19.99f, 0.01f);
            wall5.transform.localScale = new Vector3(19.99f, 19.99f, 0.01f);
            wall6.transform.localScale = new Vector3(19.99f, 19.99f, 0.01f);
        }

        Color green;
        // These are RGBA hex strings. The last byte, 96 in hex, is the alpha, which makes both
        // colours about 59% opaque.
        ColorUtility.TryParseHtmlString("#1DD32D96", out green);
        Color red;
        ColorUtility.TryParseHtmlString("#F1151596", out red);

        // On the two web-player platforms, the sign-in label is blanked and the button is hidden.
        // Everywhere else, they show the session and switch between LOG OUT and SIGN IN.
        if (Application.platform != RuntimePlatform.OSXWebPlayer && 
            Application.platform != RuntimePlatform.WindowsWebPlayer) {
            if (SignInWindow.signInSession != null)
            {
                loginName.text = "Hi, " + SignInWindow.signInSession;
                signInButton.image.color = red;
                signInText.text = "LOG OUT";
            }
            else
            {
                loginName.text = "NOT SIGNED IN";
                signInButton.image.color = green;
                signInText.text = "SIGN IN";
            }
        }
        else
        {
            loginName.text = " ";
            signInButton.gameObject.SetActive(false);
        }

        if (!adsOn)
        {
            AdsOn.image.color = red;
            AdsOff.image.color = green;
        }

        else
        {
            AdsOn.image.color = green;
            AdsOff.image.color = red;
        }



        // The key is the mode prefix followed by the session. A null session concatenates as
        // nothing, so all players who are not signed in share the bare key. GetInt returns 0 when
        // the key is missing.
        highScoreClassic = PlayerPrefs.GetInt("highscoreClassic" + SignInWindow.signInSession);
        highScoreTimeChallenge = PlayerPrefs.GetInt("highscoreTimeChallenge" + SignInWindow.signInSession);

        if (Input.GetKey("escape"))
            Application.Quit();

        // The countdown stops while the pause menu is open and after game over. It ends the round
        // once the time drops below zero, and the game-over block below then handles it.
        if(gameMode == 1 && !gameOver && !pauseMenu.activeSelf)
        {
            timeRemaining -= Time.deltaTime;
            if (timeRemaining < 0)
            {
                gameOver = true;
            }
        }

        // Starting from the menu after returnToMenu, which left gameOver true: this hides the
        // menus and leaves the menu state. gameStart is still true, so the restart block just
        // below runs on the same frame.
        if (gameOver == true && onMenu == true && gameStart == true)
        {
            pauseMenu.SetActive(false);
            adsMenu.SetActive(false);
            mainMenu.SetActive(false);
            gameUI.SetActive(true);
            onMenu = false;
            timeRemaining = 120;
        }

        if (gameOver == true)
        {
            // A restart needs either Space on the game-over screen (round inactive, not on the
            // menu) or a pending start request from a menu button.
            if((Input.GetKey(KeyCode.Space) && gameActive == false && onMenu == false) || gameStart == true)
            {

                // Undoes the zero scale that game over puts on the head.
                GameObject.Find("snakeHead").transform.localScale = new Vector3(1, 1, 1);
                gameActive = true;
                currFloor = 1;
                // The CancelInvoke in game over also drops any pending Turn or Coll call, which is
                // why both gates are set back to true here.
                canTurn = true;
                playerScore = 0;
                canRotate = true;
                canCollide = true;
                gameOver = false;
                GameOverText.text = string.Empty;
                YouScored.text = string.Empty;
                HighScore.text = string.Empty;
                RestartText.text = string.Empty;
                dir = Vector3.right;
                // Each round starts on face 1 at (-10, 10, 0) heading +x. The two InitialSnake
                // calls then step the head to x = -8 with two segments behind it.
                transform.position = new Vector3(-10f, 10f, 0f);
                timeRemaining = 120;
                InvokeRepeating("Move", 0, snakeSpeed);
                InitialSnake();
                InitialSnake2();


            }
        }

        // Only the very first round starts here, because Start leaves gameOver false and the
        // restart branch cannot fire yet.
        if (gameAwake == false && gameStart == true)
        {
            gameUI.SetActive(true);
            adsMenu.SetActive(false);
            gameActive = true;
            gameAwake = true;
            ScoreText.enabled = true;
            mainMenu.SetActive(false);
            transform.position = new Vector3(-10f, 10f, 0f);
            InvokeRepeating("Move", 0, snakeSpeed);
            onMenu = false;
            InitialSnake();
            InitialSnake2();
        }

        if (gameAwake == true)
        {
            ScoreText.text = playerScore.ToString();
        }

        // This runs on every frame while gameOver is true. A beaten high score is saved once, and
        // after that the reloaded value is no longer lower than the score.
        if(gameOver == true)
        {
            timeRemaining = 120;
            GameObject.Find("snakeHead").transform.localScale = new Vector3(0, 0, 0);
            if (playerScore > highScoreClassic && gameMode == 0)
            {
                PlayerPrefs.SetInt("highscoreClassic" + SignInWindow.signInSession, playerScore);
            }

            if (playerScore > highScoreTimeChallenge && gameMode == 1)
            {
                PlayerPrefs.SetInt("highscoreTimeChallenge" + SignInWindow.signInSession, playerScore);
            }

            // On the menu, the game-over texts are kept hidden even though the game-over logic
            // still runs.
            if (onMenu == false)
            {
                GameOverText.enabled = true;
                YouScored.enabled = true;
                HighScore.enabled = true;
                RestartText.enabled = true;
            }
            else
            {
                GameOverText.enabled = false;
                YouScored.enabled = false;
                HighScore.enabled = false;
                RestartText.enabled = false;
            }
            ScoreText.text = string.Empty;
            GameOverText.text = "GAME OVER";
            YouScored.text = "YOU SCORED\n" + playerScore;


            if(gameMode == 0)
            {
                HighScore.text = "HIGHSCORE\n" + highScoreClassic;
                timeLeft.text = " ";
            }

            else if (gameMode == 1)
            {
                HighScore.text = "HIGHSCORE\n" + highScoreTimeChallenge;
            }
            


            RestartText.text = "PRESS SPACE TO RESTART";
            snakeSpeed = 0.08f;
            gameActive = false;
            canRotate = true;
            // Clear only empties the list. The segment objects are not destroyed here.
            tail.Clear();
            transform.position = new Vector3(-10f, 10f, 0f);          
            // CancelInvoke with no arguments stops every pending call on this behaviour: Move,
            // Turn and Coll.
            CancelInvoke();
        }

        // Each face maps the four keys to its own world axes. A key is ignored if the snake
        // already moves along that axis in either direction, which blocks turning back into the
        // body and repeating the current direction.
        if (gameOver == false && onMenu == false)
        {

            // Face 1: Right is +x, Down is -z, Left is -x and Up is +z.
            if (currFloor == 1 && canRotate == true)
            {

                if (Input.GetKey(KeyCode.RightArrow)
                    || Input.GetKey(KeyCode.D)
                    || moveDir == 4)
                {
                    if (canTurn && dir != -Vector3.right && dir != Vector3.right)
                    {
                        canTurn = false;
                        dir = Vector3.right;
                        Invoke("Turn", turnSpeed);

                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.DownArrow)
                    || Input.GetKey(KeyCode.S)
                    || moveDir == 3)

                {
                    if (canTurn && dir != Vector3.forward && dir != -Vector3.forward)
                    {
                        canTurn = false;
                        dir = -Vector3.forward;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }

                if (Input.GetKey(KeyCode.LeftArrow)
                    || Input.GetKey(KeyCode.A)
                    || moveDir == 2)
                {
                    if (canTurn && dir != Vector3.right && dir != -Vector3.right)
                    {
                        canTurn = false;
                        dir = -Vector3.right;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }


                if (Input.GetKey(KeyCode.UpArrow)
                    || Input.GetKey(KeyCode.W)
                    || moveDir == 1)
                {
                    if (canTurn && dir != -Vector3.forward && dir != Vector3.forward)
                    {
                        canTurn = false;
                        dir = Vector3.forward;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }

            }

            // Face 2: Right is +x and Left is -x. Up and Down move along y.
            if (currFloor == 2 && canRotate == true)
            {
                if (Input.GetKey(KeyCode.RightArrow)
                    || Input.GetKey(KeyCode.D)
                    || moveDir == 4)
                {
                    if (canTurn && dir != -Vector3.right && dir != Vector3.right)
                    {
                        canTurn = false;
                        dir = Vector3.right;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.DownArrow)
                    || Input.GetKey(KeyCode.S)
                    || moveDir == 3)

                {
                    if (canTurn && dir != Vector3.up && dir != -Vector3.up)
                    {
                        canTurn = false;
                        dir = -Vector3.up;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }

                if (Input.GetKey(KeyCode.LeftArrow)
                    || Input.GetKey(KeyCode.A)
                    || moveDir == 2)
                {
                    if (canTurn && dir != Vector3.right && dir != -Vector3.right)
                    {
                        canTurn = false;
                        dir = -Vector3.right;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.UpArrow) 
                    || Input.GetKey(KeyCode.W)
                    || moveDir == 1)
                {
                    if (canTurn && dir != -Vector3.up && dir != Vector3.up)
                    {
                        canTurn = false;
                        dir = Vector3.up;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }





            }



            // Face 3 turns the z mapping around compared with face 1: Down is +z and Up is -z.
            if (currFloor == 3 && canRotate == true)
            {

                if (Input.GetKey(KeyCode.RightArrow)
                    || Input.GetKey(KeyCode.D)
                    || moveDir == 4)
                {
                    if (canTurn && dir != -Vector3.right && dir != Vector3.right)
                    {
                        canTurn = false;
                        dir = Vector3.right;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.DownArrow)
                    || Input.GetKey(KeyCode.S)
                    || moveDir == 3)

                {
                    if (canTurn && dir != -Vector3.forward && dir != Vector3.forward)
                    {
                        canTurn = false;
                        dir = Vector3.forward;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }

                if (Input.GetKey(KeyCode.LeftArrow)
                    || Input.GetKey(KeyCode.A)
                    || moveDir == 2)
                {
                    if (canTurn && dir != Vector3.right && dir != -Vector3.right)
                    {
                        canTurn = false;
                        dir = -Vector3.right;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.UpArrow)
                    || Input.GetKey(KeyCode.W)
                    || moveDir == 1)
                {
                    if (canTurn && dir != Vector3.forward && dir != -Vector3.forward)
                    {
                        canTurn = false;
                        dir = -Vector3.forward;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }
            }


            // Face 4 turns the x mapping around: Right is -x and Left is +x. Up and Down move
            // along y.
            if (currFloor == 4 && canRotate == true)
            {

                if (Input.GetKey(KeyCode.RightArrow)
                    || Input.GetKey(KeyCode.D)
                    || moveDir == 4)
                {
                    if (canTurn && dir != Vector3.right && dir != -Vector3.right)
                    {
                        canTurn = false;
                        dir = -Vector3.right;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.DownArrow)
                    || Input.GetKey(KeyCode.S)
                    || moveDir == 3)

                {
                    if (canTurn && dir != Vector3.up && dir != -Vector3.up)
                    {
                        canTurn = false;
                        dir = -Vector3.up;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }

                if (Input.GetKey(KeyCode.LeftArrow)
                    || Input.GetKey(KeyCode.A)
                    || moveDir == 2)
                {
                    if (canTurn && dir != -Vector3.right && dir != Vector3.right)
                    {
                        canTurn = false;
                        dir = Vector3.right;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.UpArrow)
                    || Input.GetKey(KeyCode.W)
                    || moveDir == 1)
                {
                    if (canTurn && dir != -Vector3.up && dir != Vector3.up)
                    {
                        canTurn = false;
                        dir = Vector3.up;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }
            }

            // Face 5: Right is -z and Left is +z. Up and Down move along y.
            if (currFloor == 5 && canRotate == true)
            {

                if (Input.GetKey(KeyCode.RightArrow)
                    || Input.GetKey(KeyCode.D)
                    || moveDir == 4)
                {
                    if (canTurn && dir != Vector3.forward && dir != -Vector3.forward)
                    {
                        canTurn = false;
                        dir = -Vector3.forward;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.DownArrow)
                    || Input.GetKey(KeyCode.S)
                    || moveDir == 3)

                {
                    if (canTurn && dir != Vector3.up && dir != -Vector3.up)
                    {
                        canTurn = false;
                        dir = -Vector3.up;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }

                if (Input.GetKey(KeyCode.LeftArrow)
                    || Input.GetKey(KeyCode.A)
                    || moveDir == 2)
                {
                    if (canTurn && dir != -Vector3.forward && dir != Vector3.forward)
                    {
                        canTurn = false;
                        dir = Vector3.forward;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.UpArrow)
                    || Input.GetKey(KeyCode.W)
                    || moveDir == 1)
                {
                    if (canTurn && dir != -Vector3.up && dir != Vector3.up)
                    {
                        canTurn = false;
                        dir = Vector3.up;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }
            }

            // Face 6: Right is +z and Left is -z. Up and Down move along y.
            if (currFloor == 6 && canRotate == true)
            {

                if (Input.GetKey(KeyCode.RightArrow)
                    || Input.GetKey(KeyCode.D)
                    || moveDir == 4)
                {
                    if (canTurn && dir != -Vector3.forward && dir != Vector3.forward)
                    {
                        canTurn = false;
                        dir = Vector3.forward;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.DownArrow)
                    || Input.GetKey(KeyCode.S)
                    || moveDir == 3)

                {
                    if (canTurn && dir != Vector3.up && dir != -Vector3.up)
                    {
                        canTurn = false;
                        dir = -Vector3.up;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }

                if (Input.GetKey(KeyCode.LeftArrow)
                    || Input.GetKey(KeyCode.A)
                    || moveDir == 2)
                {
                    if (canTurn && dir != Vector3.forward && dir != -Vector3.forward)
                    {
                        canTurn = false;
                        dir = -Vector3.forward;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }

                }

                if (Input.GetKey(KeyCode.UpArrow)
                    || Input.GetKey(KeyCode.W)
                    || moveDir == 1)
                {
                    if (canTurn && dir != -Vector3.up && dir != Vector3.up)
                    {
                        canTurn = false;
                        dir = Vector3.up;
                        Invoke("Turn", turnSpeed);
                        moveDir = 0;
                    }
                }
            }
        }
        

        // The edge checks: each face's grid spans -10 to 9 on its two axes, so a step to -11 or 10
        // means the head has left the face. The head then switches to the neighbouring face and
        // points into it. Example: on face 1 at (3,10,-10) heading -z, one Move gives z = -11,
        // this check switches to face 2 with dir -y, and the next Move gives y = 9, where the
        // check below opens the gates again.
        if(transform.position.z == -11f && currFloor == 1 && canRotate == true)
        {
            canRotate = false;
            currFloor = 2;
            dir = -Vector3.up;
        }

        // The re-enable checks look for the first cell inside the new face. They are not guarded
        // by canRotate, so they can also fire during normal play, where they have no effect.
        if(transform.position.y == 9 && currFloor == 2)
        {
            canRotate = true;
        }

        if (transform.position.z == 10f && currFloor == 1 && canRotate == true)
        {
            currFloor = 4;
            dir = -Vector3.up;
            canRotate = false;
        }

        if (transform.position.y == 9 && currFloor == 4)
        {
            canRotate = true;
        }

        if(transform.position.x == -11 && currFloor == 1 && canRotate == true)
        {
            currFloor = 5;
            dir = -Vector3.up;
            canRotate = false;
        }

        if (transform.position.y == 9 && currFloor == 5)
        {
            canRotate = true;
        }

        if(transform.position.x == 10 && currFloor == 1 && canRotate == true)
        {
            currFloor = 6;
            dir = -Vector3.up;
            canRotate = false;
        }

        if (transform.position.y == 9 && currFloor == 6)
        {
            canRotate = true;
        }

        if(transform.position.y == 10 && currFloor == 2 && canRotate == true)
        {
            currFloor = 1;
            dir = Vector3.forward;
            canRotate = false;
        }

        if (transform.position.z == -10 && currFloor == 1)
        {
            canRotate = true;
        }

        if(transform.position.x == 10f && currFloor == 2 && canRotate == true)
        {
            currFloor = 6;
            dir = Vector3.forward;
            canRotate = false;
        }

        if (transform.position.z == -10f && currFloor == 6)
        {
            canRotate = true;
        }

        if (transform.position.x == -11f && currFloor == 2 && canRotate == true)
        {
            currFloor = 5;
            dir = Vector3.forward;
            canRotate = false;
        }

        if (transform.position.z == -10f && currFloor == 5)
        {
            canRotate = true;
        }

        if(transform.position.y == -11 && currFloor == 2 && canRotate == true)
        {
            currFloor = 3;
            dir = Vector3.forward;
            canRotate = false;
        }

        if(transform.position.z == -10f && currFloor == 3)
        {
            canRotate = true;
        }

        if(transform.position.z == 10 && currFloor == 3 && canRotate == true)
        {
            currFloor = 4;
            dir = Vector3.up;
            canRotate = false;
        }

        if(transform.position.y == -10f && currFloor == 4)
        {
            canRotate = true;
        }

        if(transform.position.x == -11 && currFloor == 3 && canRotate == true)
        {
            currFloor = 5;
            dir = Vector3.up;
            canRotate = false;
        }

        if (transform.position.y == -10 && currFloor == 5)
        {
            canRotate = true;
        }

        if(transform.position.x == 10f && currFloor == 3 && canRotate == true)
        {
            currFloor = 6;
            dir = Vector3.up;
            canRotate = false;
        }

        if (transform.position.y == -10f && currFloor == 6)
        {
            canRotate = true;
        }

        if (transform.position.z == -11 && currFloor == 3 && canRotate == true)
        {
            currFloor = 2;
            dir = Vector3.up;
            canRotate = false;
        }

        if (transform.position.y == -10f && currFloor == 2)
        {
            canRotate = true;
        }

        if(transform.position.y == 10 && currFloor == 4 && canRotate == true)
        {
            currFloor = 1;
            dir = -Vector3.forward;
            canRotate = false;
        }

        if (transform.position.z == 9 && currFloor == 1)
        {
            canRotate = true;
        }

        if(transform.position.x == -11 && currFloor == 4 && canRotate == true)
        {
            currFloor = 5;
            dir = -Vector3.forward;
            canRotate = false;
        }

        if (transform.position.z == 9 && currFloor == 5)
        {
            canRotate = true;
        }

        if(transform.position.x == 10 && currFloor == 4 && canRotate == true)
        {
            currFloor = 6;
            dir = -Vector3.forward;
            canRotate = false;
        }


        if (transform.position.z == 9 && currFloor == 6)
        {
            canRotate = true;
        }

        if(transform.position.y == -11 && currFloor == 4 && canRotate == true)
        {
            currFloor = 3;
            dir = -Vector3.forward;
            canRotate = false;
        }


        if (transform.position.z == 9 && currFloor == 3)
        {
            canRotate = true;
        }

        if(transform.position.y == 10 && currFloor == 5 && canRotate == true)
        {
            currFloor = 1;
            dir = Vector3.right;
            canRotate = false;
        }

        if (transform.position.x == -10 && currFloor == 1)
        {
            canRotate = true;
        }

        if(transform.position.z == -11 && currFloor == 5 && canRotate == true)
        {
            currFloor = 2;
            dir = Vector3.right;
            canRotate = false;
        }


        if (transform.position.x == -10 && currFloor == 2)
        {
            canRotate = true;
        }

        if(transform.position.z == 10 && currFloor == 5 && canRotate == true)
        {
            currFloor = 4;
            dir = Vector3.right;
            canRotate = false;
        }

        if (transform.position.x == -10 && currFloor == 4)
        {
            canRotate = true;
        }

        if(transform.position.y == -11 && currFloor == 5 && canRotate == true)
        {
            currFloor = 3;
            dir = Vector3.right;
            canRotate = false;
        }

        if (transform.position.x == -10 && currFloor == 3)
        {
            canRotate = true;
        }


        if(transform.position.z == -11 && currFloor == 6 && canRotate == true)
        {
            currFloor = 2;
            dir = -Vector3.right;
            canRotate = false;
        }

        if (transform.position.x == 9 && currFloor == 2)
        {
            canRotate = true;
        }

        if(transform.position.y == 10 && currFloor == 6 && canRotate == true)
        {
            currFloor = 1;
            dir = -Vector3.right;
            canRotate = false;
        }


        if (transform.position.x == 9 && currFloor == 1)
        {
            canRotate = true;
        }

        if(transform.position.z == 10 && currFloor == 6 && canRotate == true)
        {
            currFloor = 4;
            dir = -Vector3.right;
            canRotate = false;
        }

        if (transform.position.x == 9 && currFloor == 4)
        {
            canRotate = true;
        }

        if(transform.position.y == -11 && currFloor == 6 && canRotate == true)
        {
            currFloor = 3;
            dir = -Vector3.right;
            canRotate = false;
        }

        if (transform.position.x == 9 && currFloor == 3)
        {
            canRotate = true;
        }
    }


    /// <summary>
    /// Sets the rotate gate to true again.
    /// </summary>
    void Rot()
    {
        canRotate = true;
    }

    /// <summary>
    /// Invoked 0.2 s after each food contact to end the debounce window.
    /// </summary>
    void Coll()
    {
        canCollide = true;
    }

    /// <summary>
    /// Turns on CameraOrbit.SmartCam, which hides the walls in Update, and marks adsOn so the
    /// buttons change colour.
    /// </summary>
    public void camOn()
    {
        adsOn = true;
        CameraOrbit.SmartCam = true;
    }

    /// <summary>
    /// Turns off CameraOrbit.SmartCam, so the walls are shown again, and clears adsOn.
    /// </summary>
    public void camOff()
    {
        adsOn = false;
        CameraOrbit.SmartCam = false;
    }

    /// <summary>
    /// Stops stepping by cancelling only Move, so a pending Turn or Coll still runs. The open pause
    /// menu also stops the countdown in Update.
    /// </summary>
    public void pauseGame()
    {
        pauseMenu.SetActive(true);
        adsMenu.SetActive(true);
        this.CancelInvoke("Move");
    }

    /// <summary>
    /// Starts stepping again at the current snakeSpeed. This is one of the points where speed
    /// gained from food takes effect.
    /// </summary>
    public void resumeGame()
    {
        pauseMenu.SetActive(false);
        adsMenu.SetActive(false);
        InvokeRepeating("Move", 0, snakeSpeed);
    }

    /// <summary>
    /// Setting gameOver here makes Update run its game-over block, which cancels Move, clears the
    /// tail and hides the head. onMenu keeps the game-over texts hidden. Food count and food
    /// objects are reset so the next round starts with none.
    /// </summary>
    public void returnToMenu()
    {
        onMenu = true;
        pauseMenu.SetActive(false);
        mainMenu.SetActive(true);
        gameUI.SetActive(false);
        adsMenu.SetActive(true);
        transform.position = new Vector3(0f, 0f, 0f);
        gameOver = true;
        gameStart = false;
        SpawnFood.numSpawned = 0;

        GameObject[] foods = GameObject.FindGameObjectsWithTag("foodPrefab");
        foreach(GameObject food in foods)
        {
            Destroy(food);
        }
    }

    public void quitGame()
    {
        Application.Quit();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Food is recognised by the start of its object name, not by its tag.
        if(other.name.StartsWith("foodPrefab"))
        {
            // Only the first contact in each 0.2 s window scores, so several trigger events from
            // one piece of food count once.
            if (canCollide)
            {
                playerScore++;
                ate = true;
                SpawnFood.numSpawned--;
                Destroy(other.gameObject);
            }

            canCollide = false;





            // Every food contact trims 0.001 s off the interval until it is no longer above 0.05.
            // Starting from 0.08, that is about 30 contacts.
            if (snakeSpeed > 0.05f)
            {
                snakeSpeed -= 0.001f;
            }

            Invoke("Coll", 0.2f);
        }

        // The tail can only end the game while canCollide is true, so it is harmless for 0.2 s
        // after eating. The actual game-over handling happens in the next Update.
        if(other.name.StartsWith("tailPrefab") && canCollide)
        {

            AudioSource playerSound = GetComponent<AudioSource>();
            transform.position = new Vector3(0f, 0f, 0f);
            gameOver = true;
            if (!Music.muteAudio)
            {
                playerSound.Play();
            }

        }
    }
}
