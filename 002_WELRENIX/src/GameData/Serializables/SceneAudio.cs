/*
 * Holds one audio entry's name, volume, retro flag and tag as XML attributes, with constructors to
 * build an entry in code or to copy another entry field by field.
 */
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    public class SceneAudio
    {
        [XmlAttribute("name")] public string Name;
        [XmlAttribute("volume")] public float Volume;
        [XmlAttribute("retro")] public bool Retro = false;
        [XmlAttribute("tag")] public string Tag = "";

        public SceneAudio() { }

        /// <summary>
        /// Tag keeps its empty default here, while the copy constructor carries Tag over as well.
        /// </summary>
        public SceneAudio(string name, float volume = 1.0f, bool retro = false)
        {
            Name = name;
            Volume = volume;
            Retro = retro;
        }

        // copy constructor
        public SceneAudio(SceneAudio original)
        {
            Name = original.Name;
            Volume = original.Volume;
            Retro = original.Retro;
            Tag = original.Tag;
        }

        public override string ToString()
        {
            // Formats as "name - volume - retro - tag"; for example, a default entry named music
            // gives "music - 1 - False - ".
            return string.Format("{0} - {1} - {2} - {3}", new object[] { Name, Volume, Retro, Tag });
        }
    }
}
