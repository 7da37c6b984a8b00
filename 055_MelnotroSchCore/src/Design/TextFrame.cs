/*
 * Text frame object that uses its ISchDataTextFrame data to report whether the text holds links,
 * and how many links it has per referenced workspace object.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using RT_Workspace;

namespace Melnotro.Sch.Core.Design
{
    public class TextFrame : BaseObject
    {
        public new ISchDataTextFrame SchData => base.SchData as ISchDataTextFrame;

        public TextFrame(Layer2Id id) : base(id)
        {
        }

        public TextFrame(TextFrame textFrame) : base(textFrame)
        {
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// The text counts as having links whenever the parser says it needs parsing.
        /// </summary>
        public bool HasAnyLinks()
        {
            return TextObjectParser.NeedParsing(SchData.GetText());
        }

        public IReadOnlyDictionary<TWorkspaceObjectId, int> GetLinksCountByObjectId()
        {
            var dictionary = SchData.GetReferencesByObjectId();
            // When the data gives no per-object map, a one-entry map is built that places the
            // whole link count under the null object id; for example, three links give {null id:
            // 3}.
            if (dictionary == null)
            {
                dictionary = new Dictionary<TWorkspaceObjectId, int>
                {
                    { TWorkspaceObjectId.c_NullTWorkspaceObjectId, TextObjectParser.GetLinksCount(SchData) }
                };
            }

            return dictionary;
        }
    }
}
