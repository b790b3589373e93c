using UnityEngine;

namespace WELRENIX.PostProcess
{
    // Methods to use a static texture as a screen overlay
    public class ScreenTexture : Main.WelrenixBase
    {
        /// <summary>
        /// Singleton instance of this empty game object
        /// </summary>
        private static ScreenTexture m_instance = null;
        /// <summary>
        /// Unity's overloaded null check treats a destroyed object as null, so after DestroyTexture
        /// removes the game object the next access builds a new instance.
        /// </summary>
        public static ScreenTexture Instance
        {
            get
            {
                if (m_instance == null)
                {
                    // Create instance of background texture object
                    m_instance = CreateInstance<ScreenTexture>();
                    // Make our game object (including the screen texture component) live on even if we change scenes
                    DontDestroyOnLoad(m_instance.gameObject);
                }

                return m_instance;
            }
        }

        Texture2D m_texture;

        /// <summary>
        /// Draw depth of texture.
        /// </summary>
        private int m_drawDepth = -1000;

        /// <summary>
        /// Whether there is a texture to draw or not
        /// </summary>
        public bool isReady
        {
            get
            {
                return m_texture != null;
            }
        }

        /// <summary>
        /// Gets or sets the current color.
        /// </summary>
        /// <value>
        /// The current color.
        /// </value>
        public Color CurrentColor { get; set; }

        /// <summary>
        /// Gets or sets whether the texture overlay should be drawn.
        /// </summary>
        /// <value>
        /// Returns true if the texture over should be drawn; false otherwise.
        /// </value>
        public bool Draw { get; set; }

        /// <summary>
        /// Creates a single-pixel UI texture filled with the specified color.
        /// </summary>
        /// <param name="textureColor">Texture color.</param>
        public void CreateTexture(Color textureColor)
        {
            // If a texture already exists it is kept, and the requested colour is ignored.
            if (!isReady)
            {
                UnityEngine.GUI.depth = m_drawDepth;

                m_texture = new Texture2D(1, 1);
                m_texture.SetPixel(1, 1, textureColor);
                m_texture.Apply();
            }
        }

        public Texture2D CreateTexture(int pixelWidth, int pixelHeight, Color color)
        {
            // An existing texture is returned unchanged, whatever size and colour are requested.
            if (!isReady)
            {
                UnityEngine.GUI.depth = m_drawDepth;

                m_texture = new Texture2D(pixelWidth, pixelHeight);
                // Point filtering keeps hard pixel edges when the small texture is stretched over
                // the screen.
                m_texture.filterMode = FilterMode.Point;
                for (int x = 0; x < pixelWidth; x++)
                {
                    for (int y = 0; y < pixelHeight; y++)
                        m_texture.SetPixel(x, y, color);
                }
                // SetPixel only changes the CPU-side copy, and Apply uploads it so the change
                // becomes visible.
                m_texture.Apply();
            }

            return m_texture;
        }

        /// <summary>
        /// Sets pixel color (Must call ApplyChangesToTexture to see effects).
        /// </summary>
        /// <param name="color">Color.</param>
        public void SetPixelColor(int x, int y, Color color)
        {
            if (isReady)
                m_texture.SetPixel(x, y, color);
        }

        /// <summary>
        /// Applies the changes to texture
        /// </summary>
        public void ApplyChangesToTexture()
        {
            if (isReady)
                m_texture.Apply();
        }

        /// <summary>
        /// Destroys the texture overlay texture if the texture currently exists.
        /// </summary>
        public void DestroyTexture()
        {
            if (isReady)
            {
                Destroy(m_texture);
                // This destroys the whole game object, not just the texture, and the singleton is
                // recreated on next use.
                Destroy(m_instance.gameObject);
                Draw = false;
                m_texture = null;
            }
        }

        /// Basically a GUI update method.
        void OnGUI()
        {
            // Only draw if we can (need texture and should draw)
            if (Draw && isReady)
            {
                // The colour tints the texture, and its alpha sets how opaque the overlay is.
                UnityEngine.GUI.color = CurrentColor;
                // Screen size is read on every call, so the overlay follows resolution changes.
                UnityEngine.GUI.DrawTexture(new Rect(0F, 0F, Screen.width, Screen.height), m_texture);
            }
        }
    }
}
