/*
 * Keeps three string arrays of keys as serialized data and reads matching values from text files
 * under Resources/InfoPlist inside Application.dataPath. Each array is replaced, never mutated:
 * the Add, Set and Remove helpers copy it into a list, edit the copy and assign a new array
 * through the property, whose reference check then always calls Apply. GetValueList pairs values
 * with keys by position, reading one value per line from the file named after the Type member and
 * padding with empty strings to the key count. lsApplicationQueriesSchemes has no file and yields
 * an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace ZennoVik.Settings
{
    public class InfoPlistSetting : SettingAbstract<InfoPlistSetting>
    {
        /// <summary>
        /// GetValueList uses each member's ToString as the file name it reads, so renaming a member
        /// changes which file is read.
        /// </summary>
        public enum Type
        {
            NsAppTransportSecurityNsExceptionDomains,
            lsApplicationQueriesSchemes,

            OriginalAdditionalData,
        }
    
        [SerializeField]
        private string[] _nsAppTransportSecurityNsExceptionDomainsKeyList = new string[]{};

        [SerializeField]
        private string[] _lsApplicationQueriesSchemesList = new string[]{};

        [SerializeField]
        private string[] _originalAdditionalDataKeyList = new string[]{};

        /// <summary>
        /// The setter compares array references, not contents. Assigning the same array object
        /// after editing it in place skips Apply, while a new array with identical contents
        /// triggers it.
        /// </summary>
        public string[] nsAppTransportSecurityNsExceptionDomainsKeyList
        {
            set
            {
                if (_nsAppTransportSecurityNsExceptionDomainsKeyList != value)
                {
                    _nsAppTransportSecurityNsExceptionDomainsKeyList = value;
                    Apply();
                }
            }
            get
            {
                return _nsAppTransportSecurityNsExceptionDomainsKeyList;
            }
        }

        public string[] lsApplicationQueriesSchemesList
        {
            set
            {
                if (_lsApplicationQueriesSchemesList != value)
                {
                    _lsApplicationQueriesSchemesList = value;
                    Apply();
                }
            }
            get
            {
                return _lsApplicationQueriesSchemesList;
            }
        }

        public string[] originalAdditionalDataKeyList
        {
            set
            {
                if (_originalAdditionalDataKeyList != value)
                {
                    _originalAdditionalDataKeyList = value;
                    Apply();
                }
            }
            get
            {
                return _originalAdditionalDataKeyList;
            }
        }

        public void AddNsAppTransportSecurityNsExceptionDomainsKey(string key)
        {
            // Copying into a new collection and back with ToArray produces a new array, so the
            // assignment below always passes the reference check and calls Apply. The key is
            // appended as given, even when it is null or a duplicate.
            var list = new LinkedList<string>(nsAppTransportSecurityNsExceptionDomainsKeyList);
            list.AddLast(key);
            nsAppTransportSecurityNsExceptionDomainsKeyList = list.ToArray();
        }
        
        public void SetNsAppTransportSecurityNsExceptionDomainsKey(int index, string key)
        {
            var list = new List<string>(nsAppTransportSecurityNsExceptionDomainsKeyList);
            // An index outside 0..Count-1 makes the List indexer throw ArgumentOutOfRangeException
            // before anything is assigned, so the stored array stays unchanged.
            list[index] = key;
            nsAppTransportSecurityNsExceptionDomainsKeyList = list.ToArray();
        }
        
        public void RemoveNsAppTransportSecurityNsExceptionDomainsKeyAtIndex(int index)
        {
            var list = new List<string>(nsAppTransportSecurityNsExceptionDomainsKeyList);
            // RemoveAt shifts later keys down one place. The text file read by GetValueList is not
            // touched, so its lines keep their old positions.
            list.RemoveAt(index);
            nsAppTransportSecurityNsExceptionDomainsKeyList = list.ToArray();
        }
        
        public void AddLsApplicationQueriesSchemes(string key)
        {
            var list = new LinkedList<string>(lsApplicationQueriesSchemesList);
            list.AddLast(key);
            lsApplicationQueriesSchemesList = list.ToArray();
        }
        
        public void SetLsApplicationQueriesSchemes(int index, string key)
        {
            var list = new List<string>(lsApplicationQueriesSchemesList);
            list[index] = key;
            lsApplicationQueriesSchemesList = list.ToArray();
        }
        
        public void RemoveLsApplicationQueriesSchemesAtIndex(int index)
        {
            var list = new List<string>(lsApplicationQueriesSchemesList);
            list.RemoveAt(index);
            lsApplicationQueriesSchemesList = list.ToArray();
        }
        
        public void AddOriginalAdditionalDataKey(string key)
        {
            var list = new LinkedList<string>(originalAdditionalDataKeyList);
            list.AddLast(key);
            originalAdditionalDataKeyList = list.ToArray();
        }
        
        public void SetOriginalAdditionalDataKey(int index, string key)
        {
            var list = new List<string>(originalAdditionalDataKeyList);
            list[index] = key;
            originalAdditionalDataKeyList = list.ToArray();
        }
        
        public void RemoveOriginalAdditionalDataKeyAtIndex(int index)
        {
            var list = new List<string>(originalAdditionalDataKeyList);
            list.RemoveAt(index);
            originalAdditionalDataKeyList = list.ToArray();
        }

        /// <summary>
        /// <para>テキストファイルからKeyの値を取得</para>
        /// <para>テキストを優先しているので、テキストで足りない分はリストの数まで空文字で補う</para>
        /// </summary>
        /// <returns>The value list.</returns>
        public List<string> GetValueList(Type type)
        {
            List<string> list = new List<string>();
            switch (type)
            {
                case Type.NsAppTransportSecurityNsExceptionDomains:
                    {
                        string path = Path.Combine(Application.dataPath, StringExtension.Sprintf("Resources/InfoPlist/{0}.txt", Type.NsAppTransportSecurityNsExceptionDomains.ToString()));
                        // A missing file is not an error: the list stays empty and the padding
                        // step below fills it entirely with empty strings.
                        if (File.Exists(path))
                        {
                            StreamReader sr = new StreamReader(path);
                            // Keyとして表現するための数値
                            int num = 0;
                            // Line n, counting from 0, is matched against KEY followed by n
                            // zero-padded to ten digits by the D10 format, then " = " and the rest
                            // of the line. For example, the fourth line must read KEY0000000003 =
                            // a\nb, and it yields a value with a real newline between a and b.
                            while (!sr.EndOfStream)
                            {
                                // Trim strips leading and trailing whitespace, so indented lines
                                // still match, but trailing spaces inside a value are lost.
                                string line = sr.ReadLine().Trim();
                                // num advances even when a line fails to match, and a failed Match
                                // has an empty group 1. A blank or misnumbered line therefore
                                // becomes an empty string in its slot rather than being skipped,
                                // and later lines keep their positions.
                                Match match = Regex.Match(line, StringExtension.Sprintf("^KEY{0:D10} = (.*)$", num++));
                                // \\n は改行コードに修正
                                list.Add(Regex.Replace(match.Groups[1].Value, @"\\n", "\n"));
                            }
                            sr.Close();
                        }

                        // テキストで補うことができない箇所を空文字で補う
                        for (int i = 0, length = instance.nsAppTransportSecurityNsExceptionDomainsKeyList.Length - list.Count; i < length; ++i)
                        {
                            // The loop length is the key count of instance's array minus the
                            // values read. For example, 5 keys and 3 lines add two empty strings
                            // for a list of 5. With more lines than keys the length is negative,
                            // nothing is added and the extra values are kept.
                            list.Add(string.Empty);
                        }
                    }
                    break;
                // No file is read for this type, so the returned list is empty whatever
                // lsApplicationQueriesSchemesList holds.
                case Type.lsApplicationQueriesSchemes:
                    break;
                case Type.OriginalAdditionalData:
                    {
                        string path = Path.Combine(Application.dataPath, StringExtension.Sprintf("Resources/InfoPlist/{0}.txt", Type.OriginalAdditionalData.ToString()));
                        if (File.Exists(path))
                        {
                            StreamReader sr = new StreamReader(path);
                            // Keyとして表現するための数値
                            int num = 0;
                            while (!sr.EndOfStream)
                            {
                                string line = sr.ReadLine().Trim();
                                Match match = Regex.Match(line, StringExtension.Sprintf("^KEY{0:D10} = (.*)$", num++));
                                // \\n は改行コードに修正
                                list.Add(Regex.Replace(match.Groups[1].Value, @"\\n", "\n"));
                            }
                            sr.Close();
                        }

                        // テキストで補うことができない箇所を空文字で補う
                        for (int i = 0, length = instance.originalAdditionalDataKeyList.Length - list.Count; i < length; ++i)
                        {
                            list.Add(string.Empty);
                        }
                    }
                    break;
                default:
                    break;
            }
            return list;
        }
    }
}
