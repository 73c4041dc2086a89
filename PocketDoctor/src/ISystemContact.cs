/*
 * Contract to list contacts, insert one by name and number, and find numbers.
 */
using System.Collections.Generic;

namespace PocketDoctor
{
    public interface ISystemContact
    {
        List<string> GetSystemContact();
        bool InsertContact(string name, string number);
        List<string> GetPhoneByName(string name);
    }
}
