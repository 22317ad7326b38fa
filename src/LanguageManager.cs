/*
 * Holds the active translation table: LoadLanguage reads a JSON array from
 * Resources/Languages/<language>, where each element has Key, Value and a numeric Label, and fills
 * two static dictionaries keyed by Key. GetText and GetLabel then look up strings and categories,
 * returning fixed sentinel strings when nothing is loaded or the key is absent. The overload with
 * out parameters and SaveLanguage work on caller-owned dictionaries instead of the static state,
 * so text can be read, edited and written back in the same JSON shape.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

public class LanguageManager
{
    /// <summary>
    /// Label values are stored in the language files as their integer position, so reordering or
    /// inserting members changes how existing files are read.
    /// </summary>
    public enum Label
    {
        Menus_GUI = 0
        ,Stores_GUI
        ,Stores_Items
        ,Citiview_GUI
        ,Citiview_Dyn
        ,Cellphone_GUI
        ,Missions
        ,Messages
        ,Characters
        ,Enemies
        ,Battle_GUI
        ,Battle_Dyn
        ,Comic
        ,Achievements
        ,Notifications
        ,Confrontations
        ,Radio_frequency
        ,Tutorial
        ,Credits
    }

    public static string CurrentLanguage { get; private set; }

    private static Dictionary<string, string> languagePack = null;

    private static Dictionary<string, Label> labels;

    /// <summary>
    /// Needs LoadLanguage to have run, since it reads languagePack without a null check.
    /// </summary>
    public static string[] GetKeys()
    {
        var availableKeys = new List<string>(languagePack.Keys);
        return availableKeys.ToArray();
    }

    public static string GetText(string key)
    {
        if (languagePack == null) return "LANGUAGE NOT LOADED";
        if (languagePack.ContainsKey(key))
        {
            return languagePack[key];
        }
        return "NO KEY";
    }

    /// <summary>
    /// Returns the enum member name, so a stored Label of 2 gives "Stores_Items"; labels is filled
    /// alongside languagePack, so checking one covers both.
    /// </summary>
    public static string GetLabel(string key)
    {
        if (languagePack == null) return "LANGUAGE NOT LOADED";
        if (labels.ContainsKey(key))
        {
            return labels[key].ToString();
        }
        return "NO LABEL";
    }

    public static void LoadLanguage(string language)
    {
        // Both tables are replaced before reading, so keys from a previously loaded language never
        // remain.
        languagePack = new Dictionary<string, string>();
        labels = new Dictionary<string, Label>();
        var pack = (TextAsset)Resources.Load("Languages/" + language, typeof(TextAsset));
        var mTextContents = pack.text;
        Resources.UnloadAsset(pack);
        CurrentLanguage = language;

        var arr = JSONArray.Parse(mTextContents);

        var keyValuePairs = arr.Select(val => new KeyValuePair<string, string>(val.Obj.GetString("Key"), val.Obj.GetString("Value")));
        // These queries are deferred and run during the loops below; when a Key repeats, only its
        // first entry is kept.
        var labelValuePairs = (from val in arr select new KeyValuePair<string, Label>(val.Obj.GetString("Key"), (Label)val.Obj.GetNumber("Label")));

        foreach (var keyValuePair in keyValuePairs)
        {
            if (!languagePack.ContainsKey(keyValuePair.Key))
            {
                languagePack.Add(keyValuePair.Key, keyValuePair.Value);
            }
        }

        foreach (var unityLabelValuePair in labelValuePairs)
        {
            if (!labels.ContainsKey(unityLabelValuePair.Key))
            {
                labels.Add(unityLabelValuePair.Key, unityLabelValuePair.Value);
            }
        }
    }

    /// <summary>
    /// Leaves the static tables and CurrentLanguage untouched; when parsing gives null or an empty
    /// array, the dictionaries come back empty.
    /// </summary>
    public static void LoadLanguage(string language, out Dictionary<string, string> pack, out Dictionary<string, Label> packLabels)
    {
        pack = new Dictionary<string, string>();
        packLabels = new Dictionary<string, Label>();
        var aux = (TextAsset)Resources.Load("Languages/" + language, typeof(TextAsset));

        var mTextContents = aux.text;
        Resources.UnloadAsset(aux);

        var languageJSON = JSONArray.Parse(mTextContents);

        if (languageJSON != null && languageJSON.Length > 0)
        {
            var keyValuePairs = languageJSON.Select(val => new KeyValuePair<string, string>(val.Obj.GetString("Key"), val.Obj.GetString("Value")));
            var labelValuePairs = (from val in languageJSON select new KeyValuePair<string, Label>(val.Obj.GetString("Key"), (Label)val.Obj.GetNumber("Label")));

            foreach (var keyValuePair in keyValuePairs)
            {
                if (!pack.ContainsKey(keyValuePair.Key))
                {
                    pack.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            foreach (var unityLabelValuePair in labelValuePairs)
            {
                if (!packLabels.ContainsKey(unityLabelValuePair.Key))
                {
                    packLabels.Add(unityLabelValuePair.Key, unityLabelValuePair.Value);
                }
            }
        }
    }

    public static void SaveLanguage(string language, Dictionary<string, string> pack, Dictionary<string, Label> packLabels)
    {
        // Writes under Application.dataPath, the project Assets folder in the editor, replacing
        // any file of the same name.
        var path = Application.dataPath + "/Resources/Languages/" + language + ".txt";
        var stream = new FileStream(path, FileMode.Create);
        TextWriter textWriter = new StreamWriter(stream);
        var languagePackJsonArray = new JSONArray();
        foreach (var keyValuePair in pack)
        {
            var jsonObject = new JSONObjectNV();
            {
                jsonObject.Add("Key", keyValuePair.Key);
                jsonObject.Add("Value", keyValuePair.Value);
                // Every key in pack must also be in packLabels; the enum is stored as a number,
                // matching how the loaders read it back.
                jsonObject.Add("Label", (double)(int)packLabels[keyValuePair.Key]);
            }
            languagePackJsonArray.Add(jsonObject);
        }
        textWriter.Write(languagePackJsonArray.ToString());
        textWriter.Close();
        stream.Close();

    }
}
