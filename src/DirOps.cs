using System;
using System.IO;
using System.Collections.Generic;

namespace ObdeNo.MxAppToolbox
{
    /// <summary>
    /// Directory and file helper operations.
    /// </summary>
    public class DirOps
    {
        /// <summary>
        /// Delete all files that match the specified wildcard pattern.
        /// return error string if something bad happens.
        /// </summary>
        public static string DeleteMatchingFiles(string path, string pattern)
        {
            // Empty on success; otherwise the first exception message, and files before the
            // failure are already deleted.
            string result = "";
            try
            {
                // strip trailing \ if any, but keep a root such as C:\ whole
                if (path[path.Length-1] == '\\' && path != Path.GetPathRoot(path))
                {
                    // A null or empty path throws here and comes back as the error string.
                    path = path.Remove(path.Length-1);
                }   
                DirectoryInfo di = new DirectoryInfo(path);
                FileInfo[] fi = di.GetFiles(pattern);
                foreach (FileInfo f in fi)
                {
                    // Deletion stops at the first file that cannot be deleted, so the rest are
                    // left in place.
                    f.Delete();
                }
            }
            catch(Exception e)
            {
                result = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Unlike DeleteMatchingFiles, errors here are not caught: an empty path or an unreadable
        /// folder throws to the caller.
        /// </summary>
        public static FileInfo[] GetFilesInDirectoryTree(string filePath)
        {
            // strip trailing \ if any, but keep a root such as C:\ whole
            if (filePath[filePath.Length-1] == '\\' && filePath != Path.GetPathRoot(filePath))
            {
                filePath = filePath.Remove(filePath.Length-1);
            }
            List<FileInfo> list = new List<FileInfo>();
            RecurseDirectoryTree(list, filePath);
            FileInfo[] result = new FileInfo[list.Count];
            list.CopyTo(result);
            return result;
        }
       

        private static void RecurseDirectoryTree(List<FileInfo> list, string filePath)
        {
            DirectoryInfo di = new DirectoryInfo(filePath);
            // Files come after the contents of any subfolder listed before them, so the order is
            // depth-first, not grouped by folder.
            FileSystemInfo[] fsia = di.GetFileSystemInfos();
            foreach (FileSystemInfo fsi in fsia)
            {
                // if its a directory, we recurse
                if (fsi is DirectoryInfo)
                {
                    // No guard against junction loops; a cyclic reparse point recurses until the
                    // stack overflows.
                    RecurseDirectoryTree(list, fsi.FullName);
                }
                // but regardless, we keep track of files
                FileInfo fsf = fsi as FileInfo;
                if (fsf != null)
                {
                    list.Add(fsf);
                }
            }
        }
    }
}
