// Stand-in for the game's player: the members the plug-in reads and the three methods its patches
// hook. The game's own logic is not rebuilt, so their bodies stay empty.
using System.Runtime.CompilerServices;
using TMPro;

namespace YAPYAP
{
    public class Pawn
    {
        public int PlayerNetId;
        public string PlayerName;
        public bool isLocalPlayer;
        public bool isServer;
        public PawnView View;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnStartClient()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnStartAuthority()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnIsDeadChanged(bool oldValue, bool newValue)
        {
        }
    }

    public class PawnView
    {
        public TMP_Text PlayerNameText;
    }
}
