// Stand-in for the GameJolt API for Unity and its service: not the real client, only what the game's
// scripts call. Sign-in and scores are kept in this process in place of GameJolt's server.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameJolt.API.Core
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;
        public static T Instance => instance ? instance : instance = new GameObject(typeof(T).Name).AddComponent<T>();
    }
}

namespace GameJolt.API
{
    public class Manager : Core.MonoSingleton<Manager>
    {
        public Objects.User CurrentUser { get; set; }
    }

    public static class Scores
    {
        // What the service holds: each table's scores, in the order in which they came.
        public static readonly Dictionary<int, List<(string user, int score, string text)>> tables = new Dictionary<int, List<(string, int, string)>>();

        public static void Add(int score, string text, int tableID, string extraData, Action<bool> callback)
        {
            var user = Manager.Instance.CurrentUser;
            if (user != null)
            {
                if (!tables.TryGetValue(tableID, out var table)) tables[tableID] = table = new List<(string, int, string)>();
                table.Add((user.Name, score, text));
            }
            callback(user != null);
        }
    }
}

namespace GameJolt.API.Objects
{
    public class User
    {
        public string Name { get; }
        readonly string token;

        public User(string name, string token)
        {
            Name = name;
            this.token = token;
        }

        // The stand-in service accepts any non-empty name and token.
        public void SignIn(Action<bool> callback)
        {
            bool success = !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(token);
            if (success) Manager.Instance.CurrentUser = this;
            callback(success);
        }

        public void SignOut() => Manager.Instance.CurrentUser = null;
    }
}

namespace GameJolt.UI
{
    public class Manager : API.Core.MonoSingleton<Manager>
    {
        public void ShowSignIn() => Controllers.SignInWindow.signWindow = true;
    }
}

namespace GameJolt.UI.Controllers
{
    public class SignInWindow
    {
        public static string signInSession;
        public static bool signWindow;

        // What the player types into the open window and submits; GJ.AutoLogin signs in with it at the next start.
        public static void Submit(string userName, string token)
        {
            if (!signWindow) return;
            userName = userName.Trim().ToLower();
            token = token.Trim();
            new API.Objects.User(userName, token).SignIn(success =>
            {
                if (!success) return;
                signInSession = userName;
                PlayerPrefs.SetString("lastUser", userName);
                PlayerPrefs.SetString("lastToken", token);
                signWindow = false;
            });
        }
    }
}
