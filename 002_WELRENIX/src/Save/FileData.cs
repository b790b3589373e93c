namespace WELRENIX.Save
{
    using System;
    using System.IO;

    /// <summary>
    /// Convenience class for storing file related information. This class mimics the FileInfo system class, but is more accessible.
    /// </summary>
    public class FileData
    {
        /// <summary> The name of the file, minus extension and full path. </summary>
        private string m_fileName;

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        //#############################
        /// <summary> The file's directory. </summary>
        private string m_directory;

        /// <summary>
        /// Gets or sets the directory.
        /// </summary>
        /// <value>The directory.</value>
        public string Directory
        {
            get { return m_directory; }
            set { m_directory = value; }
        }

        //#############################
        /// <summary>
        /// Gets the name of the full.
        /// </summary>
        /// <value>The name of the full.</value>
        public string FullName
        {
            // FileName holds no extension, so this appends Extension: Autosave plus .welrenix gives
            // Autosave.welrenix.
            get { return FileName + Extension; }
        }

        //#############################
        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <value>The full path.</value>
        public string FullPath
        {
            // Directory must be set, because Path.Combine throws on a null argument.
            get { return Path.Combine(Directory, FullName); }
        }

        //#############################
        /// <summary> The file extension. </summary>
        private string m_extension;

        /// <summary>
        /// Gets or sets the extension.
        /// </summary>
        /// <value>The extension.</value>
        public string Extension
        {
            get { return m_extension; }
            set { m_extension = value; }
        }

        //#############################
        /// <summary> The timestamp of the last modify date. </summary>
        private DateTime m_lastModified;

        /// <summary>
        /// Gets or sets the last modified timestamp.
        /// </summary>
        /// <value>The last modified.</value>
        public DateTime LastModified
        {
            get { return m_lastModified; }
            set { m_lastModified = value; }
        }

        //#############################
        /// <summary>
        /// Initializes a new instance of the <see cref="WELRENIX.Save.FileData"/> class.
        /// </summary>
        public FileData()
        {

        }

        //#############################
        /// <summary>
        /// Initializes a new instance of the <see cref="WELRENIX.Save.FileData"/> class using a filepath.
        /// </summary>
        /// <param name="fullPath">Full path.</param>
        public FileData(string fullPath, string extension = ".welrenix")
        {
            var file = new FileInfo(fullPath);
            // For a path that does not exist, every field keeps its default: null strings and
            // DateTime.MinValue.
            if (file.Exists)
            {
                // Replace removes every occurrence of the extension, not just the trailing one.
                // Extension is read from the file itself, so it may differ from the parameter.
                // Example: save.welrenix gives FileName save and Extension .welrenix.
                this.FileName = file.Name.Replace(extension, "");
                this.Directory = file.DirectoryName;
                this.Extension = file.Extension;
                this.LastModified = file.LastWriteTime;
            }
        }
    }
}
