/*
 * Forwards library-editor events to the inherited ViewNotifier: components added, removed or
 * renamed, the current part or display mode removed, zoom info stored or cleared, and component
 * zoom. Each method captures its arguments in a lambda and passes it to Notify, which decides
 * where the call is delivered.
 */
using System;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.BaseObjects
{
    public class LibraryViewNotifier : ViewNotifier, ILibraryViewNotifier
    {
        /// <summary>
        /// The provider is handed to the base class unchanged, and this class keeps no state of its
        /// own.
        /// </summary>
        public LibraryViewNotifier( Func<IViewNotifier> provider )
            : base( provider )
        {
        }

        public void Notify_AddComponent( ISchComponent argSchComponent )
        {
            Notify( ( n ) => n.Notify_AddComponent( argSchComponent ) );
        }

        public void Notify_RemoveComponent( ISchComponent argSchComponent )
        {
            Notify( ( n ) => n.Notify_RemoveComponent( argSchComponent ) );
        }

        public void Notify_RemoveCurrentPart( ISchComponent argSchComponent )
        {
            Notify( ( n ) => n.Notify_RemoveCurrentPart( argSchComponent ) );
        }

        public void Notify_RemoveCurrentDisplayMode( ISchComponent argSchComponent )
        {
            Notify( ( n ) => n.Notify_RemoveCurrentDisplayMode( argSchComponent ) );
        }

        public void Notify_RenameComponent( string argOldLibReference, string argNewLibReference )
        {
            Notify( ( n ) => n.Notify_RenameComponent( argOldLibReference, argNewLibReference ) );
        }

        public void Notify_StoreZoomingInfo( TMyRect argZoomRect )
        {
            Notify( ( n ) => n.Notify_StoreZoomingInfo( argZoomRect ) );
        }

        public void Notify_ClearZoomingInfo()
        {
            Notify( ( n ) => n.Notify_ClearZoomingInfo() );
        }

        public void Notify_ZoomComponent()
        {
            Notify( ( n ) => n.Notify_ZoomComponent() );
        }
    }
}
