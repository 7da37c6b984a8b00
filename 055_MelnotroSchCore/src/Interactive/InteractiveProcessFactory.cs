/*
 * Creates interactive schematic commands, either through typed factory methods or from a JSON
 * string whose "Class" value names the command type. The constructor scans the executing assembly
 * for types assignable to ICmd and registers each one both under its class name and under the name
 * from CmdBase.GetDelphiTypeName. CreateFromData builds the named type with the view as its only
 * constructor argument, then lets the command restore its state from the same JSON object. The
 * Helper set through SetHelper is static, so every instance shares it.
 */
using Newtonsoft.Json.Linq;
using NLog;
using RT_DragDrop;
using RT_SchInteractive;
using RT_SupplierManager;
using RT_SupplyChain;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Linq;

using Sch;

using SCHInterfaces;

namespace Melnotro.Sch.Core.Interactive
{
    /// <summary>
    /// Represents a concrete contain of reusable graphical commands suitable for Schematic
    /// </summary>    
    public class InteractiveProcessFactory : IInteractiveProcessFactory
    {
        static public IInteractiveProcessHelper Helper { get; private set; }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keys are compared ignoring case, and each type adds two keys. Add throws on a key that
        /// is already present, so every class name and its converted name must differ from each
        /// other and from all other keys.
        /// </summary>
        private readonly Dictionary<string, Type> cmdTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public InteractiveProcessFactory()
        {
            var baseType = typeof(ICmd);

            // Get all type names for supported commands
            foreach (var cmdType in System.Reflection.Assembly.GetExecutingAssembly().GetTypes().Where(p => baseType.IsAssignableFrom(p)))
            {
                var cmdTypeName = cmdType.Name;
                var delphiCmdTypeName = CmdBase.GetDelphiTypeName(cmdTypeName);

                cmdTypes.Add(cmdTypeName, cmdType);
                cmdTypes.Add(delphiCmdTypeName, cmdType);
            }
        }

        public void SetHelper(IInteractiveProcessHelper argHelper)
        {
            Helper = argHelper;
        }

        public ICmd CreateGraphicallyEditWirePointCmd(ISCH_GraphicalViewInterface argSchView, IGraphicalObject argHandleToObject, int argIndex)
        {
            return new GraphicallyEditWirePointCmd(argSchView, argHandleToObject, argIndex);
        }

        public ICmd CreateGraphicallyEditPortWidthCmd(ISCH_GraphicalViewInterface argSchView,
            IGraphicalObject argHandleToObject)
        {
            return new GraphicallyEditPortWidth(argSchView, argHandleToObject);
        }

        public ICmd CreateGraphicallyEditPortWidthFromOriginCmd(ISCH_GraphicalViewInterface argSchView,
            IGraphicalObject argHandleToObject)
        {
            return new GraphicallyEditPortWidthFromOrigin(argSchView, argHandleToObject);
        }

        public ICmd CreateGraphicallyEditPortHeightCmd(ISCH_GraphicalViewInterface argSchView,
            IGraphicalObject argHandleToObject)
        {
            return new GraphicallyEditPortHeight(argSchView, argHandleToObject);
        }

        public ICmd CreateGraphicallyEditPortHeightFromOriginCmd(ISCH_GraphicalViewInterface argSchView,
            IGraphicalObject argHandleToObject)
        {
            return new GraphicallyEditPortHeightFromOrigin(argSchView, argHandleToObject);
        }

        public ICmd CreateGraphicallyEditLocationNotifyViewsCmd(ISCH_GraphicalViewInterface argSchView,
            IGraphicalObject argHandleToObject)
        {
            // Returns null unless the view's document is a schematic document, that is, one whose
            // object id is eSchDocument.
            if (!CanCreateInteractive(argSchView))
            {
                return null;
            }

            return new GraphicallyEditLocationNotifyViewsCmd(argSchView, argHandleToObject);
        }

        private bool CanCreateInteractive(ISCH_GraphicalViewInterface schView)
        {
            var schDoc = CmdBase.SchDocumentFromGraphicalInterface(schView);
            return schDoc != null && schDoc.GetState_ObjectId() == TObjectId.eSchDocument;
        }

        public ICmd CreateFromData(ISCH_GraphicalViewInterface argSchView, string argData)
        {
            try
            {
                // A JSON parse error, a type without a constructor that takes the view, or a
                // failed cast ends in the catch, which logs a warning with the raw data and
                // returns null. A missing or unknown "Class" returns null with no log.
                JObject jsonInformation = JObject.Parse(argData);

                JToken t;
                if (!jsonInformation.TryGetValue(@"Class", out t))
                    return null;

                var className = t.ToObject<string>();
                Type cmdTypeToCreate;

                if (string.IsNullOrEmpty(className) || !cmdTypes.TryGetValue(className, out cmdTypeToCreate))
                    return null;

                var cmd = (CmdBase)Activator.CreateInstance(cmdTypeToCreate, argSchView);

                // The bool result of SetStateFromObject is ignored, so the command is returned
                // even when restoring its state fails.
                cmd.SetStateFromObject(jsonInformation);

                return cmd;
            }
            catch (Exception ex)
            {
                Logger.Warn("Problem with creation interactive command from string: {0}\n{1}", ex.Message, argData);
            }

            return null;
        }
    }
}
