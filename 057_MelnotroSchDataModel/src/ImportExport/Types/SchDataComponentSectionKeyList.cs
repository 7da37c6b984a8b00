/*
 * Gives names at or above a length limit unique short keys, and saves or loads the name-to-key map
 * through a serializer stream. AddKey builds a key from the name's prefix and adds numeric
 * suffixes until the key is unused. GetKey translates a name and falls back to the name itself.
 * Save and Load write and read the map as numbered LibRef/SectionKey pairs, and Load clears both
 * collections first, so it replaces the map rather than merging into it.
 */
using System;
using System.Collections.Generic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.ImportExport.Types
{
  public class SchDataComponentSectionKeyList
  {
    /// <summary>
    /// Maps each name to a pair of the name and its key, kept sorted by name, which fixes the order
    /// in which Save writes them.
    /// </summary>
    private SortedDictionary<string, Tuple<string, string>> nameKeyMapList;
    /// <summary>
    /// Used as a set of keys already handed out, and its values are always null.
    /// </summary>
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

    public void AddKey(string name, int maxKeyLength)
    {
      // Names shorter than maxKeyLength get no key, so GetKey returns them unchanged.
      if (string.IsNullOrEmpty(name) || name.Length < maxKeyLength)
        return;
      string keyBase = name.Substring(0, maxKeyLength);
      int suffixNumber = 1;
      string key = keyBase;
      // A candidate key is rejected if taken or if its character at index 30 is a space. The
      // Length > 30 test keeps key[30] within the key; maxKeyLength of 30 or
      // less avoids the test.
      while (this.keyList.ContainsKey(key) || key.Length > 30 && (int) key[30] == 32)
      {
        string suffix = suffixNumber.ToString();
        // Trims keyBase so that base plus suffix fits maxKeyLength, and the trim persists. For
        // example, with maxKeyLength 8 and ABCDEFGH taken, the candidates run ABCDEFG1, ABCDEFG2,
        // and then at suffix 10 ABCDEF10.
        if (keyBase.Length + suffix.Length > maxKeyLength)
          keyBase = keyBase.Substring(0, maxKeyLength - suffix.Length);
        key = keyBase + suffix;
        ++suffixNumber;
      }
      // The new key is reserved even when the name is already mapped, and in that case the earlier
      // mapping is kept.
      this.keyList.Add(key, null);
      if (this.nameKeyMapList.ContainsKey(name))
        return;
      this.nameKeyMapList.Add(name, new Tuple<string, string>(name, key));
    }

    public string GetKey(string name)
    {
      return !this.nameKeyMapList.ContainsKey(name) ? name : this.nameKeyMapList[name].Item2;
    }

    public void Save(ISchDataSerializer serializer, string sectionName, string streamName)
    {
      // Nothing is written, not even an empty stream, when no names are mapped.
      if (this.nameKeyMapList.Keys.Count == 0)
        return;
      serializer.StartStream(sectionName, streamName);
      serializer.Export_Instruction((byte) 0, "RECORD");
      serializer.Export_LongInt(this.nameKeyMapList.Keys.Count, "KeyCount");
      int index = 0;
      // Pairs are numbered from 0 in sorted name order, for example LibRef0 and SectionKey0 for
      // the first name.
      foreach (string key in this.nameKeyMapList.Keys)
      {
        Tuple<string, string> keyMap = this.nameKeyMapList[key];
        string indexText = index.ToString();
        serializer.Export_DynamicString(keyMap.Item1, "LibRef" + indexText);
        serializer.Export_DynamicString(keyMap.Item2, "SectionKey" + indexText);
        ++index;
      }
      serializer.EndStream();
    }

    public void Load(ISchDataSerializer serializer, string sectionName, string streamName)
    {
      // Both collections are cleared before the stream check, so a missing stream leaves the map
      // empty.
      this.ClearAll();
      if (!serializer.StreamExists(sectionName, streamName))
        return;
      serializer.StartStream(sectionName, streamName);
      byte instruction = 0;
      serializer.Import_Instruction(ref instruction, "RECORD");
      int keyCount = 0;
      serializer.Import_LongInt(ref keyCount, "KeyCount");
      for (int index = 0; index < keyCount; ++index)
      {
        string libRef = string.Empty;
        string indexText = index.ToString();
        serializer.Import_DynamicString(ref libRef, "LibRef" + indexText);
        string sectionKey = string.Empty;
        serializer.Import_DynamicString(ref sectionKey, "SectionKey" + indexText);
        // A libRef that was already read keeps its first key, and later duplicates are dropped. A
        // key seen before is not added to keyList twice.
        if (!this.nameKeyMapList.ContainsKey(libRef))
        {
          this.nameKeyMapList.Add(libRef, new Tuple<string, string>(libRef, sectionKey));
          if (!this.keyList.ContainsKey(sectionKey))
            this.keyList.Add(sectionKey, null);
        }
      }
    }
  }
}
