using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
  /// <summary>
  /// A container used to store many different Item objects within one XML file
  /// </summary>
  [XmlRoot]
  public class ItemContainer : IContainer
  {
    /// <summary>
    /// A list of Items
    /// </summary>
    [XmlArray]
    public List<Item> Items = new List<Item>();

    /// <summary>
    /// The header line is always added, so the result is never empty, even when every item passes.
    /// </summary>
    public List<string> SanityCheck()
    {
      List<string> errors = new List<string>();

      errors.Add("*****ItemContainer*****");

      foreach (Item item in Items)
        errors.AddRange(item.SanityCheck());

      return errors;
    }
  }
}
