/*
 * Drives a torch's particle systems from its saved item data. Awake records each child system's
 * original lifetime, size and colour and starts the systems invisible. Start binds to the parent's
 * saved item and reads the "max_torch_count" global state. Update watches the item's use count and
 * state and rescales size and lifetime whenever either changes. Enable and SetAlpha fade each
 * system's start alpha by coroutine, toggling the systems on before a fade-in and off after a full
 * fade-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.Main;
using WELRENIX.Save;

public class TorchGraphic : ParticleGraphic
{
    /// <summary>
    /// Snapshot taken once in Awake, so scaling and fades are always worked out from the original
    /// values and never compound on changes already made.
    /// </summary>
    private class TorchParticlesInfo
    {
        public float OriginalLifeTime
        {
            get;
            set;
        }

        public float OriginalScale
        {
            get;
            set;
        }

        public Color OriginalColor
        {
            get;
            set;
        }

        public ParticleSystem System
        {
            get;
            set;
        }
    }

    private List<TorchParticlesInfo> m_systemsInfo = new List<TorchParticlesInfo>();
    private int m_lastUseCountUpdate = 0;
    private string m_lastStateUpdate = string.Empty;
    private WELRENIX.GameData.Serializables.ItemInstance m_instance = null;
    /// <summary>
    /// Holds 150 until Start replaces it with the saved value; it is the divisor in UpdateSystems.
    /// </summary>
    private int m_maxTorchCount = 150;
    
    /// <summary>
    /// These set how far a torch shrinks at zero uses. Lifetime at 1.0 falls to 0, and size at 0.6
    /// keeps 40% of the original.
    /// </summary>
    public float LifeTimeModifier = 1.0f;
    public float SizeModifier = 0.6f;

    private void UpdateSystems()
    {
        // Example: UseCount 75 with a maximum of 150 gives mod 0.5, so size becomes 1 − 0.5 × 0.6
        // = 0.7 of the original and lifetime 0.5. A use count above the maximum pushes mod above
        // 1, so values grow past the originals.
        float mod = m_instance.UseCount / (float)m_maxTorchCount;

        if (m_instance.StateID == "lit_magic")
        {
            // "lit_magic" boosts the ratio: 0.5 becomes 0.75, so size becomes 1 − 0.25 × 0.6 =
            // 0.85 of the original.
            mod *= 1.5f;
        }

        foreach (TorchParticlesInfo info in m_systemsInfo)
        {
            info.System.startSize = info.OriginalScale - (info.OriginalScale * (1.0f - mod) * SizeModifier);
            info.System.startLifetime = info.OriginalLifeTime - (info.OriginalLifeTime * (1.0f - mod) * LifeTimeModifier);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem system in systems)
        {
            TorchParticlesInfo info = new TorchParticlesInfo();
            info.OriginalLifeTime = system.startLifetime;
            info.OriginalScale = system.startSize;
            info.OriginalColor = system.startColor;
            info.System = system;

            m_systemsInfo.Add(info);

            // Start the systems invisible until they are faded in
            Color c = system.startColor;
            // Only the live start colour is zeroed, while OriginalColor keeps the real alpha that
            // fades aim for.
            c.a = 0.0f;
            system.startColor = c;
        }
    }

    protected override void Start()
    {
        base.Start();

        if (Parent != null)
        {
            // Without a parent, m_instance stays null until SetId is called, and Update does
            // nothing until then.
            SetId(Parent.UniqueID);
        }

        string max = SaveSystem.Instance.GetGlobalState("max_torch_count").Value;
        // int.Parse throws if the stored value is not an integer string.
        m_maxTorchCount = int.Parse(max);
    }

    public void Update()
    {
        if (m_instance == null)
        {
            return;
        }

        // Rescaling happens only when the count or state has changed since the last pass.
        if (m_lastUseCountUpdate != m_instance.UseCount || m_lastStateUpdate != m_instance.StateID)
        {
            m_lastUseCountUpdate = m_instance.UseCount;
            m_lastStateUpdate = m_instance.StateID;
            UpdateSystems();
        }
    }

    public void SetId(string newID)
    {
        m_instance = SaveSystem.Instance.GetSavedItemData(newID);

        // After this reset, any nonzero use count or non-empty state triggers a rescale on the
        // next Update.
        m_lastUseCountUpdate = 0;
        m_lastStateUpdate = string.Empty;
    }

    public override void Enable(bool enable, float fadeDuration)
    {
        // This stops the outer fade and any per-system fades from an earlier call, so an old fade
        // cannot keep writing alpha over a new one.
        StopAllCoroutines();
        StartCoroutine(FadeParticleSystems(enable ? 1.0f : 0.0f, fadeDuration));
    }

    public override void SetAlpha(float alpha, float fadeDuration, bool? makeClickable = null)
    {
        StopAllCoroutines();
        StartCoroutine(FadeParticleSystems(alpha, fadeDuration));
    }
    
    private IEnumerator FadeParticleSystems(float alpha, float duration)
    {
        // If we are fading from zero then we need to enable the systems
        if (alpha > 0.0f)
        {
            UpdateSystemsAndEmitters(true);
        }

        foreach (TorchParticlesInfo info in m_systemsInfo)
        {
            StartCoroutine(FadeParticleSystemAlpha(info, alpha, duration));
        }

        // The systems are disabled only after the whole fade duration has passed.
        yield return new WaitForSeconds(duration);

        // If we fade to zero we can disable the systems where they are invisible and can't be seen which is most efficient
        if (alpha == 0.0f)
        {            
            UpdateSystemsAndEmitters(false);
        }
    }

    private IEnumerator FadeParticleSystemAlpha(TorchParticlesInfo info, float alpha, float duration)
    {
        Color targetColor = info.OriginalColor;
        // The target is relative to the original alpha: an original alpha of 0.8 with alpha 0.5
        // gives 0.4.
        targetColor.a *= alpha;

        if (duration == 0.0f)
        {
            info.System.startColor = targetColor;
        }
        else
        {
            float updateTime = Time.time;
            Color startColor = info.System.startColor;
            Color tempColor = startColor;
            
            while (info.System.startColor.a != targetColor.a)
            {
                // Mathf.Lerp clamps t to 1, so the alpha lands exactly on the target once the
                // duration has passed. Example: fading 0 to 1 over 2 s gives 0.5 after 1 s.
                tempColor.a = Mathf.Lerp(startColor.a, targetColor.a, (Time.time - updateTime) / duration);
                info.System.startColor = tempColor;
                
                yield return null;     
            }
        }
    }
}
