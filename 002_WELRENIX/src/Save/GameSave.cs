/*
 * Describes one save file: the constructor reads ID, player, location, play time, difficulty and
 * turn count from the file name and can load a PNG thumbnail stored beside it under the same ID.
 * ToString builds a name in the same dash-separated layout that ParseFileName reads, and Delete
 * removes the files and releases the texture.
 */
#region Using Directives

using System;
using System.IO;
using UnityEngine;

#endregion

namespace WELRENIX.Save
{
    /// <summary>
    /// Save associated with the save slot in the load and save menu
    /// </summary>
    public class GameSave
    {

        #region Properties

        public string ID { get; set; }

        public string Player { get; set; }

        public string Location { get; set; }

        public string Difficulty { get; set; }

        public PlayTime TotalPlayTime { get; set; }

        public int Turns { get; set; }

        public FileData Info { get; set; }

        public Texture2D Thumbnail { get; set; }

        public FileData ThumbnailInfo { get; private set; }

        #endregion

        #region Constructor

        public GameSave()
        {
        }

        public GameSave(string fullPath, bool loadThumbnail)
        {
            Info = new FileData(fullPath, ".welrenix");
            ParseFileName(Info.FileName);

            if (loadThumbnail)
            {
                try
                {
                    // A missing or unreadable thumbnail is logged and leaves Thumbnail null; the
                    // save itself still loads.
                    string thumbnailPath = Path.Combine(Info.Directory, ID + ".png");
                    ThumbnailInfo = new FileData(thumbnailPath, ".png");
                    var bytes = File.ReadAllBytes(ThumbnailInfo.FullPath);
                    if (bytes != null)
                    {
                        // The 1x1 size is only a starting size; LoadImage replaces it with the
                        // image's own dimensions.
                        Thumbnail = new Texture2D(1, 1);
                        Thumbnail.LoadImage(bytes);
                        Thumbnail.Apply();
                    }
                }
                catch (Exception e)
                {
                    Debugger.LogException(e);
                }
            }            
        }

        /// <summary>
        /// Texture2D is a Unity object, so it is destroyed explicitly rather than left to garbage
        /// collection.
        /// </summary>
        public void Cleanup()
        {
            if (Thumbnail != null)
            {
                UnityEngine.Object.Destroy(Thumbnail);
                Thumbnail = null;
            }
        }

        #endregion

        #region Overridden Methods

        public override string ToString()
        {
            // Spaces in the location become dots so that ParseFileName can split the middle part
            // on spaces.
            return string.Format("{0} - {1} {2} {3} - {4} - {5}", ID, Player, Location.Replace(' ', '.'), TotalPlayTime, Difficulty, Turns);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Expects ID - Player Location Time - Difficulty, optionally followed by - Turns; for
        /// example 4 - Hero Old.Mill T - Hard - 12 gives ID 4, location Old Mill, difficulty Hard
        /// and 12 turns, with T handed to PlayTime. Without a fourth part Turns is -1. Fewer than
        /// three dash parts, or fewer than three words in the middle part, throw
        /// IndexOutOfRangeException outside the thumbnail's try block.
        /// </summary>
        private void ParseFileName(string fileName)
        {
            var split = fileName.Split('-');
            ID = split[0].Trim();

            var split2 = split[1].Trim().Split(' ');
            Player = split2[0].Trim();
            Location = split2[1].Trim().Replace('.', ' ');
            TotalPlayTime = new PlayTime(split2[2].Trim());

            Difficulty = split[2].Trim();
            if (split.Length >= 4)
            {
                Turns = int.Parse(split[3].Trim());
            }
            else
            {
                Turns = -1;
            }
        }

        #endregion

        public void Delete()
        {
            if (Info != null && !string.IsNullOrEmpty(Info.FullPath))
            {
                File.Delete(Info.FullPath);
                Info = null;
            }

            // The thumbnail file is deleted only if its texture was loaded.
            if (Thumbnail != null && ThumbnailInfo != null && !string.IsNullOrEmpty(ThumbnailInfo.FullPath))
            {
                File.Delete(ThumbnailInfo.FullPath);
                ThumbnailInfo = null;
            }

            TotalPlayTime = null;
            Cleanup();
        }
    }
}
