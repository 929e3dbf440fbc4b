// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): label groups, holding the
// texts of their labels.
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Civil.DatabaseServices
{
    public class LabelGroup : Entity
    {
        public List<string> Texts { get; set; } = new List<string>();

        /// <summary>Adds one block reference holding the labels' texts.</summary>
        public void Explode(DBObjectCollection entitySet) => entitySet.Add(new BlockReference { Texts = new List<string>(Texts) });
    }
}
