/*
 * Loads all game strings for one language from a spreadsheet saved as XML into a static dictionary
 * that Get and GetPlural read. Init must run before any lookup. A lang.txt file beside the data
 * overrides the requested language by enum name, and the same pass gives Home the menu-unlock name
 * in every language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class Text
{
    private static Dictionary<string, string> dict;

    public static Language language;

    public static void Init(Language lang)
    {
        dict = new Dictionary<string, string>();

        // A missing file or an unknown name keeps the passed language.
        string f = Application.dataPath + "/lang.txt";
        string langSet = string.Empty;
        try
        {
            langSet = File.ReadAllText(f).Trim();
        }
        catch
        {
            Debug.Log("Language file '" + f + "' not found, defaulting to " + lang.ToString());
        }

        for (int i = 0; i < (int)Language.max; i++)
        {
            if (langSet == ((Language)i).ToString())
            {
                lang = (Language)i;
            }
        }

        language = lang;

        Home.ClearNames();
        
        string path = Application.dataPath + "/CC_text.xml";

        // Without the text file the game quits.
        if (!File.Exists(path))
        {
            Debug.LogError("Couldn't find " + path);
            Application.Quit();
            return;
        }

        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched.
        doc.XmlResolver = null;
        doc.Load(path);

        XmlNode worksheet = FindNodeName(doc, "Worksheet");
        XmlNode table = FindNodeName(worksheet, "Table");
        int langCol = TextCol(lang);
        int stopCol = TextCol(Language.max);

        // Carried across rows: a blank first column reuses the last prefix, so rows MENU/START
        // then blank/QUIT give MENU_START and MENU_QUIT.
        string base_prefix = string.Empty;

        int rowN = 0;
        foreach (XmlNode row in table.ChildNodes)
        {
            rowN++;
            if (row.Name != "Row")
            {
                continue;
            }

            bool skip = false;
            string code = string.Empty;
            string s = string.Empty;

            int x = 0;
            foreach (XmlNode cell in row.ChildNodes)
            {
                // Spreadsheet XML omits empty cells and gives the next cell's 1-based column in
                // ss:Index, so x jumps to that column.
                XmlAttribute xa = cell.Attributes["ss:Index"];
                if (xa != null && xa.Value != string.Empty)
                {
                    x = Convert.ToInt32(xa.Value) - 1;
                }
                if (x == 0)
                {
                    if (cell.InnerText.Trim() == "*")
                    {
                        skip = true;
                    }
                    else if (cell.InnerText.Trim() != string.Empty)
                    {
                        base_prefix = cell.InnerText;
                    }
                }
                else if (x == 1)
                {
                    code = base_prefix + "_" + cell.InnerText;
                }
                else if (x == langCol)
                {
                    // A slash in the sheet marks a line break, and & then becomes a literal slash;
                    // a few other characters are also replaced.
                    s = cell.InnerText.Replace("/", "\n").Trim().Replace("&", "/").Replace("…", "...").Replace("З", "3").Replace("з", "3");
                }
                else if (x >= stopCol)
                {
                    break;
                }
                // Every language column of this row is passed to Home as a name.
                if (code == "MENUUNLOCK_HOME")
                {
                    for (int i = 0; i < (int)Language.max; i++)
                    {
                        if (x == TextCol((Language)i))
                        {
                            Home.AddName(cell.InnerText.Trim());
                        }
                    }
                }
                x++;
            }
            if (skip)
            {
                continue;
            }
            // A missing translation shows as the language and code, such as (EN)MENU_START.
            if (s == string.Empty)
            {
                s = "(" + lang.ToString().ToUpper() + ")" + code;
            }
            if (code != string.Empty)
            {
                // Duplicates are logged, and the later row wins.
                if (dict.ContainsKey(code))
                {
                    Debug.LogWarning("Text code '" + code + "' already exists! (row " + rowN + ")");
                }
                dict[code] = s;
            }
        }
    }

    /// <summary>
    /// English is column 3 and other languages are 4 plus their enum value; Language.max marks the
    /// column where reading stops.
    /// </summary>
    static int TextCol(Language lang)
    {
        return lang == Language.en ? 3 : 4 + (int)lang;
    }

    static XmlNode FindNodeName(XmlNode node, string node_name)
    {
        if (node.Name == node_name)
        {
            return node;
        }
        foreach (XmlNode child in node.ChildNodes)
        {
            XmlNode ch = FindNodeName(child, node_name);
            if (ch != null)
            {
                return ch;
            }
        }
        return null;
    }

    /// <summary>
    /// Replaces [0], [1] and so on with fills in order; an unknown code is logged and returned as
    /// [code].
    /// </summary>
    public static string Get(string code, params string[] fills)
    {
        string str;
        if (dict.TryGetValue(code, out str))
        {
            for (int i = 0; i < fills.Length; i++)
            {
                str = str.Replace("[" + i + "]", fills[i]);
            }
            return str;
        }

        Debug.Log("Text: Couldn't find value for '" + code + "'");
        return "[" + code + "]";
    }

    /// <summary>
    /// Picks the form by decimal ending. 1 uses the bare code; endings in 1 other than 11 add S1
    /// (21); endings 2 to 4 other than 12 to 14 add S2 (22, 3); all others add SN (5, 11, 12).
    /// </summary>
    public static string GetPlural(string code_base, int n)
    {
        string ns = n.ToString();
        if (n == 1)
        {
            code_base += string.Empty;
        }
        else if (ns.EndsWith("1") && !ns.EndsWith("11"))
        {
            code_base += "S1";
        }
        else if (ns.EndsWith("2") && !ns.EndsWith("12"))
        {
            code_base += "S2";
        }
        else if (ns.EndsWith("3") && !ns.EndsWith("13"))
        {
            code_base += "S2";
        }
        else if (ns.EndsWith("4") && !ns.EndsWith("14"))
        {
            code_base += "S2";
        }
        else
        {
            code_base += "SN";
        }
        return Get(code_base);
    }

    public static string Lit(string str)
    {
        return str;
    }
}
