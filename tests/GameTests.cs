/*
 * Each test calls Play, which starts the game with a seed and a PlayerPrefs folder, feeds it a
 * script of commands and returns the screens it printed. The helpers then read those screens:
 * Vector and Face pull out the head or camera position and the face number, Way gives the head's
 * direction between two screens, and Distance compares camera positions. The tests read screen 0
 * as the one shown before any command and screen i as the one after the i-th command.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Each test runs the start (example/) as its user does: a process of its own, commands on standard
// input, the screens it prints read back, and an empty config folder for PlayerPrefs unless shared.
public class GameTests
{
    // With seed 52937 the first food lies at (-3, 10, 0) on the start row and the next at (1, 10, 0):
    // after this the head is at (2, 10, 0) with score 2 and tail 4.
    const string EatTwice = "click playClassic; wait 0.72";
    // Up, left and down, one cell each: back into its own tail.
    const string Loop = "key UpArrow; wait 0.05; key LeftArrow; wait 0.05; key DownArrow; wait 0.1";
    // From the start row, turn up at x = 0 into the obstacle at (0, 10, 5).
    const string ToObstacle = "wait 0.56; key UpArrow; wait 1";

    /// <summary>
    /// All commands are written at once and the input is then closed, so the game runs them in
    /// order until its input ends. The output is cut at every "---" line and empty pieces are
    /// dropped, so "click playClassic; wait 0.5" yields three screens.
    /// </summary>
    static string[] Play(string commands, int seed = 1, string config = null)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        start.ArgumentList.Add(seed.ToString());
        // A fresh folder per call keeps high scores and the last sign-in apart between tests.
        // Passing the same folder carries them into the next run, as the high-score, sign-in and
        // table tests do.
        start.Environment["XDG_CONFIG_HOME"] = config ?? Config();
        using var game = Process.Start(start);
        // Commands are split only at "; " with a space, one per line, and a trailing newline ends
        // the last command.
        game.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output.Split("---\n", StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Each call creates a new, uniquely named temporary folder, and nothing here deletes it.
    /// </summary>
    static string Config() => Directory.CreateTempSubdirectory().FullName;

    static float[] Vector(string screen, string item)
    {
        // Only the first "item: (x, y, z)" on the screen is read. If there is none, the groups are
        // empty and float.Parse throws.
        var m = Regex.Match(screen, item + @": \((\S+), (\S+), (\S+)\)");
        return Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    static int Face(string screen) => int.Parse(Regex.Match(screen, @"face (\d)").Groups[1].Value);

    // The way the head went from one screen to the next, one cell a step.
    static (int, int, int) Way(string from, string to)
    {
        // The difference is taken per axis as to minus from and reduced to its sign, so the
        // distance is dropped. A head going from (-7, 10, 0) to (-1, 10, 0) gives (1, 0, 0).
        var d = Vector(to, "head").Zip(Vector(from, "head"), (a, b) => Math.Sign(a - b)).ToArray();
        return (d[0], d[1], d[2]);
    }

    /// <summary>
    /// With params, the second point can be written inline, as in Distance(v, 0, 30, -26).
    /// </summary>
    static float Distance(float[] a, params float[] b) => MathF.Sqrt(a.Zip(b, (p, q) => (p - q) * (p - q)).Sum());

    [Fact]
    public void StartShowsTheMenuSignedOutWithMusic()
    {
        var menu = Play("")[0];
        Assert.Contains("panels: mainMenu adsMenu\n", menu);
        Assert.Contains("loginName: NOT SIGNED IN", menu);
        Assert.Contains("signInText: SIGN IN", menu);
        Assert.Contains("music: playing", menu);
    }

    [Fact]
    public void ClassicStartsOnTheTopFaceAndMovesByItself()
    {
        // From x = -7 to x = -1 in half a second means six cells without any key pressed.
        var s = Play("click playClassic; wait 0.5");
        Assert.Contains("panels: gameUI\n", s[1]);
        Assert.Contains("head: (-7, 10, 0) face 1 tail 2", s[1]);
        Assert.Contains("head: (-1, 10, 0) face 1 tail 2", s[2]);
    }

    [Fact]
    public void ArrowsAndWasdSteerAndTheSnakeGoesOnOverAnEdge()
    {
        // On the top face, the down arrow moves the head toward -z and D toward +x. After S and
        // 1.2 seconds it has crossed onto face 2 and is heading down -y.
        var s = Play("click playClassic; key DownArrow; wait 0.3; key D; wait 0.3; key S; wait 1.2; wait 0.2");
        Assert.Equal((0, 0, -1), Way(s[2], s[3]));
        Assert.Equal((1, 0, 0), Way(s[4], s[5]));
        Assert.Equal(2, Face(s[7]));
        Assert.Equal((0, -1, 0), Way(s[7], s[8]));
    }

    [Fact]
    public void EatingScoresGrowsTheTailAndBringsNewFood()
    {
        // Four cells from -7 reach the first food at -3. The single "food:" match shows the eaten
        // food was removed rather than left beside the new one.
        var s = Play("click playClassic; wait 0.4", 52937);
        Assert.Contains("food: (-3, 10, 0)", s[1]);
        Assert.Contains("ScoreText: 1\n", s[2]);
        Assert.Contains("GUI: Score: 1\n", s[2]);
        Assert.Contains("tail 3\n", s[2]);
        Assert.Single(Regex.Matches(s[2], "food: "));
        Assert.Contains("food: (1, 10, 0)\n", s[2]);
        // Food the head passes just after eating, before it may eat again, stays to be eaten later.
        Assert.Contains("food: (-1, 10, 0)", Play("click playClassic; wait 1", 23842)[^1]);
        // Crashing just after eating: the next game still eats.
        Assert.Contains("ScoreText: 1\n", Play("click playClassic; " + ToObstacle + "; key Space; wait 0.8", 645020)[^1]);
    }

    [Fact]
    public void RunningIntoTheTailOrTheObstacleEndsTheGameWithASound()
    {
        // Screen 8 ends the loop into the tail, and screen 9 follows the Space that restarts. The
        // crash sounds list keeps growing across games in one run, so the last screen names both
        // crashes.
        var s = Play(EatTwice + "; " + Loop + "; key Space; " + ToObstacle, 52937);
        var tail = s[8];
        Assert.Contains("GAME OVER", tail);
        Assert.Contains("crash sounds: snakeHead\n", tail);
        Assert.DoesNotContain("GAME OVER", s[9]);
        Assert.Contains("GAME OVER", s[^1]);
        Assert.Contains("crash sounds: snakeHead obstacle\n", s[^1]);
    }

    [Fact]
    public void GameOverShowsTheScoreAndAHighScoreThatLastsAndSpaceRestarts()
    {
        string config = Config();
        // The last three screens are the game over, the restart after Space and 0.2 seconds of
        // play; in the new game the snake moves toward +x.
        var s = Play(EatTwice + "; " + Loop + "; key Space; wait 0.2", 52937, config);
        Assert.Contains("GameOverText: GAME OVER", s[^3]);
        Assert.Contains("YouScored: YOU SCORED 2", s[^3]);
        Assert.Contains("HighScore: HIGHSCORE 2", s[^3]);
        Assert.DoesNotContain("GAME OVER", s[^1]);
        Assert.Contains("panels: gameUI\n", s[^1]);
        Assert.Equal((1, 0, 0), Way(s[^2], s[^1]));
        // Space held as the snake crashes waits for the game over: the new snake has a new tail.
        Assert.Contains("tail 2\n", Play(EatTwice + "; " + Loop.Replace("wait 0.1", "key Space 12"), 52937)[^1]);

        // This is a new process that shares the folder, so the high score of 2 survives while the
        // new score is 0.
        var next = Play("click playClassic; " + ToObstacle, 1, config)[^1];
        Assert.Contains("YouScored: YOU SCORED 0", next);
        Assert.Contains("HighScore: HIGHSCORE 2", next);
    }

    [Fact]
    public void TimeChallengeCountsDownFrom120AndEndsAtZero()
    {
        // The timer is still shown at 0 without a game over; the game ends only after one more
        // second. In the second run, five seconds spent paused leave the time unchanged.
        var s = Play("click playTimeChallenge; wait 1; wait 118; wait 1");
        Assert.Contains("timeLeft: Time Remaining 120", s[1]);
        Assert.Contains("timeLeft: Time Remaining 118", s[2]);
        Assert.Contains("timeLeft: Time Remaining 0", s[3]);
        Assert.DoesNotContain("GAME OVER", s[3]);
        Assert.Contains("GAME OVER", s[4]);
        Assert.Contains("timeLeft: Time Remaining 118", Play("click playTimeChallenge; wait 1; click pauseGame; wait 5")[^1]);
    }

    [Fact]
    public void PauseResumeReturnToMenuAndQuit()
    {
        // While paused, the head stays still for a full second. Space on the menu starts nothing.
        // quitGame ends the process, so the final click produces no screen, which gives 10
        // screens. Escape ends it the same way, which gives 2.
        var s = Play("click playClassic; click pauseGame; wait 1; click resumeGame; wait 0.2; click returnToMenu; key Space; wait 0.5; click quitGame; click playClassic");
        Assert.Contains("panels: gameUI pauseMenu adsMenu\n", s[2]);
        Assert.Equal(Vector(s[2], "head"), Vector(s[3], "head"));
        Assert.Contains("panels: gameUI\n", s[4]);
        Assert.Equal((1, 0, 0), Way(s[4], s[5]));
        Assert.Contains("panels: mainMenu adsMenu\n", s[6]);
        Assert.DoesNotContain("food:", s[6]);
        Assert.Equal(Vector(s[7], "head"), Vector(s[8], "head"));
        Assert.Equal(10, s.Length);
        Assert.Equal(2, Play("key Escape; click playClassic").Length);
    }

    [Fact]
    public void SmartCamFollowsTheFaceAndTheFreeCameraTurnsWithTheMouse()
    {
        // The smart camera sits above the top face and then before face 2. Switching it off shows
        // the walls and lets the drag move the camera by more than one unit, and C switches it
        // back on.
        var s = Play("click playClassic; wait 1; key DownArrow; wait 2; click camOff; drag 5 0 10; key C");
        Assert.Contains("walls: hidden", s[2]);
        Assert.True(Distance(Vector(s[2], "camera"), 0, 30, -26) < 1);
        Assert.Equal(2, Face(s[4]));
        Assert.True(Distance(Vector(s[4], "camera"), 0, 2, -40) < 1);
        Assert.Contains("smartcam off", s[5]);
        Assert.Contains("walls: shown", s[5]);
        Assert.True(Distance(Vector(s[6], "camera"), Vector(s[5], "camera")) > 1);
        Assert.Contains("smartcam on", s[7]);
        Assert.Contains("walls: hidden", s[7]);
    }

    [Fact]
    public void MTogglesTheMusicAndACrashWhileMutedIsSilent()
    {
        // The three presses of M give paused, playing, paused. A crash while the music is paused
        // plays no crash sound.
        var s = Play("key M; key M; key M; click playClassic; " + ToObstacle);
        Assert.Contains("music: paused", s[1]);
        Assert.Contains("music: playing", s[2]);
        Assert.Contains("music: paused", s[3]);
        Assert.Contains("GAME OVER", s[^1]);
        Assert.Contains("crash sounds: \n", s[^1]);
    }

    [Fact]
    public void SignInLogOutAndSignInAgainAtTheNextStart()
    {
        string config = Config();
        // The name is shown in lower case. The next start signs in again from the saved login.
        // Clicking sign-in while signed in logs out, and after that the third start is signed out.
        var s = Play("click signIn; signin Alice secret", 1, config);
        Assert.Contains("sign-in window: open", s[1]);
        Assert.Contains("loginName: Hi, alice", s[2]);
        Assert.Contains("signInText: LOG OUT", s[2]);
        Assert.Contains("sign-in window: closed", s[2]);

        var next = Play("click signIn", 1, config);
        Assert.Contains("loginName: Hi, alice", next[0]);
        Assert.Contains("loginName: NOT SIGNED IN", next[1]);
        Assert.Contains("loginName: NOT SIGNED IN", Play("", 1, config)[0]);
    }

    [Fact]
    public void GameOverSendsTheScoreToTheModesTable()
    {
        string config = Config();
        Play("click signIn; signin alice secret", 1, config);
        // Each mode reports to its own table: 158874 for classic and 158875 for the time
        // challenge.
        Assert.Contains("table 158874: alice 2", Play(EatTwice + "; " + Loop, 52937, config)[^1]);
        Assert.Contains("table 158875: alice 2", Play("click playTimeChallenge; wait 121", 52937, config)[^1]);
    }

    [Fact]
    public void EachFaceSteersAndHandsTheSnakeOnOverItsEdgeAndNoTurnGoesBack()
    {
        // The key pressed on a face, the seconds until the snake is on the next, that face and its way there.
        var tour = new (string key, string wait, int face, (int, int, int) way)[]
        {
            ("W", "1.2", 4, (0, -1, 0)),
            ("RightArrow", "1", 5, (0, 0, -1)),
            ("S", "1.6", 3, (1, 0, 0)),
            ("UpArrow", "1.5", 2, (0, 1, 0)),
            ("D", "1.7", 6, (0, 0, 1)),
            ("UpArrow", "1.7", 1, (-1, 0, 0)),
        };
        // Each stop takes three commands (key, wait, wait 0.2), so screen 3 + 3i is on the reached
        // face and screen 4 + 3i gives its direction. The final RightArrow would reverse the -x
        // movement, so it is ignored.
        var s = Play("click playClassic; " + string.Join("; ", tour.Select(t => $"key {t.key}; wait {t.wait}; wait 0.2")) + "; key RightArrow; wait 0.2");
        for (int i = 0; i < tour.Length; i++)
        {
            Assert.Equal(tour[i].face, Face(s[3 + 3 * i]));
            Assert.Equal(tour[i].way, Way(s[3 + 3 * i], s[4 + 3 * i]));
        }
        Assert.Equal((-1, 0, 0), Way(s[^2], s[^1]));
    }

    [Fact]
    public void AnEmptyTokenIsRefusedAndMAndCWaitWhileTheWindowIsOpen()
    {
        // With no token, sign-in is refused, the window stays open, and both M and C are ignored.
        var s = Play("click signIn; signin alice; key M; key C");
        Assert.Contains("loginName: NOT SIGNED IN", s[2]);
        Assert.Contains("sign-in window: open", s[2]);
        Assert.Contains("music: playing", s[3]);
        Assert.Contains("smartcam on", s[4]);
    }

    [Fact]
    public void NoScoreIsSentWithNobodySignedInOrAScoreOfZero()
    {
        // The first run has nobody signed in. In the second, the player is signed in but crashes
        // with a score of 0.
        Assert.DoesNotContain("table", Play(EatTwice + "; " + Loop, 52937)[^1]);
        Assert.DoesNotContain("table", Play("click signIn; signin alice secret; click playClassic; " + ToObstacle)[^1]);
    }
}
