using System.Collections;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Loads language files from an XML file
/// </summary>
public class Lang
{
    /// <summary>
    /// Maps each string's name attribute to its text for the language last loaded.
    /// </summary>
    private Hashtable Strings;

    public Lang(string path, string language)
    {
        setLanguage(path, language);
    }

    public void setLanguage(string path, string language)
    {
        // Load the XML file out of Resources and convert to a stream
        TextAsset textAsset = Resources.Load(path) as TextAsset;
        XmlDocument xml = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the file are not fetched.
        xml.XmlResolver = null;
        using (TextReader tr = new StringReader(textAsset.text))
        {
            xml.Load(tr);
        }
        // Store the data in a hashtable
        Strings = new Hashtable();
        // Get all of the nodes with the specified name
        XmlElement element = xml.DocumentElement[language];
        if (element != null)
        {
            IEnumerator elemEnum = element.GetEnumerator();

            while (elemEnum.MoveNext())
            {
                XmlElement xmlItem = (XmlElement)elemEnum.Current;
                // Hashtable.Add throws on a repeated name, so each name may occur only once per
                // language.
                Strings.Add(xmlItem.GetAttribute("name"), xmlItem.InnerText);
            }
        }
        else
        {
            Debug.LogError("The specified language does not exist: " + language);
        }
    }

    public string getString(string name)
    {
        // Does the key exist?
        if (!Strings.ContainsKey(name))
        {
            // Log an error if the key doesn't exist, and result an empty string
            Debug.LogError("The specified string does not exist: " + name);
            // An empty string is returned so the UI shows a blank label instead of throwing.
            return string.Empty;
        }
        // Return the result if the key exists
        return (string)Strings[name];
    }

}
