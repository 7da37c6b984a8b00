using System;
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExport.Types
{
  /// <summary>
  /// Maps long component names to unique truncated keys. nameKeyMapList holds name to (name, key);
  /// keyList holds every key taken, so no two names share a key.
  /// </summary>
  public class SchDataComponentSectionKeyList
  {
    private SortedDictionary<string, Tuple<string, string>> nameKeyMapList;
    private SortedList<string, object> keyList;

    public SchDataComponentSectionKeyList()
    {
      this.nameKeyMapList = new SortedDictionary<string, Tuple<string, string>>();
      this.keyList = new SortedList<string, object>();
    }

    public void ClearAll()
    {
      this.nameKeyMapList.Clear();
      this.keyList.Clear();
    }

    /// <summary>
    /// Names shorter than maxKeyLength get no key, and GetKey returns them unchanged.
    /// </summary>
    public void AddKey(string name, int maxKeyLength)
    {
      if (string.IsNullOrEmpty(name) || name.Length < maxKeyLength)
        return;
      string keyBase = name.Substring(0, maxKeyLength);
      int num = 1;
      string str = keyBase;
      // A candidate key is rejected if taken or if its character at index 30 is a space. The
      // Length > 30 test keeps str[30] within the key; maxKeyLength of 30 or
      // less avoids the test.
      while (this.keyList.ContainsKey(str) || str.Length > 30 && (int) str[30] == 32)
      {
        string text = num.ToString();
        // A numeric suffix replaces trailing characters so the key keeps its length. With
        // maxKeyLength 8, "ABCDEFGH" taken gives "ABCDEFG1", then "ABCDEFG2"; at 10 it becomes
        // "ABCDEF10".
        if (keyBase.Length + text.Length > maxKeyLength)
          keyBase = keyBase.Substring(0, maxKeyLength - text.Length);
        str = keyBase + text;
        ++num;
      }
      // The key is reserved before the duplicate check, so adding the same name again uses up
      // another key but keeps the first mapping.
      this.keyList.Add(str, null);
      if (this.nameKeyMapList.ContainsKey(name))
        return;
      this.nameKeyMapList.Add(name, new Tuple<string, string>(name, str));
    }

    public string GetKey(string name)
    {
      // Names without a mapping are their own key.
      return !this.nameKeyMapList.ContainsKey(name) ? name : this.nameKeyMapList[name].Item2;
    }

    public void Save(ISchDataSerializer serializer, string sectionName, string streamName)
    {
      // An empty map writes no stream, and Load then finds none and leaves the list empty.
      if (this.nameKeyMapList.Keys.Count == 0)
        return;
      serializer.StartStream(sectionName, streamName);
      serializer.Export_Instruction((byte) 0, "RECORD");
      serializer.Export_LongInt(this.nameKeyMapList.Keys.Count, "KeyCount");
      int num = 0;
      // SortedDictionary enumerates names in order, so index i in LibRef{i} and SectionKey{i} is
      // the name's sorted position.
      foreach (string key in this.nameKeyMapList.Keys)
      {
        Tuple<string, string> keyMap = this.nameKeyMapList[key];
        string str = num.ToString();
        serializer.Export_DynamicString(keyMap.Item1, "LibRef" + str);
        serializer.Export_DynamicString(keyMap.Item2, "SectionKey" + str);
        ++num;
      }
      serializer.EndStream();
    }

    public void Load(ISchDataSerializer serializer, string sectionName, string streamName)
    {
      // Cleared first, so a missing stream leaves an empty map and not the previous one.
      this.ClearAll();
      if (!serializer.StreamExists(sectionName, streamName))
        return;
      serializer.StartStream(sectionName, streamName);
      byte instruction = 0;
      serializer.Import_Instruction(ref instruction, "RECORD");
      int num1 = 0;
      serializer.Import_LongInt(ref num1, "KeyCount");
      for (int index = 0; index < num1; ++index)
      {
        string element1 = string.Empty;
        string str = index.ToString();
        serializer.Import_DynamicString(ref element1, "LibRef" + str);
        string element2 = string.Empty;
        serializer.Import_DynamicString(ref element2, "SectionKey" + str);
        // For duplicate names the first entry wins and the later key is not reserved.
        if (!this.nameKeyMapList.ContainsKey(element1))
        {
          this.nameKeyMapList.Add(element1, new Tuple<string, string>(element1, element2));
          if (!this.keyList.ContainsKey(element2))
            this.keyList.Add(element2, null);
        }
      }
    }
  }
}
