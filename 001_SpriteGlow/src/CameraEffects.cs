using UnityEngine;

using WELRENIX.PostProcess;

/// <summary>
/// Base of the camera image-effect wrappers. An effect is on its camera between Activate and
/// Deactivate. There is no renderer, so the image is not changed: the parameters are kept as plain
/// state. The timed effects (Zoom, Vortex) animate their values in Update and are done at the end
/// of their duration; the others are driven by their callers and never finish on their own.
/// </summary>
public abstract class CameraEffect : IEffect
{
    protected Camera m_camera;
    private float m_startTime;

    protected CameraEffect(Camera cam)
    {
        m_camera = cam;
    }

    public bool isDone { get; private set; }

    /// <summary> Whether the effect is on, between Activate and Deactivate. </summary>
    public bool Active { get; private set; }

    public void Activate()
    {
        Active = true;
        isDone = false;
        m_startTime = Time.time;
    }

    public virtual void Update()
    {
    }

    public void Deactivate()
    {
        Active = false;
    }

    /// <summary>
    /// The part of the duration passed since Activate, from 0 to 1 (1 at once for a duration of 0).
    /// The effect is done when it reaches 1.
    /// </summary>
    protected float Progress(float duration)
    {
        float progress = duration > 0f ? Mathf.Clamp01((Time.time - m_startTime) / duration) : 1f;
        isDone = progress >= 1f;
        return progress;
    }
}

/// <summary>
/// Moves the camera from StartPosition towards the target position (keeping its own z, the
/// distance to the scene) and its orthographic size from StartOrthoSize to the target size over the
/// duration. The starts are read from the camera when the zoom is made and may be set before
/// Activate.
/// </summary>
public class Zoom : CameraEffect
{
    private Vector3 m_targetPosition;
    private float m_duration;
    private float m_targetOrthoSize;

    public Vector3 StartPosition { get; set; }
    public float StartOrthoSize { get; set; }

    public Zoom(Camera cam, Vector3 targetPosition, float duration, float targetOrthoSize)
        : base(cam)
    {
        m_targetPosition = targetPosition;
        m_duration = duration;
        m_targetOrthoSize = targetOrthoSize;
        StartPosition = cam.transform.position;
        StartOrthoSize = cam.orthographicSize;
    }

    public override void Update()
    {
        float progress = Progress(m_duration);
        Vector3 target = new Vector3(m_targetPosition.x, m_targetPosition.y, StartPosition.z);
        m_camera.transform.position = Vector3.Lerp(StartPosition, target, progress);
        m_camera.orthographicSize = Mathf.Lerp(StartOrthoSize, m_targetOrthoSize, progress);
    }
}

/// <summary>
/// Swirls the image: Angle goes from the start angle to the target angle over the duration.
/// </summary>
public class Vortex : CameraEffect
{
    private float m_fromAngle;
    private float m_toAngle;
    private float m_duration;

    public float Angle { get; private set; }

    public Vortex(Camera cam, float fromAngle, float toAngle, float duration)
        : base(cam)
    {
        m_fromAngle = fromAngle;
        m_toAngle = toAngle;
        m_duration = duration;
        Angle = fromAngle;
    }

    public override void Update()
    {
        Angle = Mathf.Lerp(m_fromAngle, m_toAngle, Progress(m_duration));
    }
}

/// <summary> Blurs the image. </summary>
public class Blur : CameraEffect
{
    public Blur(Camera cam)
        : base(cam)
    {
    }
}

/// <summary> Twists the image around its centre by Angle degrees. </summary>
public class Twirl : CameraEffect
{
    public float Angle { get; set; }

    public Twirl(Camera cam, float angle)
        : base(cam)
    {
        Angle = angle;
    }
}

/// <summary> Shifts the colour channels apart by Amount along Angle. </summary>
public class RGBSplit : CameraEffect
{
    public float Amount { get; set; }
    public float Angle { get; set; }

    public RGBSplit(Camera cam, float amount, float angle)
        : base(cam)
    {
        Amount = amount;
        Angle = angle;
    }
}

/// <summary> Tints the image with Value. </summary>
public class RedTint : CameraEffect
{
    public Color Value { get; set; }

    public RedTint(Camera cam)
        : base(cam)
    {
        Value = Color.red;
    }
}

/// <summary> Overlays a displaced copy of the image, displaced by DisplacementModifier. </summary>
public class DoubleVision : CameraEffect
{
    public float DisplacementModifier { get; set; }

    public DoubleVision(Camera cam, float displacementModifier)
        : base(cam)
    {
        DisplacementModifier = displacementModifier;
    }
}

/// <summary> Brightness, contrast and gamma; only Brightness is used. </summary>
public class BCG : CameraEffect
{
    public float Brightness { get; set; }

    public BCG(Camera cam)
        : base(cam)
    {
    }
}

/// <summary> Bleaches the colours by Amount. </summary>
public class BleachBypass : CameraEffect
{
    public float Amount { get; set; }

    public BleachBypass(Camera cam, float amount)
        : base(cam)
    {
        Amount = amount;
    }
}

/// <summary> Blurs the image outward from its centre by Amount. </summary>
public class RadialBlur : CameraEffect
{
    public float Amount { get; set; }

    public RadialBlur(Camera cam, float amount)
        : base(cam)
    {
        Amount = amount;
    }
}
