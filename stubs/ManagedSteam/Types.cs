// Stands in for ManagedSteam's value types (SteamTypes), callback data (CallbackStructures) and
// exceptions (Exceptions), as far as the game names them.
using System;
using ManagedSteam.SteamTypes;

namespace ManagedSteam.SteamTypes
{
	public struct AppID
	{
		public ulong AsUInt64 { get; }
	}

	public struct GameID
	{
		/// <summary>
		/// AsUInt64 has no backing field in this stub, so it always reads 0, unlike ManagedSteam,
		/// where a GameID carries the game's 64-bit ID.
		/// </summary>
		public ulong AsUInt64 { get; }
	}

	public struct SteamID
	{
	}

	public struct GetGlobalStatLongResult
	{
		public long longSender;
	}

	public enum Result
	{
		OK = 1,
	}

	public enum UserHasLicenseForAppResult
	{
	}
}

namespace ManagedSteam.CallbackStructures
{
	public struct GameOverlayActivated
	{
		public bool Active;
	}

	public struct UserStatsReceived
	{
		public GameID GameID;
		public Result Result;
	}

	public struct UserStatsStored
	{
		public GameID GameID;
		public Result Result;
	}

	public struct GlobalStatsReceived
	{
		public GameID GameID;
		public Result Result;
	}
}

namespace ManagedSteam.Exceptions
{
	public class SteamInitializeFailedException : Exception
	{
		public SteamInitializeFailedException(string message) : base(message)
		{
		}
	}

	public class AlreadyLoadedException : Exception
	{
	}

	public class SteamInterfaceInitializeFailedException : Exception
	{
	}
}
