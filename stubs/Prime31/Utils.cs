// Stand-in for Prime31.Utils: logObject prints an object as JSON to the console.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            Debug.Log(JsonSerializer.Serialize(obj));
        }
    }
}
