// The host's start: registers the scenes (build order Boot, Menu, Gameplay), loads the first one and runs frames.
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public static class Game
{
    internal static Content Content { get; private set; }

    /// <summary>Resets the world and starts the game with its save folder, as a fresh launch would.</summary>
    public static void Start(string savePath, System.Action setup = null, float bootSeconds = 3f)
    {
        Host.Reset();
        Application.persistentDataPath = Path.GetFullPath(savePath);
        LayerMask.SetLayerName(GameplayScene.EnemyLayer, "Enemy");
        setup?.Invoke();
        Content = new Content();
        Host.RegisterScene("Boot", () => BootScene.Build(Content));
        Host.RegisterScene("Menu", () => MenuScene.Build(Content));
        Host.RegisterScene("Gameplay", () => GameplayScene.Build(Content));
        Host.LoadFirstScene();
        Host.Wait(bootSeconds);
    }
}
