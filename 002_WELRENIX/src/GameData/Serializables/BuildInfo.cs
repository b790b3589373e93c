/*
 * Serializable build version record; the copy constructor fills a new instance field by field from
 * an existing one.
 */
using WELRENIX.Main;
using System;

namespace WELRENIX.GameData.Serializables
{
    [Serializable]
    public class BuildInfo : IContainer
    {
        public string VersionMajor = string.Empty;
        public string VersionMinor = string.Empty;
        public string VersionChangelist = string.Empty;
        public string DevelopmentBuild = "";
        public uint SteamAppID = 0;
       
        public BuildInfo() {}

        /// <summary>
        /// A null original, or a null version string inside it, throws NullReferenceException.
        /// </summary>
        public BuildInfo(BuildInfo original)
        {
            VersionMajor = original.VersionMajor.Substring(0);
            VersionMinor = original.VersionMinor.Substring(0);
            VersionChangelist = original.VersionChangelist.Substring(0);
            DevelopmentBuild = original.DevelopmentBuild;
            SteamAppID = original.SteamAppID;
        }
    }
}
