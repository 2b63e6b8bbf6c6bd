// Stand-in for FairyGUI, which can't be had here: only GLoader's delegate that is handed a loaded texture.
namespace FairyGUI
{
    public class GLoader
    {
        public delegate void BeginLoad(UnityEngine.Texture2D texture);
    }
}
