using System.Collections;
using WELRENIX.EventSystem;
using WELRENIX.Main.Events;
using UnityEngine;

/// <summary>A post-render script to apply darkness.</summary>
public class DarknessMask : MonoBehaviour
{
    /// <summary>The darkness state material.</summary>
    private Material m_darkness;
    
    /// <summary>The combination material.</summary>
    private Material m_compose;

    /// <summary>The render sightedness camera.</summary>
    private Camera m_lightsCamera;

    /// <summary>The render sightedness texture.</summary>
    private RenderTexture m_lightsTexture;

	/// <summary>The mask texture.</summary>
	private RenderTexture m_maskTexture;

	/// <summary>The starting width of the screen.</summary>
	private int m_startingWidth;

	/// <summary>The starting height of the screen.</summary>
	private int m_startingHeight;

	/// <summary>The amount of light that is present in the darkness effect</summary>
	public float RoomLight = 0.5f;

	/// <summary>The amount of time it takes to fade out the darkness mask</summary>
	public float FadeDuration = 0.5f;

    /// <summary>Creates the texture and allocates the media.</summary>
    private void Awake()
    {
		// Create our materials.
        m_darkness = new Material(Shader.Find("Custom/DarknessMask"));
        // Both shaders are looked up by name and must be included in the build.
        m_compose = new Material(Shader.Find("Custom/DarknessCompose"));

		// Initialize textures.
		InitializeTextures();

        // Create the render sightedness camera.
        m_lightsCamera = new GameObject().AddComponent<Camera>();
        // Named after this type so the extra camera can be told apart.
        m_lightsCamera.name = GetType().ToString();
        m_lightsCamera.CopyFrom(Camera.main);
        // Renders only the LightMasking and Unmasked layers onto black, so unlit areas stay black
        // in the lights texture.
        m_lightsCamera.cullingMask = 1 << LayerMask.NameToLayer("LightMasking") | 1 << LayerMask.NameToLayer("Unmasked");
        m_lightsCamera.targetTexture = m_lightsTexture;
        m_lightsCamera.clearFlags = CameraClearFlags.SolidColor;
        m_lightsCamera.backgroundColor = Color.black;
        // The camera is disabled-free but renders into a texture; OnRenderImage renders it again
        // each frame.
        m_lightsCamera.depth = 1;
        // The lights camera survives scene loads by itself; OnDestroy destroys it with the
        // textures.
        DontDestroyOnLoad(m_lightsCamera.gameObject);
    }

    /// <summary>Subscribes to the LightingLevelChanged event</summary>
    private void Start()
    {
        EventManager.Instance.Subscribe<LightingLevelChangedEvent>(OnLightingLevelChanged);
    }

	/// <summary>Initializes the textures.</summary>
	private void InitializeTextures()
	{
		// Get starting width/height.
		m_startingWidth = Screen.width;
		m_startingHeight = Screen.height;

		// Create the lights texture.
		m_lightsTexture = new RenderTexture(m_startingWidth, m_startingHeight, 1);

		// Create mask texture.
		m_maskTexture = new RenderTexture(m_startingWidth, m_startingHeight, -2);
	}

	/// <summary>Checks for resolution changes.</summary>
	private void Update()
	{
		// Check if the screen resolution has changed.
		if (Screen.width != m_startingWidth || Screen.height != m_startingHeight)
		{
			// Textures are rebuilt at the new size and the camera is pointed at the new lights
			// texture.
			Destroy(m_lightsTexture);
			Destroy(m_maskTexture);
			InitializeTextures();
			m_lightsCamera.targetTexture = m_lightsTexture;
		}
	}
	
	/// <summary>Fades the lighting</summary>
	/// <param name="e"></param>
	private void OnLightingLevelChanged(LightingLevelChangedEvent e)
	{
		// A negative duration means use this component's FadeDuration.
		float duration = e.FadeDuration;

		// Check if the fade duration is set to default.
		if (duration < 0)
		{
			duration = FadeDuration;
		}

		// Levels at or above the start point are full light; below it the level is a fraction,
		// e.g. 25 of 50 gives 0.5, never less than 0.03.
		if (e.RoomLightingLevel >= LightingManager.Instance.EffectStartPoint)
		{
			// This is completely lit, fade to 1.
			FadeLighting(1, duration);
		}
		else
		{
			// Fade to the percentage value of max lit, 1 is the max possible lighting.
			FadeLighting(Mathf.Clamp((float)e.RoomLightingLevel / LightingManager.Instance.EffectStartPoint, 0.03f, 100), duration);
		}
	}

	/// <summary>Statuses the shader.</summary>
	/// <param name="source">The source image.</param>
	/// <param name="destination">The destination target.</param>
	private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The lights camera must render first so the mask reads this frame's light.
        m_lightsCamera.Render();

        m_darkness.SetTexture("_LightsTex", m_lightsTexture);
        // The mask pass builds the darkness mask from the lights, then compose blends it with the
        // source by RoomLight.
        Graphics.Blit(source, m_maskTexture, m_darkness);

        m_compose.SetTexture("_MaskTex", m_maskTexture);
        m_compose.SetFloat("_RoomLight", RoomLight);

        m_compose.SetTexture("_MainTex", source);

		Graphics.Blit(source, destination, m_compose);
	}

    /// <summary>Cleans up when the scene is destroyed.</summary>
    private void OnDestroy()
    {
		Destroy(m_lightsTexture);
		Destroy(m_maskTexture);
		m_lightsTexture = null;
		m_maskTexture = null;
		Destroy(m_lightsCamera.gameObject);
		Destroy(m_darkness);
		Destroy(m_compose);

        EventManager.Instance.Unsubscribe<LightingLevelChangedEvent>(OnLightingLevelChanged);
    }

	/// <summary>Fades the lighting in or out.</summary>
	/// <param name="endValue">The end value.</param>
	/// <param name="duration">The duration.</param>
	private void FadeLighting(float endValue, float duration)
	{
		// The end value is clamped to 0 to 1, so the upper bound of 100 above has no further
		// effect.
		endValue = Mathf.Clamp(endValue, 0, 1);
		// Stops any earlier fade so only one routine changes RoomLight.
		StopAllCoroutines();
		StartCoroutine(FadeRoutine(endValue, duration));
	}

	/// <summary>The fade coroutine</summary>
	/// <param name="endValue">The end value.</param>
	/// <param name="duration">The duration.</param>
	/// <returns>An enumerator.</returns>
	private IEnumerator FadeRoutine(float endValue, float duration)
	{
		// Check if the fade will be instant.
		if (duration == 0)
		{
			RoomLight = endValue;
		}
		else
		{
			float startTime = Time.time;

			// Store start value.
			float startValue = RoomLight;

			while (RoomLight != endValue)
			{
				// Lerp clamps at the end value, so the loop ends once the duration has passed.
				RoomLight = Mathf.Lerp(startValue, endValue, (Time.time - startTime) / duration);

				yield return null;
			}
		}
	}
}
