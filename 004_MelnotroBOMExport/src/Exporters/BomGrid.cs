/*
 * Builds a table view of a BOM manager. Columns follow the manager's visible order, and each
 * column gets a caption (parameter name or alias), a schema type and a width; Columns is
 * materialised as a list in the constructor. Rows is a deferred query with one Row per schema
 * component. Each Row computes its values on demand by looking up every column's Name in the
 * component's parameters. As a result, every enumeration of Rows or Values creates fresh objects.
 */
namespace Melnotro.BOM.Export.Exporters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melnotro.BOM.Schema;

    using ActiveBOM;

    using DXP;

    internal sealed class BomGrid
    {
        #region Constants
        private const int DefaultColumnWidth = 100;
        #endregion

        #region Constructor
        public BomGrid(IBomManager manager)
        {
            Manager = manager;

            var visibleOrderWithAliases = GetVisibleOrderWithAliases();
            // This is the case-insensitive set of display names (alias, else parameter name),
            // handed to SerializeNameToUniqueId when each column's Id is derived from its caption.
            var paramNames = new HashSet<string>(
                from vo in visibleOrderWithAliases
                select vo.Value ?? vo.Key,
                StringComparer.OrdinalIgnoreCase);

            // When the client reports the NoGUI feature, captions are raw parameter names and
            // aliases are ignored.
            bool useNames = GlobalVars.Client.ProductInfo().SupportsUIFeature("NoGUI", false);

            // The type falls back to String when no schema parameter definition matches the name
            // case-insensitively. The width comes from the second element of the visible-order
            // entry.
            Columns = (from vo in manager.Options.VisibleOrder
                       where visibleOrderWithAliases.ContainsKey(vo.Item1)
                       let name = vo.Item1
                       let caption = useNames ? name : visibleOrderWithAliases[name] ?? name
                       let type = manager.Schema.ParameterDefinitions.FirstOrDefault(pd => String.Equals(pd.Name, name, StringComparison.OrdinalIgnoreCase))?.Type ?? BomParameterType.String
                       let width = vo.Item2
                       select new Column(paramNames.SerializeNameToUniqueId(caption), name, caption, type, width)).ToList();

            // Deferred: nothing is read from the components until Rows is enumerated, and each
            // enumeration makes new Row objects.
            Rows = from c in manager.Schema.Components
                   select new Row(this, c);
        }
        #endregion

        #region Properties
        public IBomManager Manager { get; }
        public IEnumerable<Column> Columns { get; }
        public IEnumerable<Row> Rows { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Maps each visible parameter name to its alias, or to null when it has none. Only
        /// ActiveBOM managers supply aliases. ToDictionary throws if the visible order or the alias
        /// list repeats a name.
        /// </summary>
        private Dictionary<string, string> GetVisibleOrderWithAliases()
        {
            Dictionary<string, string> visibleOrderWithAliases;

            if (Manager.IsActiveBom())
            {
                var aliases = Manager.AsActiveBom().Options.ColumnsAliases.ToDictionary(ca => ca.Item1, ca => ca.Item2);

                visibleOrderWithAliases = Manager.Options.VisibleOrder.ToDictionary(v => v.Item1, v =>
                {
                    aliases.TryGetValue(v.Item1, out var alias);
                    // A blank or whitespace-only alias counts as no alias, so the caption falls
                    // back to the parameter name.
                    return string.IsNullOrWhiteSpace(alias) ? null : alias;
                });
            }
            else
            {
                visibleOrderWithAliases = Manager.Options.VisibleOrder.ToDictionary(v => v.Item1, v => (string)null);
            }

            return visibleOrderWithAliases;
        }
        #endregion

        #region Nested Classes
        public sealed class Column
        {
            #region Constructor
            public Column(string id, string name, string caption, BomParameterType type, int width)
            {
                Id = id;
                Name = name;
                Caption = caption;
                Type = type;
                // Zero or negative widths become 100; for example, 0 gives 100 while 150 stays
                // 150.
                Width = width > 0 ? width : BomGrid.DefaultColumnWidth;
            }
            #endregion

            #region Properties
            public string Id { get; }
            public string Name { get; }
            public string Caption { get; }
            public BomParameterType Type { get; }
            public int Width { get; }
            #endregion
        }
        
        public sealed class Row
        {
            #region Fields
            private readonly BomGrid grid;
            private readonly IBomComponent component;
            #endregion

            #region Constructor
            public Row(BomGrid grid, IBomComponent component)
            {
                this.grid = grid;
                this.component = component;
            }
            #endregion

            #region Properties
            /// <summary>
            /// One value per column in column order, each looked up by the column's Name, not by
            /// its Caption or Id.
            /// </summary>
            public IEnumerable<RowValue> Values => from c in grid.Columns
                                                   select new RowValue(c, this.component.Parameters.Value[c.Name]);
            #endregion
        }
        
        public sealed class RowValue
        {
            #region Constructor
            public RowValue(Column column, object value)
            {
                Column = column;
                Value = value;
            }
            #endregion

            #region Properties
            public Column Column { get; }
            public object Value { get; }
            #endregion
        }
        #endregion
    }
}    
