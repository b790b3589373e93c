/*
 * Marker attribute; GameDataLoader collects marked types, subclasses included, as serializer extra
 * types.
 */
using System;


namespace WELRENIX.GameData
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
	public class GameDataSerializableAttribute : Attribute
	{
	}
}
