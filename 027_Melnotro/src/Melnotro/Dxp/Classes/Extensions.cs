/*
 * Turns host collections, which expose a count and an indexed getter, into lazy IEnumerable
 * sequences, and converts between version-control file name lists and string lists. The
 * interface-list overloads wrap the raw list in an adapter from Factory and map indexes through
 * the generic GetEnumerable. GetOpenDocuments walks every server module of a client and yields the
 * file names of documents that match a kind.
 */
using Basic.DotNetHelpers;
using RT_ClientServerInterface;
using RT_CommonInterfaces;
using RT_InterfaceListAdapter;
using RT_VCSFileNames;
using rt_basic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Dxp.Classes
{
    public static class Extensions
    {
        public static IEnumerable<T> GetEnumerable<T>(int count, Func<int, T> itemProvider)
        {
            // The sequence is lazy: itemProvider runs for indexes 0 to count-1 only as it is
            // enumerated, and runs again on each new enumeration. A negative count makes
            // Enumerable.Range throw.
            return Enumerable.Range(0, count).Select(itemProvider);
        }

        public static IEnumerable<T> GetEnumerable<T>(this IInterfaces list)
        {
            // Boxing the item to object before the cast makes it a checked cast, so an item that
            // is not a T throws InvalidCastException during enumeration.
            return GetEnumerable<T>(list.GetCount(), index => (T)(object)list.GetItem(index));
        }
        
        public static IEnumerable<T> GetEnumerable<T>(this IInterfaceList list)
        {
            IInterfaceListAdapter interfaceListAdapter = Factory.CreateInterfaceListAdapter(list);
            // The adapter is created and its count read at call time, but items are fetched and
            // cast only when the sequence is enumerated.
            return GetEnumerable<object>(interfaceListAdapter.GetCount(), interfaceListAdapter.Get)
                .Cast<T>();
        }
        
        /// <summary>
        /// Note: This method assumes that IInterfaceList contains only IUnknown interfaces.
        /// Do not use it for IInterfaceList that may be mixed with other types such as BSTR or VT_DISPATCH, etc.
        /// </summary>
        public static IEnumerable<T> GetEnumerableHardInterface<T>(this IInterfaceList list) where T : class
        {
            IInterfaceListAdapter interfaceListAdapter = Factory.CreateInterfaceListAdapter(list);
            // Each item goes through GetHardInterfaceByDispatch<T> instead of a plain cast.
            return GetEnumerable<object>(interfaceListAdapter.GetCount(), interfaceListAdapter.Get)
                .Select(DXP.DxpSdkLibrary.GetHardInterfaceByDispatch<T>);
        }

        public static bool IsEmpty(this IInterfaceList list)
        {
            return Factory.CreateInterfaceListAdapter(list).GetCount() == 0;
        }

        public static IEnumerable<string> GetOpenDocuments(this IClient client, string documentKind)
        {
            // This is an iterator, so the counts are read only when enumeration starts, and they
            // are re-read on each loop pass.
            for (int i = 0; i < client.GetCount(); i++)
            {
                IServerModule module = client.GetServerModule(i);
                for (int j = 0; j < module.GetDocumentCount(); j++)
                {
                    IServerDocument document = module.GetDocuments(j);
                    string kind = document.GetKind();

                    // A document with an empty kind is yielded for every requested kind; any other
                    // kind must match ignoring case.
                    if (string.Equals(kind, string.Empty) || string.Equals(kind, documentKind, StringComparison.OrdinalIgnoreCase))
                    {
                        yield return document.GetFileName();
                    }
                }
            }
        }

        public static IList<string> ConvertToStringList(this IVcsFileNamesFactory vcsFileNamesFactory, IVcsFileNames fileNames)
        {
            // Copies the names into a new list in index order.
            return Enumerable
                .Range(0, fileNames.GetCount())
                .Select(fileNames.GetItems)
                .ToList();
        }

        public static IVcsFileNames CreateFromFileNames(this IVcsFileNamesFactory vcsFileNamesFactory, IEnumerable<string> fileNames)
        {
            // Starts from the factory's empty list and adds each name in enumeration order.
            IVcsFileNames result = vcsFileNamesFactory.GetEmptyList();
            foreach (string fn in fileNames)
            {
                result.Add(fn);
            }

            return result;
        }
    }
}
