/*
 * Loads a prefab from Unity Resources and creates an instance of it in the scene. A
 * NodePositionFinder on the new object handles placement when present; otherwise the object is
 * moved next to the scene item the interaction targets.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using WELRENIX.GameData;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility;
using WELRENIX.EventSystem;
using WELRENIX.Inventory;


namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Action which loads a prefab and places it at a specified node.
    /// </summary>
    public class SpawnItem : Action
    {
        [XmlElement("Name")]
        public string PrefabName = string.Empty;
        /// <summary>
        /// Passed to NodePositionFinder.FindNode and unused when the spawned object has no such
        /// component.
        /// </summary>
        public int Index = 1;
        [XmlElement("Path")]
        public string ResourcesPath = string.Empty;

        public override void Execute( InteractionData interactionData )
        {
            // Path.Combine can produce backslashes on Windows, so separators are turned into
            // forward slashes before Resources.Load. Example: Path "Props" and Name "Lamp" give
            // "Props/Lamp".
            string fullPrefabPath = Path.Combine( ResourcesPath, PrefabName );
            string prefabPath = fullPrefabPath.Replace( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
            var prefab = UnityEngine.Resources.Load(prefabPath) as UnityEngine.GameObject;
            if (prefab == null)
            {
                Debugger.LogFormat(Debugger.Severity.Error, "Failed to load prefab named {0} under path {1}.", PrefabName, ResourcesPath);
            }
            else
            {
                var thisObject = UnityEngine.Object.Instantiate( prefab ) as UnityEngine.GameObject;
                // Resetting the name removes the "(Clone)" suffix that Instantiate adds.
                thisObject.name = prefab.name;
                var nodeFinder = thisObject.GetComponent<NodePositionFinder>();
                if ( nodeFinder != null )
                {
                    nodeFinder.FindNode( Index );
                }
                else
                {
                    // Flipped selects the primary item instead of the secondary one as the
                    // placement target.
                    var targetID = ( interactionData.Flipped ) ?
                        interactionData.PrimaryItem :
                        interactionData.SecondaryItem;

                    if ( !String.IsNullOrEmpty( targetID ) )
                    {
                        var sceneItem = GetTargetWelrenixItem<WelrenixSceneItem>( targetID );
                        if ( sceneItem != null )
                        {
                            var itempPos = sceneItem.transform.position;
                            // The spawned object keeps the target's x and y and sits 0.1 lower on
                            // z.
                            thisObject.transform.position = new UnityEngine.Vector3( itempPos.x, itempPos.y, itempPos.z - 0.1f );
                        }
                    }
                }
            }
        }
    }
}
