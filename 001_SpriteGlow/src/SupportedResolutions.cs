using System;
using UnityEngine;
using WELRENIX.Settings.Serializables;
using WELRENIX.Settings;
using System.Collections.Generic;

/// <summary>
/// Fills an NGUI popup list with the display resolutions that fit a supported aspect ratio and
/// reach the minimum width.
/// </summary>
public class SupportedResolutions : UnityEngine.MonoBehaviour
{
	private UIPopupList m_list;

	private void Awake()
    {
		m_list = GetComponent<UIPopupList>();
	}

    private void Start()
    {
        // The options resolution setting supplies both the allowed aspect ratios and the lowest
        // supported resolution.
        var res = SettingsManager.Instance.GetSetting<ResolutionSetting>("Options.Resolution");
        IEnumerable<float> aspectRatios = res.GetSupportedAspectRatios();

        // Rebuilt from scratch on each Start, so entries from the inspector are dropped.
        m_list.items.Clear();
        foreach (Resolution resolution in Screen.resolutions)
        {
            bool isSupportedResolution = GameResolution.IsSupportedResolution(aspectRatios, resolution.width, resolution.height);
            // Only width is compared against the minimum; height is not checked.
            bool isLargerThanMinimum = resolution.width >= res.LowestSupportedResolution.Width;
            if (isSupportedResolution && isLargerThanMinimum)
            {
                // The "WxH" text is what the popup shows and returns as its value.
                string text = string.Format("{0}x{1}", resolution.width, resolution.height);
                // A size listed at several refresh rates is offered once.
                if (!m_list.items.Contains(text))
                {
                    m_list.items.Add(text);
                }
            }
        }

        // Screen.resolutions lists the resolutions from low to high, but we want to show them the opposite way
        m_list.items.Reverse();
    }
}
