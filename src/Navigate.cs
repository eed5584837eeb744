/*
 * Walks a directory tree depth-first and reports, through two optional callbacks, each directory
 * it visits and the names of the files in it that match a wildcard pattern.
 */
using System;
using System.IO;

namespace MT4Q2
{
    class Navigate
    {
        //----< delegates used to report directories and files found >-----

        public Action<string> dirEventDelegate;
        public Action<string> fileEventDelegate;

        //----< recursively search directory tree for matching files >-----

        public void Search(string path, string fileToFind)
        {
            // An exception ends the search of this directory and its subtree only, because each
            // recursive call has its own try, so the parent goes on with sibling directories.
            try
            {
                if (dirEventDelegate != null)
                {
                    dirEventDelegate(path);
                }
                if (fileEventDelegate != null)
                {
                    // Files are matched only in the current directory, and subdirectories get
                    // their own pass through the recursion below.
                    string[] fs = Directory.GetFiles(path, fileToFind);
                    foreach (string f in fs)
                    {
                        // Only the bare file name is reported, so the caller cannot tell which
                        // directory it came from.
                        fileEventDelegate(Path.GetFileName(f));
                    }
                }
                string[] dirs = Directory.GetDirectories(path);
                foreach (string s in dirs)
                {
                    Search(s, fileToFind);
                }
            }
            catch
            {
                // normally would log this
            }
        }
    }
}
