/*
 * Keeps a death tally for each player, keyed by network id, and draws the local player's count at
 * the top of the screen. When a pawn is registered, it gets a zero count and its name is cached.
 * If the pawn is the local player, it is also stored, along with the font of its name label. Each
 * death then increments the count for that id, and each IMGUI pass reads only the local pawn's
 * tally. All state is static and lasts until Reset clears it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using YAPYAP;

namespace Telberel
{
    public static class DeathCounterManager
    {
        /// <summary>
        /// A missing key reads as zero deaths, and negative ids are never stored.
        /// </summary>
        private static readonly Dictionary<int, int> DeathCounts = new Dictionary<int, int>();
        private static readonly Dictionary<int, string> RealNames = new Dictionary<int, string>();
        private static Pawn localPawn;
        private static Font gameFont;
        private static bool initialized;

        public static void Initialize()
        {
            if (initialized) return;
            initialized = true;
            Debug.Log("[Telberel] Death Counter initialisé.");
        }

        /// <summary>
        /// Returns -1 for null, so callers can reject bad pawns with a single id &lt; 0 check.
        /// </summary>
        private static int GetId(Pawn pawn)
        {
            if (pawn == null) return -1;
            return pawn.PlayerNetId;
        }

        public static int GetDeathCount(Pawn pawn)
        {
            if (pawn == null) return 0;
            return GetDeathCount(GetId(pawn));
        }

        private static int GetDeathCount(int id)
        {
            if (id < 0) return 0;
            if (DeathCounts.TryGetValue(id, out var count)) return count;
            return 0;
        }

        public static void RegisterDeath(Pawn pawn)
        {
            if (pawn == null) return;

            int id = GetId(pawn);
            if (id < 0) return;

            int count = GetDeathCount(id);
            count++;
            DeathCounts[id] = count;

            string realName = GetRealName(pawn);
            Debug.Log($"[Telberel] {realName} - mort n°{count}");
        }

        /// <summary>
        /// The name is cached once per id. A blank name is stored as "Player", but RegisterPawn
        /// overwrites it later if a real name appears.
        /// </summary>
        private static string GetRealName(Pawn pawn)
        {
            if (pawn == null) return "";

            int id = GetId(pawn);

            if (RealNames.TryGetValue(id, out var cachedName))
                return cachedName;

            string realName = pawn.PlayerName;
            if (string.IsNullOrEmpty(realName)) realName = "Player";

            RealNames[id] = realName;
            return realName;
        }

        public static void RegisterPawn(Pawn pawn)
        {
            if (pawn == null) return;

            int id = GetId(pawn);
            if (id < 0) return;

            string realName = pawn.PlayerName;
            if (!string.IsNullOrEmpty(realName))
                RealNames[id] = realName;

            // This only seeds a missing entry, so registering the same pawn twice (client start,
            // then authority) keeps the deaths already counted.
            if (!DeathCounts.ContainsKey(id))
                DeathCounts[id] = 0;

            if (!pawn.isLocalPlayer) return;

            localPawn = pawn;

            PawnView view = pawn.View;
            if (view != null)
            {
                TMP_Text txt = view.PlayerNameText;
                if (txt != null && txt.font != null)
                {
                    // IMGUI styles need a legacy Font, so the source font behind the TMP asset is
                    // taken instead of the asset itself.
                    gameFont = txt.font.sourceFontFile;
                    if (gameFont != null)
                    {
                        Debug.Log($"[Telberel] Police du jeu récupérée : {gameFont.name}");
                    }
                }
            }

            Debug.Log("[Telberel] Joueur local enregistré pour le Death Counter.");
        }

        public static void OnGUI()
        {
            if (localPawn == null) return;
            if (!localPawn.isLocalPlayer) return;

            int deaths = GetDeathCount(localPawn);

            // The style is rebuilt every call, so settings never carry over between frames.
            GUIStyle style = new GUIStyle(GUI.skin.label);

            if (gameFont != null)
            {
                style.font = gameFont;
            }

            style.alignment = TextAnchor.UpperCenter;
            style.fontSize = 28;
            style.fontStyle = FontStyle.Bold;
            style.normal.textColor = Color.white;
            style.richText = false;

            // Style pour le contour noir (copie du style principal)
            GUIStyle outlineStyle = new GUIStyle(style);
            outlineStyle.normal.textColor = Color.black;

            float centerX = Screen.width * 0.5f;
            // The black copy sits 2 pixels right and 2 pixels lower (y 20 versus 18) and is drawn
            // first, so it reads as a shadow under the white text. On a 1920-wide screen, the
            // 400-wide box spans x 760 to 1160.
            Rect outlineRect = new Rect(centerX - 200f + 2f, 20f, 400f, 50f);  // Décalage pour le contour
            Rect rect = new Rect(centerX - 200f, 18f, 400f, 50f);

            string text = $"Deaths: {deaths}";

            // Dessiner le contour noir d'abord
            GUI.Label(outlineRect, text, outlineStyle);
            // Puis le texte blanc par-dessus
            GUI.Label(rect, text, style);
        }

        /// <summary>
        /// This also drops the local pawn, so nothing is drawn until a pawn registers again.
        /// </summary>
        public static void Reset()
        {
            DeathCounts.Clear();
            RealNames.Clear();
            localPawn = null;
            gameFont = null;
            Debug.Log("[Telberel] Death Counter reset.");
        }
    }
}
