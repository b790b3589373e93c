/*
 * Root for the scene file: the default scene state plus one Scene per Scene element. SanityCheck
 * starts its list with a header line, so the list is never empty, even when every scene passes.
 */
using System.Collections.Generic;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    [XmlRoot]
	public class SceneContainer : IContainer
	{
		[XmlElement("SceneDefaults")] public DefaultSceneState SceneDefaults = new DefaultSceneState();
		[XmlElement("Scene")] public List<Scene> Scenes = new List<Scene>();
		public List<string> SanityCheck()
		{
			List<string> warnings = new List<string>();
			warnings.Add("*****SceneContainer*****");
			foreach (Scene scene in Scenes)
				warnings.AddRange(scene.SanityCheck());
			return warnings;
		}
	}
}
