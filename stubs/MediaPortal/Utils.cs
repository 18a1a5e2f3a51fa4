// Stand-in for MediaPortal's utilities and its sound device: a sound is not played, only named on the printed screen.
using System.Collections.Generic;
using System.IO;

namespace MediaPortal.Util
{
    public static class Utils
    {
        public static readonly List<string> PlayedSounds = new List<string>();

        /// <summary>
        /// Both flags are ignored.
        /// </summary>
        public static void PlaySound(string sFile, bool bSynchronous, bool bIgnoreErrors)
        {
            PlayedSounds.Add(Path.GetFileName(LocalPath(sFile)));
        }

        // The plug-in builds Windows paths; this system may use another separator.
        internal static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
