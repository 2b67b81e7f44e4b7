// Stand-in for the commercial mail library's Aspose.Email.Storage.Pst namespace. A store is one
// file holding JSON (the README gives the format); it is read whole when opened and written
// again after every change, so its size on disk grows as messages are added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode,
    }

    /// <summary>
    /// The store's own properties.
    /// </summary>
    public class PersonalStorageStore
    {
        readonly PersonalStorage storage;

        internal PersonalStorageStore(PersonalStorage storage)
        {
            this.storage = storage;
        }

        public void ChangeDisplayName(string name)
        {
            storage.DisplayName = name;
            storage.Save();
        }
    }

    /// <summary>
    /// An entry of a folder's contents; ExtractMessage gives its message.
    /// </summary>
    public class MessageInfo
    {
        internal MessageInfo(MapiMessage message)
        {
            Message = message;
        }

        internal MapiMessage Message { get; }
    }

    public class MessageInfoCollection : List<MessageInfo>
    {
    }

    public class FolderInfo
    {
        PersonalStorage storage;

        public string DisplayName { get; set; } = "";

        public string ContainerClass { get; set; } = "";

        public List<FolderInfo> SubFolders { get; set; } = new List<FolderInfo>();

        public List<MapiMessage> Messages { get; set; } = new List<MapiMessage>();

        [JsonIgnore]
        public int ContentCount => Messages.Count;

        [JsonIgnore]
        public bool HasSubFolders => SubFolders.Count > 0;

        internal void Attach(PersonalStorage owner)
        {
            storage = owner;
            foreach (FolderInfo folder in SubFolders)
            {
                folder.Attach(owner);
            }
        }

        public List<FolderInfo> GetSubFolders()
        {
            return new List<FolderInfo>(SubFolders);
        }

        public FolderInfo GetSubFolder(string name)
        {
            return GetSubFolder(name, false);
        }

        public FolderInfo GetSubFolder(string name, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return SubFolders.Find(f => string.Equals(f.DisplayName, name, comparison));
        }

        /// <summary>
        /// A new mail folder (IPF.Note) under this one.
        /// </summary>
        public FolderInfo AddSubFolder(string name)
        {
            FolderInfo folder = new FolderInfo { DisplayName = name, ContainerClass = "IPF.Note", storage = storage };
            SubFolders.Add(folder);
            storage.Save();
            return folder;
        }

        public void AddMessage(MapiMessage message)
        {
            Messages.Add(message);
            storage.Save();
        }

        /// <summary>
        /// The messages from start, count of them at most.
        /// </summary>
        public MessageInfoCollection GetContents(int start, int count)
        {
            MessageInfoCollection contents = new MessageInfoCollection();
            for (int i = start; i < Messages.Count && i < start + count; i++)
            {
                contents.Add(new MessageInfo(Messages[i]));
            }
            return contents;
        }
    }

    public class PersonalStorage : IDisposable
    {
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { WriteIndented = true };

        string path;

        public string DisplayName { get; set; } = "";

        public FolderInfo RootFolder { get; set; }

        [JsonIgnore]
        public PersonalStorageStore Store => new PersonalStorageStore(this);

        public static PersonalStorage FromFile(string path)
        {
            return FromFile(path, true);
        }

        /// <summary>
        /// Reads the store file whole. A file that is not a store throws.
        /// </summary>
        public static PersonalStorage FromFile(string path, bool writable)
        {
            PersonalStorage storage = JsonSerializer.Deserialize<PersonalStorage>(File.ReadAllText(path), JsonOptions);
            if (storage == null || storage.RootFolder == null)
            {
                throw new InvalidDataException(path + " is not a store file.");
            }
            storage.path = path;
            storage.RootFolder.Attach(storage);
            return storage;
        }

        /// <summary>
        /// A new empty store, written at once.
        /// </summary>
        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            PersonalStorage storage = new PersonalStorage
            {
                path = path,
                DisplayName = "Personal Folders",
                RootFolder = new FolderInfo { DisplayName = "Top of Personal Folders" },
            };
            storage.RootFolder.Attach(storage);
            storage.Save();
            return storage;
        }

        public MapiMessage ExtractMessage(MessageInfo info)
        {
            return info.Message;
        }

        internal void Save()
        {
            lock (this)
            {
                File.WriteAllText(path, JsonSerializer.Serialize(this, JsonOptions));
            }
        }

        public void Dispose()
        {
        }
    }
}
