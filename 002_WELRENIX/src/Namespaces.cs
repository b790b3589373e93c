// Namespaces of the framework that scripts import but that hold no type in this part of the
// program; declaring them lets those using directives bind.
namespace WELRENIX.AG { }
namespace WELRENIX.Assets { }
namespace WELRENIX.Audio { }
namespace WELRENIX.CharPowers { }
namespace WELRENIX.Collections { }
namespace WELRENIX.Controls { }
namespace WELRENIX.Dialog { }
namespace WELRENIX.GameData.Assets.Animations { }
namespace WELRENIX.GameData.NewItems { }
namespace WELRENIX.GameData.XmlManagement { }
namespace WELRENIX.GUI.Serializer.Objects { }
namespace WELRENIX.GUI.Windows.States { }
namespace WELRENIX.InputHandlers.Events { }
namespace WELRENIX.Inventory { }
namespace WELRENIX.ItemSystem { }
namespace WELRENIX.Persistent { }
namespace WELRENIX.Script { }
namespace WELRENIX.Serialization { }
namespace WELRENIX.Sprite { }
namespace WELRENIX.Stage { }
namespace WELRENIX.State { }
namespace WELRENIX.Stats { }
namespace WELRENIX.Steam { }
namespace WELRENIX.Utility.Extensions { }
