using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PDNA.DataModel;

namespace PDNAnalyzer.Implementation.Editors
{
    /// <summary>
    /// Edits a copy of a model's values (or those of one category) in a property grid and, where components are
    /// offered, the component the model sits on. The copy is taken only when the editor is accepted.
    /// </summary>
    public class ModelEditor : UserControl
    {
        private readonly Label componentLabel = new Label { Text = "Component", Dock = DockStyle.Top, Height = 18 };
        private readonly ComboBox componentBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
        private readonly Button okButton = new Button { Text = "&OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        private readonly Button cancelButton = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
        private List<ComponentObject> components = new List<ComponentObject>();

        public ModelEditor()
        {
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            Controls.Add(propertyGrid);
            Controls.Add(componentBox);
            Controls.Add(componentLabel);
            Controls.Add(buttons);
            Size = new System.Drawing.Size(320, 360);
        }

        public Button AcceptButton => okButton;

        public Button CancelButton => cancelButton;

        /// <summary>
        /// The copy being edited.
        /// </summary>
        public object Model { get; private set; }

        /// <summary>
        /// The component chosen, or null where none is offered or chosen.
        /// </summary>
        public ComponentObject PickedComponent => componentBox.SelectedIndex >= 0 ? components[componentBox.SelectedIndex] : null;

        /// <summary>
        /// With components (null for none) the current one is chosen first; with a category only that category's
        /// values are shown.
        /// </summary>
        public void Init(object model, IEnumerable<ComponentObject> components, ComponentObject current, string category = null)
        {
            Model = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(model, null);
            this.components = components?.OrderBy(x => x.Designator).ToList() ?? new List<ComponentObject>();
            componentLabel.Visible = componentBox.Visible = components != null;
            componentBox.Items.Clear();
            componentBox.Items.AddRange(this.components.Select(x => (object)x.Designator).ToArray());
            componentBox.SelectedIndex = this.components.IndexOf(current);
            if (category != null)
            {
                propertyGrid.BrowsableAttributes = new AttributeCollection(new CategoryAttribute(category));
            }
            propertyGrid.SelectedObject = Model;
        }
    }
}
