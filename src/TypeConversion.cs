using System;
using System.Globalization;

namespace Util
{
    public static class TypeConversion
    {
        /// <summary>
        /// Null for null, DBNull or a value that is not an integer.
        /// </summary>
        public static int? IntOrNull(object value)
        {
            int result;
            return int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (int?)null;
        }
    }
}
