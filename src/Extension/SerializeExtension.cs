/*
 * Serializes any object to a JSON string with Newtonsoft.Json, using the given indentation
 * setting.
 */
using Newtonsoft.Json;

namespace CancelPlugin.App.Wpf.Extension
{
    public static class SerializeExtension
    {
        public static string ToJson(this object value, Formatting formatting)
        {
            return JsonConvert.SerializeObject(value, formatting);
        }
    }
}
