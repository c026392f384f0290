/*
 * Level data asset holding the level prefab, textures and a screenshot stored as a Base64 PNG
 * string. SaveImage captures the screen into texture and byteString, LoadImage rebuilds texture
 * from that string, and Crop copies a square from a texture.
 */
using System;
using UnityEngine;

namespace TalroDor.Internal {
    public class UILevelDataSO : ScriptableObject {
        public string Name;
        public int levelNum;
        public LevelInterface levelPrefab;
        public Texture2D texture;
        public Texture2D textureDefault;
        public string byteString;

        public void SaveImage () {
            texture = ScreenCapture.CaptureScreenshotAsTexture ();
            byte[] bytes = texture.EncodeToPNG ();
            byteString = System.Convert.ToBase64String (bytes);
        }

        public Texture2D Crop (Texture2D tex, int x, int y, int cropSize) {
            var tex2 = new Texture2D (cropSize, cropSize, TextureFormat.RGB24, false);
            Debug.Log (x);
            Debug.Log (y);
            Debug.Log (x - cropSize / 2);
            Debug.Log (y - cropSize / 2);
            Debug.Log (cropSize);
            // Clamps the centre so the square lies within the screen, not the texture: with
            // cropSize 200, an x of 50 becomes 100, putting the left edge at 0.
            if (0 > x - cropSize / 2) {
                x = cropSize / 2;
            }
            if (Screen.width < x + cropSize / 2) {
                x = Screen.width - cropSize / 2;
            }
            if (0 > y - cropSize / 2) {
                y = cropSize / 2;
            }
            if (Screen.height < y + cropSize / 2) {
                y = Screen.height - cropSize / 2;
            }
            // Still out of bounds only when the square is larger than the screen, in which case
            // the blank texture is returned.
            if (0 > x - cropSize / 2 || 0 > y - cropSize / 2 || Screen.width < x + cropSize / 2 || Screen.height < y + cropSize / 2) {
                Debug.Log ("unable to return image");
                return tex2;
            }

            Debug.Log (tex.GetPixels (x - cropSize / 2, y - cropSize / 2, cropSize, cropSize).Length);
            var pixelChunk = tex.GetPixels (x - cropSize / 2, y - cropSize / 2, cropSize, cropSize);
            tex2.SetPixels (0, 0, cropSize, cropSize, pixelChunk, 0);
            tex2.Apply ();
            return tex2;
        }
        public void LoadImage () {
            // A one-character string is skipped, as well as an empty one.
            if (!string.IsNullOrEmpty (byteString) && byteString.Length > 1) {
                var bytes = System.Convert.FromBase64String (byteString);
                texture = new Texture2D (Screen.width, Screen.height);
                texture.LoadImage (bytes);
            }
        }

    }
}
