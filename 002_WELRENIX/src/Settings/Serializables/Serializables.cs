using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using UnityEngine;

// Settings stored as Unity preferences.  Generic model settings serializable classes are defined here.
namespace WELRENIX.Settings.Serializables
{
    [XmlRoot]
    public class SettingsContainer : IContainer
    {
        /// <summary>
        /// XmlElement on a list writes each item directly as a Setting element, with no wrapper
        /// element.
        /// </summary>
        [XmlElement("Setting")]
        public List<Setting> Settings = new List<Setting>();
    }
    
    /// <summary>
    /// Abstract class representing a setting.
    /// </summary>
    /// Must be serializable becuase the SettingsContainer contains it
    [Serializable]
    [GameDataSerializable]
    abstract public class Setting
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [XmlAttribute("id")]
        public string ID { get; set; }

        /// <summary>
        /// Resets this instance to its default value.
        /// </summary>
        public virtual void Reset()
        {
            // This removes only the key named ID. Settings stored under derived keys override this
            // method without calling it.
            PlayerPrefs.DeleteKey(ID);
        }

        /// <summary>
        /// Loads the setting value.
        /// </summary>
        abstract public void Load();

        /// <summary>
        /// Saves the setting value.
        /// </summary>
        abstract public void Save();
    }

    /// <summary>
    /// A boolean setting.
    /// </summary>
    [Serializable]
    public class BooleanSetting : Setting
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public bool Value { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public bool Default { get; set; }

        /// <summary>
        /// Loads the setting value.
        /// </summary>
        public override void Load()
        {
            string defaultString = Default.ToString();
            // The value is stored as text from bool.ToString, so it reads back as "True" or
            // "False".
            string valueAsString = PlayerPrefs.GetString(ID, defaultString);
            try
            {
                // This initializes a boolean by name from the string that is the name.
                Value = bool.Parse(valueAsString);
            }
            catch (Exception e)
            {
                Debugger.LogException(e);
                // Unreadable text falls back to false, not to Default.
                Value = false;
            }
        }

        /// <summary>
        /// Saves the setting value.
        /// </summary>
        public override void Save()
        {
            // Saves the bool as a string
            PlayerPrefs.SetString(ID, Value.ToString());
        }

        /// <summary>
        /// Resets this instance to its default value.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Value = Default;
        }
    }

    /// <summary>
    /// An floating-point setting value.
    /// </summary>
    [Serializable]
    public class FloatSetting : Setting
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public float Value { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public float Default { get; set; }

        /// <summary>
        /// Loads the setting value.
        /// </summary>
        public override void Load()
        {
            // A missing key yields Default.
            Value = PlayerPrefs.GetFloat(ID, Default);
        }

        /// <summary>
        /// Resets this instance to its default value.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Value = Default;
        }

        /// <summary>
        /// Saves the setting value.
        /// </summary>
        public override void Save()
        {
            PlayerPrefs.SetFloat(ID, Value);
        }
    }

    /// <summary>
    /// Integer setting.
    /// </summary>
    [Serializable]
    public class IntegerSetting : Setting
    {
        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        public int Value { get; set; }
        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public int Default { get; set; }

        /// <summary>
        /// Load the setting value.
        /// </summary>
        public override void Load()
        {
            // A missing key yields Default.
            Value = PlayerPrefs.GetInt(ID, Default);
        }

        /// <summary>
        /// Reset this instance to its default value.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Value = Default;
        }

        public override void Save()
        {
            PlayerPrefs.SetInt(ID, Value);
        }
    }

    /// <summary>
    /// Keybinding serializable class -- maps an action by name (string) to a keycode.
    /// </summary>
    [Serializable]
    public class KeyMapping
    {

        /// <summary>
        /// Gets or sets the identifier/action name.
        /// </summary>
        /// <value>
        /// The action name.
        /// </value>
        [XmlAttribute("id")]
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets the key that is currently assigned to the action.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public KeyCode Key { get; set; }
        /// <summary>
        /// Gets or sets the default key assigned to this action.
        /// </summary>
        public KeyCode DefaultKey { get; set; }
        /// <summary>
        /// Gets or sets whether or not this keybinding bypasses the input block system.
        /// </summary>
        public bool BypassInputBlock { get; set; }
    }

    /// <summary>
    /// Collection of key mappings/keybindings
    /// </summary>
    [Serializable]
    public class KeyMappingSettings : Setting
    {
        /// <summary>
        /// The list of keymappings the game utilizes.
        /// </summary>
        [System.Xml.Serialization.XmlElement("KeyMapping")]
        public List<KeyMapping> KeyMappings = new List<KeyMapping>();

        /// <summary>
        /// Loads the setting value.
        /// </summary>
        public override void Load()
        {
            foreach (KeyMapping map in KeyMappings)
            {
                string defaultKeyAsString = map.DefaultKey.ToString();
                // Each action has its own key, so ID "Keys" and action "Jump" give "Keys.Jump".
                string valueAsString = PlayerPrefs.GetString(ID + "." + map.Action, defaultKeyAsString);
                // The parse ignores case. A name that is not a KeyCode throws ArgumentException,
                // which is not caught here.
                map.Key = (KeyCode)Enum.Parse(typeof(KeyCode), valueAsString, true);
            }
        }

        /// <summary>
        /// Saves the setting value.
        /// </summary>
        public override void Save()
        {
            foreach (KeyMapping map in KeyMappings)
            {
                PlayerPrefs.SetString(ID + "." + map.Action, map.Key.ToString());
            }
        }

        /// <summary>
        /// Resets this instance to its default value.
        /// </summary>
        public override void Reset()
        {
            foreach (KeyMapping map in KeyMappings)
            {
                // Only the per-action keys are deleted, and the bare ID key is left untouched.
                PlayerPrefs.DeleteKey(ID + "." + map.Action);
                map.Key = map.DefaultKey;
            }
        }
    }
    
    /// <summary>
    /// A serializable resolution settings class
    /// </summary>
    [Serializable]
    public class GameResolution
    {
        /// <summary>
        /// Gets or sets the width in pixels.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height in pixels.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Serializable resolution settings class
        /// </summary>
        public GameResolution()
        {
        }

        /// <summary>
        /// Gets the native screen resolution.
        /// </summary>
        /// <value>
        /// The native screen resolution.
        /// </value>
        public static GameResolution NativeResolution
        {
            get
            {
                // Takes the last entry of Screen.resolutions. An empty array throws
                // IndexOutOfRangeException.
                Resolution res = Screen.resolutions[Screen.resolutions.Length - 1];
                return new GameResolution(res.width, res.height);
            }
        }

        /// <summary>
        /// Gets the highest supported resolution.
        /// </summary>
        /// <returns>The highest supported resolution.</returns>
        /// <param name="resolutions">Available screen resolutions.</param>
        /// <param name="supportedAspectRatios">Supported aspect ratios.</param>
        public static GameResolution GetHighestSupportedResolution(IEnumerable<GameResolution> resolutions, IEnumerable<float> supportedAspectRatios)
        {
            // With no match, the native resolution is returned.
            GameResolution supportedRes = NativeResolution;
            foreach (GameResolution res in resolutions)
            {
                bool isSupported = IsSupportedResolution(supportedAspectRatios, res.Width, res.Height);
                if (isSupported)
                {
                    // The last match in enumeration order wins, which is not necessarily the
                    // largest.
                    supportedRes = res;
                }
            }
            // A copy is returned, so callers never share an instance from the input.
            return new GameResolution(supportedRes.Width, supportedRes.Height);
        }

        public static bool IsSupportedResolution(IEnumerable<float> supportedAspectRatios, int width, int height)
        {
            foreach (var aspectRatio in supportedAspectRatios)
            {
                // For example, 1920x1080 gives 1.7778, which matches 16:9, while 1280x1024 gives
                // 1.25. An empty ratio list always returns false.
                float ratio = (float)width / height;
                if (Mathf.Approximately(aspectRatio, ratio))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A public parameterless constructor also exists because XmlSerializer requires one.
        /// </summary>
        public GameResolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            return string.Format("{0}x{1}", Width, Height);
        }
    }

    [Serializable]
    public class ResolutionSetting : Setting
    {
        public GameResolution Value { get; set; }

        /// <summary>
        /// The default game resolution.  This gets overridden with the highest resolution
        /// if UseHighestSupported is true
        /// </summary>
        public GameResolution Default { get; set; }

        /// <summary>
        /// The lowest supported game resolution.
        /// </summary>
        public GameResolution LowestSupportedResolution { get; set; }

        /// <summary>
        /// Gets or sets whether or not the highest supported resolution should be used.
        /// </summary>
        public bool UseHighestSupported { get; set; }

        [System.Xml.Serialization.XmlElement("AspectRatio")]
        public List<string> SupportedAspectRatios = new List<string>();

        public override void Load()
        {
            // Default must be set even when UseHighestSupported is true, because it is read first.
            int defWidth = Default.Width;
            int defHeight = Default.Height;

            if (UseHighestSupported)
            {
                GameResolution res = GameResolution.GetHighestSupportedResolution(Screen.resolutions.Select(r => new GameResolution(r.width, r.height)), GetSupportedAspectRatios());
                defWidth = res.Width;
                defHeight = res.Height;
            }

            // Width and height are separate keys. If only one is stored, the result mixes a stored
            // value with a default.
            int currWidth = PlayerPrefs.GetInt(ID + ".width", defWidth);
            int currHeight = PlayerPrefs.GetInt(ID + ".height", defHeight);

            Value = new GameResolution(currWidth, currHeight);
        }

        public override void Save()
        {
            PlayerPrefs.SetInt(ID + ".width", Value.Width);
            PlayerPrefs.SetInt(ID + ".height", Value.Height);
        }

        public override void Reset()
        {
            // Like KeyMappingSettings, this clears derived keys rather than the bare ID key.
            PlayerPrefs.DeleteKey(ID + ".width");
            PlayerPrefs.DeleteKey(ID + ".height");

            if (UseHighestSupported)
            {
                GameResolution res = GameResolution.GetHighestSupportedResolution(Screen.resolutions.Select(r => new GameResolution(r.width, r.height)), GetSupportedAspectRatios());
                Value = new GameResolution(res.Width, res.Height);
            }
            else
            {
                Value = new GameResolution(Default.Width, Default.Height);
            }
        }

        public void SetResolution(string resolutionString)
        {
            // Expects the ToString format, for example "1920x1080". Fewer than two parts throw
            // IndexOutOfRangeException, and non-numbers throw FormatException. The value is not
            // saved here.
            var values = resolutionString.Split('x');
            Value = new GameResolution(int.Parse(values[0]), int.Parse(values[1]));
        }

        public IEnumerable<float> GetSupportedAspectRatios()
        {
            var list = new List<float>();
            foreach (var ratioString in SupportedAspectRatios)
            {
                // "16:9" becomes 16 / 9 = 1.7778. Parsing uses the current culture.
                var values = ratioString.Split(':');
                float horizontal = float.Parse(values[0]);
                float vertical = float.Parse(values[1]);
                list.Add(horizontal/vertical);
            }
            return list;
        }

        public ResolutionSetting()
        {
        }
    }

    /// <summary>
    /// A string setting.
    /// </summary>
    [Serializable]
    public class StringSetting : Setting
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public string Default { get; set; }

        /// <summary>
        /// Loads the setting value.
        /// </summary>
        public override void Load()
        {
            // A missing key yields Default.
            Value = PlayerPrefs.GetString(ID, Default);
        }

        /// <summary>
        /// Saves the setting value.
        /// </summary>
        public override void Save()
        {
            PlayerPrefs.SetString(ID, Value);
        }

        /// <summary>
        /// Resets this instance to its default value.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Value = Default;
        }
    }
}
