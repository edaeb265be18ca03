// Replacement for the paint plug-in, which can't be had here: only the member the game calls,
// doing the real pixel copy.
using UnityEngine;

namespace AdvancedMobilePaint
{
    public static class PaintUtils
    {
        // A new texture the size of the sprite's rect, holding that rect's pixels.
        public static Texture2D ConvertSpriteToTexture2D(Sprite sprite)
        {
            Rect rect = sprite.rect;
            Texture2D texture = new Texture2D((int)rect.width, (int)rect.height);
            texture.SetPixels(sprite.texture.GetPixels((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height));
            texture.Apply();
            return texture;
        }
    }
}
