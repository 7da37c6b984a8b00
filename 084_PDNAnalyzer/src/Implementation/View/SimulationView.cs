using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PDNAnalyzer.Implementation.Controllers;
using PDNAnalyzer.Interfaces.View;

namespace PDNAnalyzer.Implementation.View
{
    /// <summary>
    /// The middle of the main view: the source and its power net, the loads and their power net and
    /// the ground net, laid out left to right. Views added for further loads and nets follow them. Clicks on the
    /// views, their delete buttons and the add-load button go to the controller.
    /// </summary>
    public class SimulationView : UserControl
    {
        private SimulatorController simulatorController;
        private readonly NetNameViewControl sourcePowerNetView = new NetNameViewControl();
        private readonly NetNameViewControl loadPowerNetView = new NetNameViewControl();
        private readonly NetNameViewControl groundNetView = new NetNameViewControl();
        private readonly SourceViewControl sourceView = new SourceViewControl();
        private readonly LoadViewControl loadView = new LoadViewControl();
        private readonly Button addLoadButton = new Button { Text = "Add Load", AutoSize = true };
        private readonly List<Control> addedViews = new List<Control>();

        public SimulationView()
        {
            Controls.AddRange(new Control[] { sourceView, sourcePowerNetView, loadPowerNetView, loadView, groundNetView, addLoadButton });
            sourcePowerNetView.MouseClick += (sender, e) => simulatorController?.HandleSelectSrcPowerNet(sourcePowerNetView);
            loadPowerNetView.MouseClick += (sender, e) => simulatorController?.HandleSelectLoadPowerNet(loadPowerNetView);
            groundNetView.MouseClick += (sender, e) => simulatorController?.HandleSelectGroundNet(groundNetView);
            sourceView.MouseClick += (sender, e) => simulatorController?.HandleEditSource(sourceView);
            sourceView.OnDelete += (sender, e) => simulatorController?.HandleDeleteSourceView(sourceView);
            WireLoadView(loadView);
            addLoadButton.Click += (sender, e) => simulatorController?.HandleAddLoad();
            AdjustSubviewsLocation();
        }

        private void WireLoadView(LoadViewControl view)
        {
            view.MouseClick += (sender, e) => simulatorController?.HandleEditLoad(view);
            view.OnDelete += (sender, e) => simulatorController?.HandleDeleteLoadView(view);
        }

        internal void SetController(SimulatorController controller)
        {
            simulatorController = controller;
        }

        public INetNameView SourcePowerNetView => sourcePowerNetView;

        public INetNameView LoadPowerNetView => loadPowerNetView;

        public INetNameView GroundNetView => groundNetView;

        public ISourceModelView SourceView() => sourceView;

        public ILoadModelView LoadView() => loadView;

        public ILoadModelView AddLoadView()
        {
            var view = new LoadViewControl();
            WireLoadView(view);
            return Add(view);
        }

        public INetNameView AddNetView() => Add(new NetNameViewControl());

        /// <summary>
        /// No component view is among the view's files, so none is added.
        /// </summary>
        public IComponentView AddComponentView() => null;

        /// <summary>
        /// Removes the views added since the last reset; the fixed ones stay.
        /// </summary>
        public void Reset()
        {
            foreach (var view in addedViews)
            {
                Controls.Remove(view);
                view.Dispose();
            }
            addedViews.Clear();
            AdjustSubviewsLocation();
        }

        public void AdjustSubviewsLocation()
        {
            int left = 0;
            foreach (Control view in Controls)
            {
                view.Location = new Point(left, 0);
                left += view.Width;
            }
        }

        public void UpdateView()
        {
            AdjustSubviewsLocation();
            Invalidate(true);
        }

        private T Add<T>(T view) where T : Control
        {
            addedViews.Add(view);
            Controls.Add(view);
            AdjustSubviewsLocation();
            return view;
        }
    }
}
