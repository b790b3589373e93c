using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// The SceneDefaults element: what SceneState.Initialize gives a scene state that leaves these
    /// out. Each handler is an empty group unless the data sets it.
    /// </summary>
    public class DefaultSceneState
    {
        public ActionGroup Enter = new ActionGroup();
        public ActionGroup Exit = new ActionGroup();
        public ActionGroup OnTurn = new ActionGroup();
        public ActionGroup BeforeInteraction = new ActionGroup();

        [XmlElement("Audio")]
        public List<SceneAudio> Audio = new List<SceneAudio>();
    }
}
