namespace WELRENIX.Save
{
    using System;
    using System.IO;
    using System.Collections.Generic;

    /// <summary>
    /// Provides convenience methods for managing game saves.
    /// </summary>
    public class SaveManager
    {
        /// <summary> Handle to the singleton instance. </summary>
        private static readonly SaveManager m_instance = new SaveManager();

        /// <summary> Full path to the save game directory. </summary>
        private string m_savePath;

        /// <summary>
        /// Gets the save path.
        /// </summary>
        /// <value>The save path.</value>
        public string SavePath
        {
            get { return m_savePath; }
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static SaveManager Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="WELRENIX.Save.SaveManager"/> class from being created.
        /// </summary>
        private SaveManager()
        {
            // The save folder is two fixed subfolders under the user's Documents folder. This runs
            // once, when the singleton is created, so the directory exists from then on unless
            // creating it failed.
            m_savePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "Evvobex");
            m_savePath = Path.Combine(m_savePath, "Shadowgate");

            if (!Directory.Exists(m_savePath))
                CreateSaveDirectory();
        }

        //###############################################
        /// <summary>
        /// Creates the save directory.
        /// </summary>
        public void CreateSaveDirectory()
        {
            // A failure is logged and swallowed. Callers then find no directory, and GetSaveFiles
            // returns an empty list.
            try
            {
                var info = Directory.CreateDirectory(m_savePath);
                Debugger.LogFormat(Debugger.Severity.Info, "Directory {0} created.", info.FullName);
            }
            catch (Exception ex)
            {
                Debugger.LogFormat(Debugger.Severity.Info, "Failed to create directory at {0}.", m_savePath);
                Debugger.LogException(ex);
            }
        }

        //###############################################
        /// <summary>
        /// Deletes the specified save. Call SaveMenu.Refresh afterwards to update the listing in the game.
        /// </summary>
        /// <param name="save">Save.</param>
        public void DeleteSave(GameSave save)
        {
            if (save != null)
            {
                save.Delete();
            }
        }

        //###############################################
        /// <summary>
        /// Gets a specific save file by its id.
        /// </summary>
        /// <returns>The save file.</returns>
        /// <param name="fileID">File id.</param>
        public GameSave GetSaveFile(string fileID)
        {
            // Rebuilds the full listing on every call, without thumbnails, and compares IDs with
            // exact string equality. Returns null when nothing matches.
            var saveFiles = GetSaveFiles();

            foreach (var slot in saveFiles)
            {
                if (slot.ID == fileID)
                {
                    return slot;
                }
            }

            Debugger.LogFormat(Debugger.Severity.Warning, "Unable to find a game save with the id {0} at path {1}.", fileID, m_savePath);

            return null;
        }

        //###############################################
        /// <summary>
        /// Gets a list of save files.
        /// </summary>
        /// <returns>The save files.</returns>
        public List<GameSave> GetSaveFiles()
        {
            return GetSaveFiles(false);
        }

        //###############################################
        /// <summary>
        /// Gets a list of save files.
        /// </summary>
        /// <param name="loadThumbnails">If set to <c>true</c> thumbnails will be loaded the resulting GameSave.</param>
        /// <returns>The save files.</returns>
        public List<GameSave> GetSaveFiles(bool loadThumbnails)
        {
            try
            {
                if (System.IO.Directory.Exists(m_savePath))
                {
                    var saveGames = System.IO.Directory.GetFiles(m_savePath);
                    var gameSaves = new List<GameSave>();

                    foreach (var save in saveGames)
                    {
                        // This is a substring test, so any path containing .welrenix anywhere is
                        // listed, not only names ending in it.
                        if (save.Contains(".welrenix"))
                        {
                            gameSaves.Add(new GameSave(save, loadThumbnails));
                        }
                    }

                    return gameSaves;
                }
                else
                {
                    return new List<GameSave>();
                }
            }
            catch (Exception ex)
            {
                // Any failure while listing, including one thrown by a single GameSave
                // constructor, discards the whole result and returns an empty list.
                Debugger.LogException(ex);
                return new List<GameSave>();
            }
        }
    }
}
