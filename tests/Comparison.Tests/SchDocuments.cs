/*
 * Builds schematic sheets and their workspace documents out of HostObject objects whose member
 * answers are set here, and records what the code under test asks of them. The constructor makes
 * the client hand out an "SCH" server. That server looks sheets up in the shared documents
 * dictionary and records saves, and the client also counts document closes. Sheet registers its
 * sheet under the path before returning the IDocument, so the server can only find sheets built
 * through the same instance. Object gives every object an id, a handle, a description and a new
 * child iterator on each request. Component and NetLabel add the compared properties and a
 * Replicate answer on top of that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Interop;
using Rt_Schematic;
using RT_ClientServerInterface;
using RT_LoggerInterfaces;
using RT_Workspace;

namespace Comparison.Tests
{
    /// <summary>
    /// Schematic documents built on the host stand-ins: the SCH server finds them by path, each
    /// object iterates its own children, and what the painter and the server are asked is recorded.
    /// </summary>
    internal class SchDocuments
    {
        /// <summary>
        /// Paths are compared ignoring case, so a lookup that differs only in letter case still
        /// finds the sheet. Building a second sheet on the same path replaces the first.
        /// </summary>
        private readonly Dictionary<string, ISch_Document> documents = new Dictionary<string, ISch_Document>(StringComparer.OrdinalIgnoreCase);

        public SchDocuments(IClient client)
        {
            Client = client;
            Server = HostObject.Create<ISch_ServerInterface>();
            // An unregistered path answers null rather than throwing.
            HostObject.Answer(Server, "GetSchDocumentByPathWrapped", args => documents.TryGetValue((string)args[0], out var d) ? d : null);
            // The second argument is the save path. It is recorded and the save always reports
            // success.
            HostObject.Answer(Server, "SaveSchDocument", args => { Saved.Add((string)args[1]); return true; });
            HostObject.Answer(client, "GetServerModuleByName", args => (string)args[0] == "SCH" ? Server : null);
            HostObject.Answer(client, "OpenNewDocument", args => HostObject.Create<IServerDocument>());
            // The answer is the count before the increment; tests read only Closed.
            HostObject.Answer(client, "CloseDocument", args => Closed++);
        }

        public IClient Client { get; }
        public ISch_ServerInterface Server { get; }
        public List<string> Saved { get; } = new List<string>();
        public List<ISch_BasicContainer> AddedToDocument { get; } = new List<ISch_BasicContainer>();
        public int Closed { get; private set; }

        /// <summary>
        /// The description is the object id name followed by the handle, for example "eSchComponent
        /// C1".
        /// </summary>
        public static T Object<T>(TObjectId objectId, string handle, params ISch_BasicContainer[] children) where T : class, ISch_BasicContainer
        {
            var obj = HostObject.Create<T>();
            HostObject.Answer(obj, "GetState_ObjectId", objectId);
            HostObject.Answer(obj, "GetState_Handle", handle);
            HostObject.Answer(obj, "GetState_DescriptionString", objectId + " " + handle);
            // A new iterator is made on every SchIterator_Create call, so two walks over the same
            // object never share a position.
            HostObject.Answer(obj, "SchIterator_Create", args => Iterator(children));
            return obj;
        }

        private static ISch_Iterator Iterator(IList<ISch_BasicContainer> items)
        {
            // Both answers capture next. FirstSchObject resets it to 0, returns items[0] and moves
            // on to 1. Past the end both answer null, which ends the caller's walk; an empty list
            // answers null at once.
            int next = 0;
            var iterator = HostObject.Create<ISch_Iterator>();
            HostObject.Answer(iterator, "FirstSchObject", args => (next = 0) < items.Count ? items[next++] : null);
            HostObject.Answer(iterator, "NextSchObject", args => next < items.Count ? items[next++] : null);
            return iterator;
        }

        /// <summary>A sheet saved under the path, with a document the workspace hands out for it.</summary>
        public IDocument Sheet(string path, params ISch_BasicContainer[] objects)
        {
            // Writes an empty file so that the path exists on disk.
            File.WriteAllText(path, "");
            // The sheet's handle is its file name, for example "Base.SchDoc".
            var sheet = Object<ISch_Sheet>(TObjectId.eSheet, Path.GetFileName(path), objects);
            HostObject.Answer(sheet, "GetState_DocumentName", path);
            // Every object the code under test adds to this sheet is recorded in AddedToDocument.
            HostObject.Answer(sheet, "AddSchObject", args => { AddedToDocument.Add((ISch_BasicContainer)args[0]); return null; });
            documents[path] = sheet;
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_FullPath", path);
            HostObject.Answer(document, "DM_FileName", Path.GetFileName(path));
            HostObject.Answer(document, "DM_DocumentKind", "SCH");
            HostObject.Answer(document, "DM_DocumentID", Path.GetFileName(path));
            HostObject.Answer(document, "DM_ServerDocument", HostObject.Create<IServerDocument>());
            return document;
        }

        public static ISch_Component Component(string handle, string description)
        {
            var component = Object<ISch_Component>(TObjectId.eSchComponent, handle);
            HostObject.Answer(component, "GetState_ComponentDescription", description);
            // The replica is a new, childless component whose handle gains "-copy". It has no
            // description answer.
            HostObject.Answer(component, "Replicate", args => Object<ISch_Component>(TObjectId.eSchComponent, handle + "-copy"));
            return component;
        }

        public static ISch_BasicContainer NetLabel(string handle, string text, int x)
        {
            var label = Object<ISch_NetLabel>(TObjectId.eSchNetLabel, handle);
            HostObject.Answer(label, "GetState_Text", text);
            // Y is fixed at 100, so only X tells labels apart by location.
            HostObject.Answer(label, "GetState_Location", new rt_basic.TLocation { X = x, Y = 100 });
            HostObject.Answer(label, "Replicate", args => Object<ISch_NetLabel>(TObjectId.eSchNetLabel, handle + "-copy"));
            return label;
        }

        public static ILogger Logger(List<string> messages)
        {
            var logger = HostObject.Create<ILogger>();
            // Each level name becomes an answered member that logs "Level: message", for example
            // "Warn: text". Every pass of the foreach gets its own level variable, so each answer
            // keeps its own name.
            foreach (var level in new[] { "Fatal", "Error", "Warn", "Info", "Debug", "Trace" })
                HostObject.Answer(logger, level, args => { messages.Add(level + ": " + args[0]); return null; });
            return logger;
        }

        public static string NewFolder()
        {
            // Each call makes a new folder under the temp path with a GUID name, so runs never
            // share files. Nothing here deletes it.
            var folder = Path.Combine(Path.GetTempPath(), "Comparison.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
