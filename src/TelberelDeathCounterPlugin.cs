/*
 * Acts as the plugin entry point: it initializes the counter, applies every Harmony patch in this
 * assembly, and forwards Unity's IMGUI callback to draw the count. On destroy, it removes its
 * patches and clears all stored state.
 */
using BepInEx;
using HarmonyLib;
using UnityEngine;

namespace Telberel
{
    [BepInPlugin("Telberel.DeathCounter", "Telberel Death Counter", "1.0.0")]
    public class TelberelDeathCounterPlugin : BaseUnityPlugin
    {
        private Harmony harmony;

        private void Awake()
        {
            DeathCounterManager.Initialize();

            harmony = new Harmony("Telberel.DeathCounter");
            harmony.PatchAll();

            Debug.Log("[Telberel] Death Counter chargé.");
        }

        private void OnGUI()
        {
            DeathCounterManager.OnGUI();
        }

        private void OnDestroy()
        {
            harmony?.UnpatchSelf();
            DeathCounterManager.Reset();
        }
    }
}
