// Stand-in of the INIParser asset script: an INI file opened from a path, or read-only from a TextAsset; the parsing is handed on
// to the ini-parser package. What is written to a file opened by path is saved there on Close.
using System.Globalization;
using System.IO;
using IniParser.Model;
using IniParser.Parser;
using UnityEngine;

public class INIParser
{
    private IniData data;
    private string savePath;
    private bool modified;

    public void Open(string path)
    {
        savePath = path;
        Parse(File.Exists(path) ? File.ReadAllText(path) : string.Empty);
    }

    public void Open(TextAsset asset)
    {
        savePath = null;
        Parse(asset != null ? asset.text : string.Empty);
    }

    private void Parse(string text)
    {
        data = new IniDataParser().Parse(text ?? string.Empty);
        modified = false;
    }

    public void Close()
    {
        if (data != null && modified && savePath != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            File.WriteAllText(savePath, data.ToString());
        }
        data = null;
        modified = false;
    }

    public string ReadValue(string section, string key, string defaultValue)
    {
        string value = data != null ? data[section][key] : null;
        return value ?? defaultValue;
    }

    public int ReadValue(string section, string key, int defaultValue)
    {
        int value;
        return int.TryParse(ReadValue(section, key, (string)null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public double ReadValue(string section, string key, double defaultValue)
    {
        double value;
        return double.TryParse(ReadValue(section, key, (string)null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public void WriteValue(string section, string key, string value)
    {
        if (data == null)
            return;
        data[section][key] = value;
        modified = true;
    }

    public void WriteValue(string section, string key, int value)
    {
        WriteValue(section, key, value.ToString(CultureInfo.InvariantCulture));
    }

    public void WriteValue(string section, string key, double value)
    {
        WriteValue(section, key, value.ToString(CultureInfo.InvariantCulture));
    }
}
