/*
 * Builds a new white RGBA texture whose alpha channel is the inverse of the source texture's red
 * channel, pixel by pixel, so the source works as a grayscale mask.
 */
using UnityEngine;

public class AlphaTextureUtil
{
    public static Texture2D MakeWhiteTexture(Texture2D theAlphaTexture)
    {
        // The source must be readable for GetPixel to work, and the result always has the same
        // size with no mipmaps.
        int width = theAlphaTexture.width;
        int height = theAlphaTexture.height;

        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);

        Color whitePixel = Color.white;

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                Color alphaPixel = theAlphaTexture.GetPixel(x, y);

                // A red of 0.25 gives alpha 0.75, so black areas of the mask become opaque white
                // and white areas become transparent.
                whitePixel.a = 1f - alphaPixel.r;

                texture.SetPixel(x, y, whitePixel);
            }
        }

        texture.Apply();

        return texture;
    }
}
