// Stand-in for the host's Sch.CmdBase, the base of the schematic editor's interactive commands.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RT_SchInteractive;
using Rt_Schematic;
using SCHInterfaces;

namespace Sch
{
    /// <summary>
    /// Holds the view a command runs in and its named key handlers; the host's mouse and key
    /// loop that drives the hooks is not here.
    /// </summary>
    public abstract class CmdBase : ICmd
    {
        private readonly Dictionary<string, Action> handlers = new Dictionary<string, Action>();

        protected CmdBase(ISCH_GraphicalViewInterface schView)
        {
            SchView = schView;
            InitHandlers();
        }

        protected ISCH_GraphicalViewInterface SchView { get; }

        protected ISch_Document SchDocument => SchDocumentFromGraphicalInterface(SchView);

        protected IWirerManager WirerManager => SCH.GlobalVars.GetSchServerModule() as IWirerManager;

        protected bool AltDown { get; set; }

        protected rt_basic.TLocation LastCursorLocation { get; set; }

        /// <summary>
        /// The Delphi form of a command class name, under which the host also names it.
        /// </summary>
        public static string GetDelphiTypeName(string typeName) => "T" + typeName;

        public static ISch_Document SchDocumentFromGraphicalInterface(ISCH_GraphicalViewInterface schView) =>
            schView?.GetOwnerDocument() as ISch_Document;

        public virtual void Init()
        {
        }

        public virtual void Cancel()
        {
        }

        public virtual void Finish()
        {
        }

        /// <summary>
        /// The saved state: the class name and what AddCreationParams adds.
        /// </summary>
        public string GetCreationData()
        {
            var dataObject = new JObject { { "Class", GetType().Name } };
            AddCreationParams(dataObject);
            return dataObject.ToString();
        }

        protected virtual void AddCreationParams(JObject dataObject)
        {
        }

        public virtual bool SetStateFromObject(JObject dataObject) => true;

        protected virtual void InitHandlers()
        {
        }

        protected void AddHandler(string name, Action handler)
        {
            handlers[name] = handler;
        }

        /// <summary>
        /// Runs the handler registered under the name; false when there is none.
        /// </summary>
        public bool Handle(string name)
        {
            if (!handlers.TryGetValue(name, out var handler))
            {
                return false;
            }

            handler();
            return true;
        }

        protected virtual void OnMouseMove(rt_basic.TLocation location)
        {
            LastCursorLocation = location;
        }

        protected bool PauseInteractiveProcesses() => false;

        protected void UpdateCursorFromObject()
        {
        }
    }
}
