// Stands in for ManagedSteam's interfaces to the Steam friends, stats and user APIs (never
// implemented: Steam.Initialize always fails).
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public interface IFriends
	{
		event CallbackEvent<GameOverlayActivated> GameOverlayActivated;

		void ActivateGameOverlay(OverlayDialog dialog);
	}

	public interface IStats
	{
		event CallbackEvent<UserStatsReceived> UserStatsReceived;
		event CallbackEvent<UserStatsStored> UserStatsStored;
		event ResultEvent<GlobalStatsReceived> GlobalStatsReceived;

		bool RequestCurrentStats();
		ulong RequestGlobalStats(int historyDays);
		GetGlobalStatLongResult GetGlobalStatLong(string name);
		bool SetStat(string name, int data);
		bool SetAchievement(string name);
		bool ClearAchievement(string name);
		bool StoreStats();
	}

	public interface IUser
	{
		SteamID GetSteamID();
		UserHasLicenseForAppResult UserHasLicenseForApp(SteamID steamID, AppID appID);
	}
}
