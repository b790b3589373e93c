/*
 * Root for saved scene data: one SceneData entry per SceneData element, each pairing a scene ID
 * with that scene's state ID.
 */
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    [XmlRoot]
    public class SceneDataContainer : IContainer
    {
        [XmlElement("SceneData")]
        public List<SceneData> SavedSceneData = new List<SceneData>();
    }
}
