/*
 * Connects host commands to the handlers in GalroZo's Commands class. When the host calls
 * InitializeCommands, five command names are registered, each with an execute method and a state
 * method on this module. Each of those private methods builds a new Commands object and forwards
 * its arguments to it. As a result, no state carries over between calls, and ref outputs such as
 * argEnabled or argCaption come straight from Commands. The module creates no documents of its
 * own.
 */
namespace CSharpPlugin
{
    using System;
    using System.Windows;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    using DXP;

    /// <summary>
    /// AutoDispatch gives COM clients a late-bound IDispatch interface to this class rather than a
    /// typed one.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class PluginServerModule : ServerModule
    {
        /// <summary>
        /// Passes the client and module name unchanged to ServerModule and adds no setup of its
        /// own.
        /// </summary>
        public PluginServerModule(IClient argClient, string argModuleName)
          : base(argClient, argModuleName)
        {
        }

        protected override void InitializeCommands()
        {
            // The string is the name the host invokes; the first delegate runs the command, and
            // the second fills the ref state arguments.
            CommandLauncher.RegisterCommand("LocateBOM", Command_LocateBOM, GetState_LocateBOM);
            // The registered name GenPartNumber differs from the method names, so callers must use
            // this shorter string.
            CommandLauncher.RegisterCommand("GenPartNumber", Command_GeneratePartNumber, GetState_GeneratePartNumber);
            CommandLauncher.RegisterCommand("CreateBOM", Command_CreateBOM, GetState_CreateBOM);
            CommandLauncher.RegisterCommand("CreateCatalog", Command_CreateCatalog, GetState_CreateCatalog);
            CommandLauncher.RegisterCommand("Configure", Command_Configure, GetState_Configure);
        }

        protected override IServerDocument NewDocumentInstance(String kind, String fileName)
        {
            // Returns null for every kind and file name, so this module supplies no document type.
            return null;
        }

        private void GetState_LocateBOM(
            IServerDocumentView argContext,
            ref String argParameters,
            ref bool argEnabled,
            ref bool argChecked,
            ref bool argVisible,
            ref String argCaption,
            ref String argImageFile)
        {
            // A new Commands instance is made for each query, so nothing is cached here, and
            // whatever it writes to the ref arguments reaches the caller directly.
            new GalroZo.Source_Code.Commands.Commands().GetState_LocateBOM(argContext, ref argParameters, ref argEnabled, ref argChecked, ref argVisible, ref argCaption, ref argImageFile);
        }

        private void Command_LocateBOM(
            IServerDocumentView argView,
            ref String argParameters)
        {
            new GalroZo.Source_Code.Commands.Commands().Command_LocateBOM(argView, ref argParameters);
        } 
        private   void GetState_CreateBOM(
            IServerDocumentView argContext,
            ref String argParameters,
            ref bool argEnabled,
            ref bool argChecked,
            ref bool argVisible,
            ref String argCaption,
            ref String argImageFile)
        {
            new GalroZo.Source_Code.Commands.Commands().GetState_CreateBOM(argContext, ref argParameters, ref argEnabled, ref argChecked, ref argVisible, ref argCaption, ref argImageFile);
        } 

        private  void Command_CreateBOM(
            IServerDocumentView argView,
            ref String argParameters)
        {
            new GalroZo.Source_Code.Commands.Commands().Command_CreateBOM(argView, ref argParameters);
        }

        private void GetState_CreateCatalog(
            IServerDocumentView argContext,
            ref String argParameters,
            ref bool argEnabled,
            ref bool argChecked,
            ref bool argVisible,
            ref String argCaption,
            ref String argImageFile)
        {
            new GalroZo.Source_Code.Commands.Commands().GetState_CreateCatalog(argContext, ref argParameters, ref argEnabled, ref argChecked, ref argVisible, ref argCaption, ref argImageFile);
        }

        private void Command_CreateCatalog(
            IServerDocumentView argView,
            ref String argParameters)
        {
            new GalroZo.Source_Code.Commands.Commands().Command_CreateCatalog(argView, ref argParameters);
        }

        private void GetState_Configure(
            IServerDocumentView argContext,
            ref String argParameters,
            ref bool argEnabled,
            ref bool argChecked,
            ref bool argVisible,
            ref String argCaption,
            ref String argImageFile)
        {
            new GalroZo.Source_Code.Commands.Commands().GetState_Configure(argContext, ref argParameters, ref argEnabled, ref argChecked, ref argVisible, ref argCaption, ref argImageFile);
        }

        private void Command_Configure(
            IServerDocumentView argView,
            ref String argParameters)
        {
            new GalroZo.Source_Code.Commands.Commands().Command_Configure(argView, ref argParameters);
        }
         
        /// <summary>
        /// With no access modifier this method is private like the others; only the delegate passed
        /// in InitializeCommands makes it reachable.
        /// </summary>
        void Command_GeneratePartNumber(IServerDocumentView argView, ref string argParametes)
        {
            new GalroZo.Source_Code.Commands.Commands().Command_GeneratePartNumber(argView, ref argParametes);
        }
         
        private void GetState_GeneratePartNumber(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
        {
            new GalroZo.Source_Code.Commands.Commands().GetState_GeneratePartNumber(argContext, ref argParameters, ref argEnabled, ref argChecked, ref argVisible, ref argCaption, ref argImageFile);
        }
    }

    public interface IPluginFactory
    {
        /// <summary>
        /// Takes a client and returns an untyped object, which callers must cast themselves.
        /// </summary>
        Object InvokePluginFactory(IClient a);
    }
}
