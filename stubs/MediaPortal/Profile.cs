// Stand-in for MediaPortal's settings: entries of sections in one XML file.
using System;
using System.IO;
using System.Xml;

namespace MediaPortal.Profile
{
    public class XmlSettingsProvider
    {
        private readonly string fileName;
        private readonly XmlDocument document = new XmlDocument();

        public XmlSettingsProvider(string fileName)
        {
            this.fileName = fileName;
            if (File.Exists(fileName))
                document.Load(fileName);
            else
                document.AppendChild(document.CreateElement("profile"));
        }

        private XmlElement Find(string section, string entry)
        {
            // Entries lie flat under profile with a section attribute in this stub, while
            // MediaPortal's settings file nests entry elements inside section elements.
            return (XmlElement)document.SelectSingleNode(string.Format("/profile/entry[@section='{0}'][@name='{1}']", section, entry));
        }

        public object GetValue(string section, string entry)
        {
            XmlElement node = Find(section, entry);
            return node == null ? null : node.InnerText;
        }

        public void SetValue(string section, string entry, string value)
        {
            XmlElement node = Find(section, entry);
            if (node == null)
            {
                node = document.CreateElement("entry");
                node.SetAttribute("section", section);
                node.SetAttribute("name", entry);
                document.DocumentElement.AppendChild(node);
            }
            node.InnerText = value;
        }

        public void Save()
        {
            document.Save(fileName);
        }
    }

    public class Settings : IDisposable
    {
        private readonly XmlSettingsProvider provider;

        public Settings(string fileName)
        {
            provider = new XmlSettingsProvider(fileName);
        }

        public string GetValue(string section, string entry)
        {
            return (string)provider.GetValue(section, entry);
        }

        public void SetValue(string section, string entry, string value)
        {
            provider.SetValue(section, entry, value);
        }

        public void Dispose()
        {
            provider.Save();
        }
    }
}
