using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.GameData.Serializables;

namespace WELRENIX.TransitionSystem
{
    /// <summary>
    /// One way of playing a transition: the BaseTransition prefab in Resources and the sounds
    /// played with its intro and outro.
    /// </summary>
    public class TransitionInfo
    {
        public string Transition;
        public string IntroSound;
        public string OutroSound;
        public float Volume = 1.0f;
    }

    /// <summary>
    /// A named transition. Retro is used instead of Normal when retro graphics are on.
    /// </summary>
    public class TransitionDefinition
    {
        [XmlAttribute("id")]
        public string ID;
        public TransitionInfo Normal;
        public TransitionInfo Retro;
    }

    /// <summary>
    /// XML root of the transition definitions.
    /// </summary>
    [XmlRoot]
    public class TransitionDefinitionContainer : IContainer
    {
        [XmlElement("TransitionDefinition")]
        public List<TransitionDefinition> TransitionDefinitions = new List<TransitionDefinition>();
    }
}
