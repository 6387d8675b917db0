/*
 * Rewrites one setting in the appsettings.json file in the application's base directory. The
 * colon-separated key is walked segment by segment, creating missing objects along the way. The
 * last segment is assigned the new value, and then the whole tree is written back to the file.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Torsavex.CES.API.Core.Domain.Helper
{
    public static class SettingsHelper
    {
        public static void UpdateAppSetting(string key, string newValue)
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json"));

            var jsonObject = JObject.Parse(json);

            // Keys use the same colon separator as configuration keys: "Section:Sub:Name" gives
            // three segments, and every segment except the last is a path step.
            string[] keys = key.Split(':');

            JObject currentNode = jsonObject;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                string currentKey = keys[i];
                if (currentNode.TryGetValue(currentKey, out JToken value))
                {
                    if (value is JObject objValue)
                    {
                        currentNode = objValue;
                    }
                    else
                    {
                        // This is thrown before anything is written, so a key that passes through
                        // a string or array value leaves the file unchanged.
                        throw new ArgumentException("Chave aninhada inválida.");
                    }
                }
                else
                {
                    // Missing intermediate sections are created empty, so "A:B:C" applied to {}
                    // yields {"A":{"B":{"C":value}}}.
                    var newNode = new JObject();
                    currentNode[currentKey] = newNode;
                    currentNode = newNode;
                }
            }

            string lastKey = keys[keys.Length - 1];
            // The value is always stored as a JSON string, even for numbers or booleans: "5000"
            // replaces 5000.
            currentNode[lastKey] = newValue;

            // The whole file is replaced with the re-serialized tree rather than patched in place.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), jsonObject.ToString());
        }
    }
}
