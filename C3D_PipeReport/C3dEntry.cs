using Autodesk.AutoCAD.Runtime;
using C3D_PipeReport.Commands;
using System;

namespace C3D_PipeReport
{
    public class C3dEntry: IExtensionApplication
    {
        public void Initialize()
        {
        }

        public void Terminate()
        {
        }

        /// <summary>
        /// Runs the export under a modal command. Any exception that leaves the export is caught
        /// here, so the command ends without a message.
        /// </summary>
        [CommandMethod("TrenchExcavationReport", CommandFlags.Modal)]
        public void ExportPipeTrenchDetails()
        {
            try
            {
                ExportPipeReport exportPipeReport = new ExportPipeReport();
                exportPipeReport.Export();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
