using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
  /// <summary>
  /// This class represents a single Item that can exist within the game. It can
  /// be used in inventories, placed in a room for the player to pick up, or used
  /// as input for a puzzle.
  /// </summary>
  public class Item
  {
    #region Members
    /// <summary>
    /// The unique identifier for this Item. No other Item can share this ID.
    /// </summary>
    [XmlAttribute("id")]
    public string ID;

    /// <summary>
    /// Data applied to a character wearing this Item. Only used when the InventoryCategory
    /// property is set to "equip"
    /// </summary>
    public EquipData Equip;

    /// <summary>
    /// A list of states that this Item is in at different times during the game.This State
    /// contains data that could indicate that the player has opened a container in their
    /// inventory, or a door that requires a key has been unlocked.
    /// </summary>
    [XmlElement("State")]
    public List<ItemState> States;

    /// <summary>
    /// The category this Item should be classified under in an inventory. Choices
    /// are <b>default</b>, key, <b>equip</b>, mission, pill, and device.
    /// </summary>
    public string InventoryCategory = "default";

    /// <summary>
    /// The identifier that points to the image used to show this Item in the
    /// inventory screen.
    /// </summary>
    public string InventoryImage = "";
    #endregion

    #region Methods
    /// <summary>
    /// Finds the state with the given identifier
    /// </summary>
    /// <param name="stateID">The identifier of the state</param>
    /// <returns>The matching state, or null when there is none</returns>
    public ItemState GetState(string stateID)
    {
      // States must be non-null; there is no guard here.
      foreach (ItemState state in States)
      {
        // The first match wins if IDs repeat, and the comparison is case-sensitive.
        if (state.ID == stateID)
          return state;
      }

      return null;
    }

    /// <summary>
    /// makes sure all states are valid
    /// </summary>
    /// <returns>An empty list when everything is okay, a list of error messages if theres a problem</returns>
    public List<string> SanityCheck()
    {
      List<string> errors = new List<string>();

      foreach (ItemState state in States)
        errors.AddRange(state.SanityCheck());

      // Item messages are indented under a header with this item's ID, and a blank line ends the
      // group. A clean item adds nothing.
      if (errors.Count > 0)
      {
        for (int i = 0; i < errors.Count; i++)
          errors[i] = "    " + errors[i];

        errors.Insert(0, "Item " + this.ID + " failed the sanity check");
        errors.Add("");
      }

      return errors;
    }

    #endregion

  }
}
