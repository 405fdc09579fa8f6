using UnityEngine;

public class AlphaTextureUtil
{
    public static Texture2D MakeWhiteTexture(Texture2D theAlphaTexture)
    {
        int width = theAlphaTexture.width;
        int height = theAlphaTexture.height;

        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);

        Color color2 = new Color(1, 1, 1, 1);

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                Color color1 = theAlphaTexture.GetPixel(x, y);

                color2.a = 1f - color1.r;

                texture.SetPixel(x, y, color2);
            }
        }

        texture.Apply();

        return texture;
    }
}
