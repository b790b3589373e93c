// Stands in for ManagedSteam's Steam (Steam, a sign-in and licence service): it always refuses, as
// with no Steam client running, so no instance ever exists.
using System;
using ManagedSteam.Exceptions;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public delegate void CallbackEvent<T>(T value);

	public delegate void ResultEvent<T>(T value, bool ioFailure);

	public enum OverlayDialog
	{
		Friends,
	}

	public sealed class Steam
	{
		public delegate void ExceptionDelegate(Exception e);

		private Steam()
		{
		}

		/// <summary>
		/// Always fails: there is no Steam client to connect to.
		/// </summary>
		public static Steam Initialize()
		{
			throw new SteamInitializeFailedException("The Steam client is not running.");
		}

		/// <summary>
		/// Always true: without the Steam client, Steam asks for the game to be started through it.
		/// </summary>
		public static bool RestartAppIfNecessary(uint appId)
		{
			return true;
		}

		public event ExceptionDelegate ExceptionThrown
		{
			add { }
			remove { }
		}

		public AppID AppID { get; }

		public IFriends Friends { get; }

		public IStats Stats { get; }

		public IUser User { get; }

		public void Update()
		{
		}

		public void Shutdown()
		{
		}

		public void ReleaseManagedResources()
		{
		}
	}
}
