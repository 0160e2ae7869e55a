// Stand-in for TextMeshPro: only the members that src/ and the example use.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset
    {
        public Font sourceFontFile;
    }

    public class TMP_Text
    {
        public TMP_FontAsset font;
    }
}
