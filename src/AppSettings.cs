using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace StandClock
{
    /// <summary>
    ///     共享设定类, 由于整个系统只需要一份配置, 因此此类实现为单体设计模式
    /// </summary>
    public class AppSettings : INotifyPropertyChanged
    {
        /// <summary>
        ///     保存配置文件中的字段顺序
        /// </summary>
        protected List<string> keys = new List<string>();

        /// <summary>
        ///     保存配置文件中的字段的数值对
        /// </summary>
        protected Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// The constructor is private, so the one shared instance comes from GetSettings.
        /// </summary>
        private AppSettings()
        {
        }

        /// <summary>
        /// Created eagerly when the type first loads; every caller gets the same key/value store.
        /// </summary>
        private static readonly AppSettings settings = new AppSettings();

        /// <summary>
        /// Reset to false by ReadConfig and set nowhere else.
        /// </summary>
        public bool LoadedFromContent;

        /// <summary>
        ///     Gets an ICollection containing the keys of the Settings.
        /// </summary>
        public ICollection Keys
        {
            // Returns the dictionary's own key collection; changing the settings while enumerating
            // it throws.
            get { return values.Keys; }
        }

        /// <summary>
        ///     Gets the number of key/value pairs contained in the Settings instance.
        /// </summary>
        public int Count
        {
            get { return values.Count; }
        }

        /// <summary>
        ///     Gets an ICollection containing the values of the Settings.
        /// </summary>
        public ICollection Values
        {
            get { return values.Values; }
        }

        /// <summary>
        ///     定制的属性改变事件的处理函数
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     增加新配置字段
        /// </summary>
        /// <param name="key"> 配置字段的键值 </param>
        /// <param name="val"> 配置字段的对应的数值 </param>
        public void Add(string key, string val)
        {
            // Updates keys before values, so if values.Add throws on a duplicate, keys is left
            // holding an extra entry.
            keys.Add(key);
            values.Add(key, val);
            OnPropertyChanged(new PropertyChangedEventArgs(key));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        ///     清空配置
        /// </summary>
        public void Clear()
        {
            keys.Clear();
            values.Clear();
        }

        /// <summary>
        ///     判断配置是否存在数值Value是否存在
        /// </summary>
        /// <param name="value"> 要判断是否存在于配置中的属性数值 </param>
        /// <returns> Ture if the value is present; otherwise false. </returns>
        public bool ContainsValue(string value)
        {
            return values.ContainsValue(value);
        }

        /// <summary>
        ///     判断配置是否存在指定的键值
        /// </summary>
        /// <param name="key"> 配置字段的键值 </param>
        /// <returns> Ture if the key is present; otherwise false. </returns>
        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>
        ///     删除指定键值的配置
        /// </summary>
        /// <param name="key"> 要删除的配置字段的键值 </param>
        public void Remove(string key)
        {
            // Removing a missing key does nothing in either collection.
            values.Remove(key);
            keys.Remove(key);
        }

        /// <summary>
        ///     根据字段的Key来获取或者设定字段的数值
        /// </summary>
        /// <param name="key"> 字段Key </param>
        /// <returns> 字段的数值 </returns>
        public string this[string key]
        {
            get
            {
                // A missing key returns an empty string rather than throwing, so callers cannot
                // tell it apart from a value that is really empty.
                if (!keys.Contains(key))
                    return string.Empty;
                else return values[key];
            }
            set
            {
                // The indexer adds a missing key and overwrites an existing one, while Add throws
                // on duplicates.
                if (!keys.Contains(key))
                {
                    keys.Add(key);
                    values.Add(key, value);
                }
                else
                    values[key] = value;
                OnPropertyChanged(new PropertyChangedEventArgs(key));
            }
        }

        /// <summary>
        ///     获取配置单体
        /// </summary>
        /// <returns> 配置对象 </returns>
        public static AppSettings GetSettings()
        {
            return settings;
        }

        /// <summary>
        ///     找到指定的XML配置文件, 如果找到则加载文件中配置
        /// </summary>
        /// <param name="fileName"> 尝试加载的文件文件名 </param>
        /// <returns> 如果成功则返回true, 否则返回 false </returns>
        public bool ReadConfig(string fileName)
        {
            // Both collections are cleared before the existence check, so a missing file leaves
            // the store empty and returns false.
            keys.Clear();
            values.Clear();
            LoadedFromContent = false;
            if (!IsolatedStorageFile.GetUserStoreForApplication().FileExists( fileName))
            {
                return false;
            }
            using (IsolatedStorageFileStream isoStream = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(fileName, 
                FileMode.Open))
            using (StreamReader reader = new StreamReader(isoStream))
            {
                // A malformed file throws XmlException out of this method.
                XDocument document = XDocument.Load(reader);
                reader.Close();
                isoStream.Close();

                // Every node under each appSettings element is cast to XElement, so a comment or
                // text node there would throw InvalidCastException.
                IEnumerable<XElement> elements = document.Descendants("appSettings");
                foreach (XElement xElement in elements)
                    foreach (XElement element in xElement.DescendantNodes())
                        this[(string)element.Attribute("key")] = (string)element.Attribute("value");
            }
            return true;
        }

        /// <summary>
        ///     保存当前配置, 如果配置文件已存在则更新文件内容, 否则新建内容
        /// </summary>
        /// <param name="fileName"> 要保存的配置的文件名 </param>
        /// <returns> 如果成功则返回true, 否则返回 false </returns>
        public bool WriteConfig(string fileName)
        {
            // The old file is deleted before the new one is written, so a failure in between
            // leaves no settings file and the next load falls back to first-run defaults.
            if (IsolatedStorageFile.GetUserStoreForApplication().FileExists(fileName))
                IsolatedStorageFile.GetUserStoreForApplication().DeleteFile(fileName);
            XDocument document = new XDocument();
            document.Declaration = new XDeclaration("1.0", "utf-8", "yes");
            XElement rootElement = new XElement("configuration");
            XElement appSettingsElement = new XElement("appSettings");

            // Keys come from the dictionary, not the ordered keys list, so the written order is
            // the dictionary's enumeration order.
            foreach (string key in Keys)
            {
                string val = values[key];
                var valueElement = new XElement("add");
                valueElement.Add(new XAttribute("key", key));
                valueElement.Add(new XAttribute("value", val));
                appSettingsElement.Add(valueElement);
            }

            rootElement.Add(appSettingsElement);
            document.Add(rootElement);

            using (IsolatedStorageFileStream isoStream = IsolatedStorageFile.GetUserStoreForApplication().CreateFile(fileName))
            using (XmlWriter writer = XmlWriter.Create(isoStream))
            {
                document.WriteTo(writer);
                writer.Close();
                isoStream.Close();                
            }

            // Always true; write errors come out as exceptions, not as a false result.
            return true;
        }

        /// <summary>
        ///     Copies the stream into the out file.
        /// </summary>
        /// <param name="input">
        ///     The input stream.
        /// </param>
        /// <param name="output">
        ///     The file store output.
        /// </param>
        public static void CopyStream(Stream input, IsolatedStorageFileStream output)
        {
            // Copies from the input's current position to its end in 32 KB chunks; the output is
            // neither flushed nor closed here.
            var buffer = new byte[32768];
            while (true)
            {
                var read = input.Read(buffer, 0, buffer.Length);
                // Read returns 0 only at the end of the stream, and that ends the copy.
                if (read <= 0)
                    return;
                output.Write(buffer, 0, read);
            }
        }
    }
}
