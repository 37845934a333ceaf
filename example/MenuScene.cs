// The Menu scene as the editor would save it: the main menu canvas.
using CyneTro;
using UnityEngine;
using static Build;

static class MenuScene
{
    public static void Build(Content c)
    {
        var canvas = Ui<Canvas>("CanvasMainMenu");
        Text(canvas.transform, "Title", "Main Menu");
    }
}
