using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// One state of an item or a scene: how it is named and shown, and the interactions it offers
    /// while it is in this state.
    /// </summary>
    public abstract class ObjectState
    {
        #region Members
        [XmlAttribute("id")]
        public string ID;

        /// <summary>
        /// The ID of the item or scene that owns this state, set when the data is loaded.
        /// </summary>
        [XmlIgnore]
        public string ObjectID { get; set; }

        /// <summary>
        /// The noun used for #1 and #2 in messages; Proper names take no article.
        /// </summary>
        public string Name = "";
        public bool Proper = false;

        /// <summary>
        /// The text shown by Examine when no Examine interaction is defined.
        /// </summary>
        public string Description = "";

        /// <summary>
        /// The CommandType name run on a double-click; None runs nothing.
        /// </summary>
        public string DoubleClickCommand = "None";

        /// <summary>
        /// Whether the object can be chosen as the first object of a two-object command.
        /// </summary>
        public bool Selectable = true;

        /// <summary>
        /// How much light the object adds to the room while it is in this state.
        /// </summary>
        public int LightValue = 0;

        [XmlElement("Audio")]
        public List<SceneAudio> Audio = new List<SceneAudio>();

        [XmlElement("Type")]
        public List<string> Types = new List<string>();

        [XmlElement("ScriptFunction")]
        public List<ScriptFunction> ScriptFunctions = new List<ScriptFunction>();

        [XmlElement("Interaction")]
        public List<Interaction> Interactions = new List<Interaction>();
        #endregion

        #region Methods
        public ScriptFunction GetScriptFunction(string id)
        {
            return ScriptFunctions.Find(f => f.ID == id);
        }

        /// <summary>
        /// The first interaction for a command on this object alone (no activator and no type).
        /// </summary>
        public Interaction GetInteractionByType(string command)
        {
            return Interactions.Find(i => i.Command == command && string.IsNullOrEmpty(i.Activator) && string.IsNullOrEmpty(i.ActivatorType));
        }

        /// <summary>
        /// Interactions whose activator is the item that owns the primary state ("self" is such an
        /// item), limited to the activator state when one is given.
        /// </summary>
        public List<Interaction> GetInteractionWithItem(string command, ObjectState primary)
        {
            return Interactions.FindAll(i => i.Command == command && i.Activator == primary.ObjectID &&
                (string.IsNullOrEmpty(i.ActivatorState) || i.ActivatorState == primary.ID));
        }

        /// <summary>
        /// Interactions without an activator whose activator type is one of the primary state's types.
        /// </summary>
        public List<Interaction> GetInteractionWithItemType(string command, ObjectState primary)
        {
            return Interactions.FindAll(i => i.Command == command && string.IsNullOrEmpty(i.Activator) &&
                !string.IsNullOrEmpty(i.ActivatorType) && primary.Types.Contains(i.ActivatorType));
        }

        /// <summary>
        /// Interactions whose activator is "anyitem".
        /// </summary>
        public List<Interaction> GetInteractionWithAnyItem(string command)
        {
            return Interactions.FindAll(i => i.Command == command && i.Activator == "anyitem");
        }

        /// <summary>
        /// The problems of the interactions and script functions; empty when all is well.
        /// </summary>
        public virtual List<string> SanityCheck()
        {
            List<string> errors = new List<string>();
            foreach (Interaction interaction in Interactions)
                errors.AddRange(interaction.SanityCheck());
            foreach (ScriptFunction function in ScriptFunctions)
                errors.AddRange(function.SanityCheck());
            return errors;
        }
        #endregion
    }
}
