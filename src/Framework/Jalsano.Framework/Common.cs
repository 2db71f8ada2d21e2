using System;

namespace Jalsano.Framework
{
    public static class Common
    {
        public static int ConvertToInt(object value)
        {
            int result;
            return int.TryParse(Convert.ToString(value), out result) ? result : 0;
        }

        public static string ConvertToString(object value)
        {
            return Convert.ToString(value) ?? string.Empty;
        }
    }
}
