using System.IO;
using System.Reflection;

namespace Util
{
    public static class PathExtensions
    {
        /// <summary>
        /// One fixed path in folder named after the calling method, so repeated calls give the
        /// same file.
        /// </summary>
        public static string GetTempFileName(string folder, MethodInfo method)
        {
            return Path.Combine(folder, $"{method.DeclaringType?.Name}.{method.Name}.copy");
        }
    }
}
