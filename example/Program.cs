// The engine's part of starting the game, and no more: it loads the first scene (the objects the
// scripts find there by name, and LogoScene), runs a few seconds of frames and prints what happened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityFramework.UI;

// Saved data goes to a fresh temp folder, so the example never touches a player's own.
string dataPath = Directory.CreateTempSubdirectory("stickman-example-").FullName;
EngineHost.persistentDataPath = dataPath;
EngineHost.Reset();

// Shows each state the game broadcasts, in the log with everything else.
UFEventCenter.AddListener<GlobalDefine.GameState>(UFGameEvent.OnGameStateChange, state => Debug.Log("[state] " + state));

FirstScene.Load();

EngineHost.Run(4f);

GameController game = UnityEngine.Object.FindObjectOfType<GameController>();
IEnumerable<string> openForms = GameObject.Find("RootCanvas").GetComponentsInChildren<UIFormBase>().Select(form => form.gameObject.name);
Console.WriteLine("state: " + (game == null ? "no GameController" : game.gameState.ToString())
    + "; open forms: " + string.Join(", ", openForms));

Directory.Delete(dataPath, true);
