/*
 * Abstract pop list base whose subclasses implement the selection, its change callback, adding
 * items, reset and an item existence check.
 */
using WELRENIX.Main;

namespace WELRENIX.GUI.Objects
{
	/// <summary>
	/// WELRENIX pop list.
	/// </summary>
	public abstract class WelrenixPopList : WelrenixBase
	{
		#region Properties

		public abstract Callback<string> OnSelectionChanged { get; set; }

		public abstract string Selection { get; set; }

		#endregion Properties

		// --Member functions
		public abstract bool AddItem(string itemName);
		public abstract void Reset();
		public abstract bool DoesItemExist( string item );
	}

}
