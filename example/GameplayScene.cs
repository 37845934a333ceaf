// The Gameplay scene as the editor would save it.
using CyneTro;
using UnityEngine;
using static Build;

static class GameplayScene
{
    public static void Build(Content c)
    {
        var canvas = Ui<Canvas>("CanvasHUD");
        Text(canvas.transform, "Title", "Gameplay");
        UiCanvases.BuildHud(canvas.transform, c);
    }
}
