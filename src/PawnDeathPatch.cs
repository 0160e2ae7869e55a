/*
 * Runs after the pawn's dead-state change and counts a death only when the local player goes from
 * alive to dead.
 */
using HarmonyLib;
using UnityEngine;
using YAPYAP;

namespace Telberel
{
    [HarmonyPatch(typeof(Pawn), "OnIsDeadChanged")]
    public static class PawnDeathPatch
    {
        [HarmonyPostfix]
        private static void Postfix(Pawn __instance, bool oldValue, bool newValue)
        {
            if (__instance == null) return;
            // Skips repeat notifications while the pawn is already dead, and also skips revivals.
            if (oldValue) return;
            if (!newValue) return;

            Debug.Log($"[Telberel] OnIsDeadChanged détecté pour {__instance.PlayerName} / local={__instance.isLocalPlayer} / server={__instance.isServer}");

            if (!__instance.isLocalPlayer) return;

            DeathCounterManager.RegisterDeath(__instance);
        }
    }
}
