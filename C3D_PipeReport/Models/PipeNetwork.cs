/*
 * Holds a network's name, its Civil 3D object and its pipes, with no logic of its own.
 */
using Autodesk.Civil.DatabaseServices;
using System.Collections.Generic;

namespace C3D_PipeReport.Models
{
    public class PipeNetwork
    {
        public string Name { get; set; }
        public Network PipeNetworkCivil { get; set; }
        public List<Pipe> PipesCivil { get; set; }
    }
}
