/*
 * Color legend data serialized with Json.NET: colors, a name, patch index lists, text labels and
 * vertex coordinate triples. The copy constructor builds a deep copy, so Translate can move the
 * copy without changing its source. ToJsonString wraps the serialized object under a "name" key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;


namespace PDNAnalyzer.Data
{
    public class JsonColorLegend
    {
        [JsonProperty("Colors")]
        public IList<uint> Colors { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Patches")]
        public IList<IList<int>> Patches { get; set; }

        [JsonProperty("Texts")]
        public IList<JsonText> Texts { get; set; }

        [JsonProperty("Vertices")]
        public IList<IList<int>> Vertices { get; set; }

        public String ToJsonString()
        {
            var body = JsonConvert.SerializeObject(this);
            // With a body of {"Colors":[],...}, this returns {"name" :{"Colors":[],...}}.
            return "{" + String.Format("\"name\" :{0}", body) + "}";
        }


        /// <summary>
        /// Every list starts empty rather than null, so the copy constructor and Translate can
        /// enumerate a fresh legend.
        /// </summary>
        public JsonColorLegend()
        {
            Name = "";
            Colors = new List<uint>();
            Patches = new List<IList<int>>();
            Texts = new List<JsonText>();
            Vertices = new List<IList<int>>();
        }
        /// <summary>
        /// Each inner list and each JsonText is copied, so changes to the copy leave copyFrom
        /// untouched. A null list in copyFrom makes this throw.
        /// </summary>
        public JsonColorLegend(JsonColorLegend copyFrom)
        {
            Colors = new List<uint>(copyFrom.Colors.ToArray());
            Name = copyFrom.Name;
            Patches = new List<IList<int>>(copyFrom.Patches.Count);
            foreach(var ps in copyFrom.Patches)
            {
                Patches.Add(new List<int>(ps.ToArray()));
            }
            Texts = new List<JsonText>(copyFrom.Texts.Count);
            foreach (var t in copyFrom.Texts)
            {
                Texts.Add(new JsonText(t));
            }
            Vertices = new List<IList<int>>(copyFrom.Vertices.Count);
            foreach (var vs in copyFrom.Vertices)
            {
                Vertices.Add(new List<int>(vs.ToArray()));
            }
        }
        /// <summary>
        /// Each vertex list needs at least three entries, read as x, y, z; a shorter one throws.
        /// Patches are left unchanged. For example, vertex [10,20,0] moved by (5,-5,1) becomes
        /// [15,15,1].
        /// </summary>
        public void Translate(int dx,int dy, int dz)
        {
            foreach(var v in this.Vertices)
            {
                v[0] += dx;
                v[1] += dy;
                v[2] += dz;
            }

            foreach (var t in this.Texts)
            {
                t.X += dx; t.Y += dy; t.Z += dz;
            }
        }


       
    }
}
