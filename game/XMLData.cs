/*
 * Opens a settings XML file. When the file is missing, it creates one with a Data root and one
 * element per default key, storing each value in a Properties attribute.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class XMLData {
    private Dictionary<string, string> data = new Dictionary<string, string>() { {"Speed","2"},{"TriggerInterval","2" },
        {"ChanceLeft","2" },{"ChanceRight","2" },  {"HoldCurrent","2" },  {"SpeedUp","2" },
        { "SpeedFactor","2" },{"Speed2","2" }};
    private XmlDocument xml;
    private XmlNode root;
    public XMLData(string path) {
        xml = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while loading.
        xml.XmlResolver = null;
        if (File.Exists(path))
        {
            // root is only assigned when the file is created, not on this path.
            xml.Load(path);
        }
        else
        {
            //添加声明
            XmlDeclaration xmldecl = xml.CreateXmlDeclaration("1.0", "UTF-8", null);
            xml.AppendChild(xmldecl);
            root = xml.CreateElement("Data");
            xml.AppendChild(root);
            foreach (var item in data)
            {
                XmlElement element = xml.CreateElement(item.Key);
                element.SetAttribute("Properties", item.Value);
                root.AppendChild(element);
            }
            //保存
            xml.Save(path);
        }
    }
    public XmlDocument XML
    {
        get => xml;
    }
}
