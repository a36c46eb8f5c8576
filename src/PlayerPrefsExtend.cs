/*
 * Saves and loads an object's public fields in PlayerPrefs by reflection, under keys of the form
 * "prefix.fieldName", so "user._gem" holds User's _gem. Only fields whose type name matches a case
 * in the switch are handled, and other fields are skipped on both save and load.
 */
using UnityEngine;
using System;
using System.Reflection;

public class PlayerPrefsExtend
{

    public static void Save(string objectName, object o)
    {
        Type type = o.GetType();

        FieldInfo[] fields = type.GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            string name = objectName + '.' + fields[i].Name;
            switch (fields[i].FieldType.Name)
            {
                case "String":
                    // An empty string is not written, so the previously stored value stays.
                    if (!string.IsNullOrEmpty((string)fields[i].GetValue(o)))
                        PlayerPrefs.SetString(name, fields[i].GetValue(o).ToString());
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    // Negative ints are not written, which keeps User's -1000 initial values out
                    // of storage.
                    if (Convert.ToInt64(fields[i].GetValue(o)) >= 0)
                        PlayerPrefs.SetInt(name, Convert.ToInt32(fields[i].GetValue(o)));
                    break;
                case "Single":
                    PlayerPrefs.SetFloat(name, (float)fields[i].GetValue(o));
                    break;
            }
        }

    }

    public static T GetValue<T>(string objectName) where T : new ()
    {

        // Starts from a fresh instance, so any field the switch skips keeps its initializer value.
        T ins = new T();

        Type type = ins.GetType();

        FieldInfo[] fields = type.GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            string name = objectName + '.' + fields[i].Name;

            switch (fields[i].FieldType.Name)
            {
                case "String":
                    // A missing key reads as an empty string.
                    fields[i].SetValue(ins, PlayerPrefs.GetString(name));
                    break;
                case "Int32":
                case "Int64":
                case "Int":
                case "uInt":
                    // A missing key reads as 0, and negative values are clamped to 0.
                    int intValue = PlayerPrefs.GetInt(name) >= 0 ? PlayerPrefs.GetInt(name) : 0;
                    fields[i].SetValue(ins, intValue);
                    break;
                case "Single":
                    fields[i].SetValue(ins, PlayerPrefs.GetFloat(name));
                    break;
            }
        }
        return ins;
    }

}
