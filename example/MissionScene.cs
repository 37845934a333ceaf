// [missions] scene parts.
using CyneTro;
using UnityEngine;
using static Build;

static class MissionScene
{
    /// <summary>Boot scene parts.</summary>
    public static void BuildBoot(UIManager ui, Content c) { }

    /// <summary>Gameplay scene parts, after everything else is built.</summary>
    public static void Build(Content c) { }
}
