/*
 * Imports a version-5 sheet and rebuilds its reuse-block information from the optional ReuseBlocks
 * stream. The stream's record header is read and discarded, and an embedded binary object is
 * pulled out. Its bytes are parsed as a counted list of blocks, each holding seven length-prefixed
 * ASCII strings followed by a counted list of part pairs. Parsed entries go straight into the
 * sheet's own reuse-block list, which is emptied first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;

namespace Melnotro.Sch.DataModel.ImportExport
{
  public class SchDataImporterSheetV5 : SchDataImporterDocumentV5
  {
    /// <summary>
    /// Null when the document passed in is not an ISchDataSheet, and
    /// ReadAndProcessReuseBlockInfoList dereferences it.
    /// </summary>
    private ISchDataSheet Sheet { get; }

    public SchDataImporterSheetV5(
      ISchDataDocument document,
      string fileName,
      ISchDataSerializer serializer,
      IDataModelEventHandler eventHandler)
      : base(document, fileName, serializer, eventHandler)
    {
      Sheet = document as ISchDataSheet;
    }

    protected override int GetImportedDocumentBinaryCode() => 31;

    protected override void ReadAndProcessReuseBlockInfoList()
    {
      List<ISchDataReuseBlockInfo> reuseBlockInfoList = Sheet.GetReuseBlockInfoList();
      // Because the list is cleared first, a sheet with no ReuseBlocks stream, or with an empty or
      // rejected payload, ends up with an empty list.
      reuseBlockInfoList.Clear();
      SchDataEmbeddedObject embeddedObject = ReadReuseBlocksData();
      if (embeddedObject == null)
        return;
      ProcessReuseBlocksData(embeddedObject, reuseBlockInfoList, Encoding.ASCII);
    }

    private SchDataEmbeddedObject ReadReuseBlocksData()
    {
      // A missing stream means there are no reuse blocks, and the serializer is not started.
      if (!Serializer.StreamExists(string.Empty, "ReuseBlocks"))
        return null;
      Serializer.StartStream(string.Empty, "ReuseBlocks");
      byte b = 0;
      Serializer.Import_Instruction(ref b, "RECORD");
      string s = string.Empty;
      Serializer.Import_String(ref s, "HEADER");
      SchDataEmbeddedObject embeddedObject = null;
      Serializer.Import_Instruction(ref b, "BINARY");
      // Only a BINARY instruction byte of 208 carries an embedded object. Any other value leaves
      // the result null.
      if ((int) b == 208)
      {
        embeddedObject = new SchDataEmbeddedObject();
        embeddedObject.ImportFromFile(Serializer);
      }
      // The stream is ended on both paths, so every StartStream here is matched by an EndStream.
      Serializer.EndStream();
      return embeddedObject;
    }

    private void ProcessReuseBlocksData(
      SchDataEmbeddedObject dataObject,
      List<ISchDataReuseBlockInfo> infoList,
      Encoding encoding)
    {
      byte[] objectData = dataObject.GetData();
      // An embedded object with no bytes adds nothing.
      if (objectData.Length == 0)
        return;
      using (MemoryStream memoryStream = new MemoryStream(objectData))
      {
        // The first int acts as a gate. Values above 1 stop parsing with nothing added, while 0, 1
        // and negative values continue.
        if (ReadInt(memoryStream) > 1)
          return;
        // The block count follows, and a count of 0 or less adds no blocks.
        for (int remainingBlocks = ReadInt(memoryStream); remainingBlocks > 0; --remainingBlocks)
        {
          string blockId = ReadString(memoryStream, encoding);
          string blockVaultGuid = ReadString(memoryStream, encoding);
          string blockItemGuid = ReadString(memoryStream, encoding);
          string blockItemRevisionGuid = ReadString(memoryStream, encoding);
          string schSnippetVaultGuid = ReadString(memoryStream, encoding);
          string schSnippetItemGuid = ReadString(memoryStream, encoding);
          string schSnippetItemRevisionGuid = ReadString(memoryStream, encoding);
          SchDataReuseBlockInfo reuseBlockInfo = new SchDataReuseBlockInfo(blockId, blockVaultGuid, blockItemGuid, blockItemRevisionGuid, schSnippetVaultGuid, schSnippetItemGuid, schSnippetItemRevisionGuid);
          infoList.Add(reuseBlockInfo);
          // Each block's part count follows its seven strings. Parts are added to the block that
          // is already in the list.
          for (int remainingParts = ReadInt(memoryStream); remainingParts > 0; --remainingParts)
          {
            string uniqueId = ReadString(memoryStream, encoding);
            string uniqueIdInReuseBlock = ReadString(memoryStream, encoding);
            SchDataReuseBlockPartInfo partInfo = new SchDataReuseBlockPartInfo(uniqueId, uniqueIdInReuseBlock);
            reuseBlockInfo.GetPartInfoList().Add(partInfo);
          }
        }
      }

      // Reads four bytes as an Int32 in the platform byte order; for example, 02 00 00 00 gives 2
      // on little-endian hardware.
      int ReadInt(MemoryStream stream)
      {
        byte[] buffer = new byte[4];
        stream.Read(buffer, 0, buffer.Length);
        return BitConverter.ToInt32(buffer, 0);
      }

      // Each string is a four-byte length followed by that many bytes; for example, 03 00 00 00 41
      // 42 43 decodes to ABC under ASCII.
      string ReadString(MemoryStream stream, Encoding dataEncoding)
      {
        byte[] buffer1 = new byte[4];
        if (stream.Read(buffer1, 0, buffer1.Length) < buffer1.Length)
          throw new InvalidDataException("Unexpected end of reuse block data.");
        int dataLength = BitConverter.ToInt32(buffer1, 0);
        // A negative length, or one longer than the bytes left, throws InvalidDataException before
        // any buffer is allocated. A length of 0 gives an empty string.
        if (dataLength < 0 || dataLength > stream.Length - stream.Position)
          throw new InvalidDataException("Invalid string length in reuse block data.");
        byte[] buffer2 = new byte[dataLength];
        stream.Read(buffer2, 0, buffer2.Length);
        return dataEncoding.GetString(buffer2);
      }
    }
  }
}
