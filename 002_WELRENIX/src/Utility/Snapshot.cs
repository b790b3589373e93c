/*
 * Renders a camera off-screen into a render texture and keeps the pixels as a Texture2D, which can
 * be rescaled bilinearly and written out as PNG. The camera constructor makes a disabled copy of
 * the given camera on a new GameObject; Take then needs Cam set, and Scale and Save do nothing
 * until Take has produced an Image. Cleanup releases the render texture and destroys the image and
 * the camera's GameObject.
 */
using System;
using System.IO;
using WELRENIX.Save;
using UnityEngine;

namespace WELRENIX.Utility
{
    public class Snapshot
    {
        private RenderTexture m_renderTexture;

        /// <summary>
        /// True once the render texture exists on the GPU; false before Take.
        /// </summary>
        public bool isFinished
        {
            get { return (m_renderTexture != null) ? m_renderTexture.IsCreated() : false; }
        }

        public Texture2D Image { get; private set; }

        public Camera Cam { get; set; }

        public Snapshot() { }

        public Snapshot(Camera camera)
        {
            Cam = new GameObject(this.GetType().Name).AddComponent<Camera>();
            Cam.CopyFrom(camera);
            Cam.enabled = false; // make sure this camera is not actually rendering
        }

		public void Take(int width, int height, TextureFormat format)
		{
            // The depth buffer has 0 bits, so only colour is captured.
            m_renderTexture = new RenderTexture(width, height, 0);
            Cam.targetTexture = m_renderTexture;

			Cam.Render();

            // ReadPixels reads from RenderTexture.active, so the capture is made active and the
            // previous texture is restored afterwards.
            RenderTexture backup = RenderTexture.active;
            RenderTexture.active = m_renderTexture;

            Image = new Texture2D(width, height, format, false);
            Image.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            // Apply uploads the read pixels to the GPU copy of the image.
            Image.Apply();
            
            RenderTexture.active = backup;
		}

        public void Scale(float scale)
        {
            if (Image != null)
            {
                Texture2D source = Image;
                // Sizes truncate toward zero: a 1920x1080 image at a scale of 0.3 becomes 576x324.
                Image = ScaleTexture(Image, (int)(Image.width * scale), (int)(Image.height * scale));
                // The old image is destroyed only after the scaled copy has been built from it.
                UnityEngine.Object.Destroy(source);
            }
        }

        public void Scale(int targetWidth, int targetHeight)
        {
            if (Image != null)
            {
                Texture2D source = Image;
                Image = ScaleTexture(Image, targetWidth, targetHeight);
                UnityEngine.Object.Destroy(source);
            }
        }

        public void Save(string fileName)
        {
            if (Image != null)
            {
                var bytes = Image.EncodeToPNG();

                // Written to SaveManager's save path with .png appended; FileMode.Create
                // overwrites any existing file.
                var fs = File.Open(Path.Combine(SaveManager.Instance.SavePath, fileName + ".png"), FileMode.Create);
                var writer = new BinaryWriter(fs);
                writer.Write(bytes);
                fs.Close();
            }
        }

        public void Save(string path, string fileName)
        {
            if (Image != null)
            {
                var bytes = Image.EncodeToPNG();

                var fs = File.Open(Path.Combine(path, fileName + ".png"), FileMode.Create);
                var writer = new BinaryWriter(fs);
                writer.Write(bytes);
                fs.Close();
            }
        }

        public void Cleanup()
        {
            if (m_renderTexture != null)
            {
                m_renderTexture.Release();
                UnityEngine.Object.Destroy(m_renderTexture);
            }

            if (Image != null)
            {
                UnityEngine.Object.Destroy(Image);
            }

            if (Cam != null)
            {
                UnityEngine.Object.Destroy(Cam.gameObject);
            }
        }

        private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            // The result has a mip chain; only level 0 is filled, and Apply then updates the other
            // levels.
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);

            Color[] rpixels = result.GetPixels(0);

            // The normalized step per target pixel: for a width of 4, u takes the values 0, 0.25,
            // 0.5 and 0.75.
            float incX = 1.0f / (float)targetWidth;
            float incY = 1.0f / (float)targetHeight;

            for (int i = 0; i < rpixels.Length; i++)
            {
                // Index i maps to column i % width and row i / width, and integer division already
                // floors the row. For a width of 4, i = 6 gives column 2 and row 1, which is
                // sampled at (0.5, incY).
                rpixels[i] = source.GetPixelBilinear(incX * (float)(i % targetWidth), incY * (Mathf.Floor(i / targetWidth)));
            }

            result.SetPixels(rpixels, 0);
            result.Apply();

            return result;
        }
    }
}
