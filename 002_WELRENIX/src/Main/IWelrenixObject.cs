using UnityEngine;
using System;

namespace WELRENIX.Main
{
	/// <summary>
	/// Base interface for all new WELRENIX Objects.
	/// </summary>
	public interface IWelrenixObject
	{
        /// <summary>
        /// Every engine object carries a name and an on/off switch.
        /// </summary>
        String Name { get; set; }

	    bool Enabled { get; set; }
	}
}
