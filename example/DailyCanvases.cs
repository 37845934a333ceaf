// Daily logins, streak, reset countdowns, energy and free gem ad: Boot and Menu parts.
using CyneTro;
using UnityEngine;
using static Build;

static class DailyCanvases
{
    public static void BuildBoot(UIManager ui, Content c) { }

    public static void BuildMenu(Transform menu, Content c) { }
}
