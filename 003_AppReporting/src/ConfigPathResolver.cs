using System.Reflection;

namespace App.Reporting
{
    /// <summary>
    /// The configuration file of an assembly.
    /// </summary>
    public static class ConfigPathResolver
    {
        /// <summary>
        /// The file sits beside the assembly and is named after it on both platforms, so isLinux
        /// changes nothing.
        /// </summary>
        public static string Resolve(Assembly assembly, bool isLinux)
        {
            return assembly.Location + ".config";
        }
    }
}
