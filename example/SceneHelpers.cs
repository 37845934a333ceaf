// [helpers] scene parts.
using CyneTro;
using UnityEngine;
using static Build;

static class SceneHelpers
{
    /// <summary>Assets, once per game start.</summary>
    public static void AddContent(Content c) { }

    /// <summary>Boot scene parts.</summary>
    public static void BuildBoot(UIManager ui, Content c) { }

    /// <summary>Menu scene parts (inside the main menu canvas).</summary>
    public static void BuildMenu(Transform menu, Content c) { }

    /// <summary>Gameplay scene parts, after everything else is built.</summary>
    public static void Build(Content c) { }
}
