/*
 * Registers every pawn with the death counter, both when it starts on the client and when it gains
 * authority. The double call is harmless because RegisterPawn only seeds missing counts.
 */
using HarmonyLib;
using UnityEngine;
using YAPYAP;

namespace Telberel
{
    [HarmonyPatch(typeof(Pawn), "OnStartClient")]
    public static class PawnStartClientPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Pawn __instance)
        {
            if (__instance == null) return;

            DeathCounterManager.RegisterPawn(__instance);
        }
    }

    [HarmonyPatch(typeof(Pawn), "OnStartAuthority")]
    public static class PawnAuthorityPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Pawn __instance)
        {
            if (__instance == null) return;

            DeathCounterManager.RegisterPawn(__instance);
        }
    }
}
