/*
 * Keeps the app's own contact list as a JSON array of name and number pairs. Every call reloads
 * the whole file, and a missing file counts as an empty list. InsertContact appends one entry and
 * rewrites the entire file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 手机通讯录：联系人存在应用数据目录下的 contacts.json 里
    /// </summary>
    public class SystemContact_Android : ISystemContact
    {
        public class Contact
        {
            public string Name { get; set; }
            public string Number { get; set; }
        }

        static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "contacts.json"); }
        }

        static List<Contact> Load()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<List<Contact>>(File.ReadAllText(FilePath)) : new List<Contact>();
        }

        public List<string> GetSystemContact()
        {
            return Load().Select(c => c.Name).ToList();
        }

        public List<string> GetPhoneByName(string name)
        {
            // Names match exactly, so duplicates return every number: entries (A, 1) and (A, 2)
            // give ["1", "2"] for "A".
            return Load().Where(c => c.Name == name).Select(c => c.Number).ToList();
        }

        public bool InsertContact(string name, string number)
        {
            var contacts = Load();
            contacts.Add(new Contact { Name = name, Number = number });
            File.WriteAllText(FilePath, JsonSerializer.Serialize(contacts));
            // Always returns true; a failed read or write throws instead.
            return true;
        }
    }
}
