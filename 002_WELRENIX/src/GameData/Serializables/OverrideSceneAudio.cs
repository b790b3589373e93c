/*
 * Hands its SceneAudio entries, read from repeated SceneAudio elements, to SceneAudioManager as
 * overrides for the current scene audio.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.GameData;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Sound;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which overrides the audio of the current scene.
    /// </summary>
    public class OverrideSceneAudio : Action
    {
        [XmlElement("SceneAudio")]
        public List< SceneAudio > Overrides = new List< SceneAudio >();

        public override void Execute( InteractionData interactionData )
        {
            SceneAudioManager.Instance.SetSceneAudioOverrides( Overrides );
        }
    }
}
