/*
 * Holds the selections, dialog flags and shared parameters that the interchange commands and their
 * dialogs pass to each other through static properties. A command fills in the picked alignments,
 * the TIN surface and the label set. It then shows a dialog, and after the dialog closes it reads
 * the flags back to decide which dialog or drawing step comes next. The values persist between
 * command runs because they are static, so a command resets any flag it needs to start cleared.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.DatabaseServices;
using System.Windows.Forms;

namespace TrumphetInterchange
{
    class Inputs
    {
        //Loop

        public static string alignName { get; set; }
        public static string profileviewName { get; set; }
        /// <summary>
        /// LoopQuadrant writes the incoming and outgoing parent-alignment stations of the picked
        /// loop point into this instance.
        /// </summary>
        public static ConnectedAlignmentParams connectedAlignmentParams { get; set; } = new ConnectedAlignmentParams();
        public static PromptPointResult Ptper { get; set; } = null;
        public static PromptEntityOptions align1 { get; set; } = null;
        public static PromptEntityOptions align2 { get; set; } = null;
        public static ObjectId siteId { get; set; } = ObjectId.Null;
        public static ObjectId layerId { get; set; } = ObjectId.Null;
        public static ObjectId styleId { get; set; } = ObjectId.Null;
        public static Point3d ptMirror { get; set; }
        public static PromptPointResult pointresForMirror { get; set; } = null;
        /// <summary>
        /// Set by each command to the first alignment label set style in the drawing.
        /// </summary>
        public static ObjectId labelsetId { get; set; } = ObjectId.Null;
        /// <summary>
        /// These Alignment objects come from a transaction that the command commits, so later code
        /// reopens them from mrper and crper, whose ObjectIds stay valid.
        /// </summary>
        public static Alignment firstAlign { get; set; } = null;
        public static Alignment SecdAlign { get; set; } = null;
        /// <summary>
        /// The entity results keep the ObjectIds of the main (mrper) and connected (crper)
        /// alignments for reopening in later transactions.
        /// </summary>
        public static PromptEntityResult mrper { get; set; } = null;
        public static PromptEntityResult crper { get; set; } = null;
        public static Alignment alignment_1 { get; set; }
        public static string CriteriaFileLoop { get; set; }
        public static string CriteriaFileDiagonal { get; set; }

        /// <summary>
        /// The dialogs set these choices, and the Trumpet command reads them after the first dialog
        /// closes to decide whether to show the tab 2 or tab 3 dialog.
        /// </summary>
        public static bool isLoopSelected { get; set; } = false;
        public static bool isDiagonalSelected { get; set; } = false;
        public static bool isSemiDirectSelected { get; set; } = false;

        /// <summary>
        /// Picks the dialog tab to open: 1 for the first dialog, 2 after a path drawing or diagonal
        /// choice, 3 for semi-direct; the Cloverleaf command resets it to 1 when it ends.
        /// </summary>
        public static int SelectedTab { get; set; }

        public static string textBox2 { get; set; }
        public static Point3d pvp { get; set; }
        public static Point3d pvpv { get; set; }
        public static Point3d pvpv2 { get; set; }
        /// <summary>
        /// LineDraw clears this flag, so the commands set it to true again just before reopening
        /// the dialog and clear it once that dialog closes.
        /// </summary>
        public static bool DrawPathClick { get; set; } = false;
        public static Point3d SemiPVP { get; set; }
        /// <summary>
        /// ObjectId of the TIN surface picked by either command.
        /// </summary>
        public static ObjectId tinSurface { get; set; }
        /// <summary>
        /// These strings are display names for curve-type choices; the text is shown as written.
        /// </summary>
        public static string CCC { get; set; } = "Three Centerd Arc";
        public static string Arc { get; set; } = "Circular Fillet";
        public static string SCS { get; set; } = "Spiral-Curve-Spiral";
        public static string SCSS { get; set; } = "Reverse Spiral-Curve-Spiral-Spiral";
        public static string SSCS { get; set; } = "Reverse Spiral-Spiral-Curve-Spiral";
        public static string SSCSS { get; set; } = "Reverse Spiral-Spiral-Curve-Spiral-Spiral";
        public static bool IsArc { get; set; } = false;
        public static Point3d OCPVP { get; set; }
        public static PromptPointResult LPVper = null;
        public static PromptPointResult DPVper = null;
        public static PromptPointResult DPVper2 = null;
        public static PromptPointResult SPVper = null;

        //Clover
        public static bool IsOuterCnnClick { get; set; } = false;
        public static Point3d pvp1 { get; set; } 
        public static Point3d pvp2 { get; set; }
        public static Point3d pvp3 { get; set; }
        public static Point3d pvp4 { get; set; }
        /// <summary>
        /// Each checked outer connection makes the Cloverleaf command run one path-drawing and
        /// dialog round, and the command clears all four when it ends.
        /// </summary>
        public static bool OC1checked { get; set; } = false;
        public static bool OC2checked { get; set; } = false;
        public static bool OC3checked { get; set; } = false;
        public static bool OC4checked { get; set; } = false;
        public static bool OCcancel { get; set; } = false;
        public static PromptPointResult Ptper1 { get; set; } = null;
        public static PromptPointResult Ptper2 { get; set; } = null;
        public static PromptPointResult Ptper3 { get; set; } = null;
        public static PromptPointResult Ptper4 { get; set; } = null;
        /// <summary>
        /// One parameter set for each of the four outer connections, in the same numbering as
        /// OC1checked to OC4checked.
        /// </summary>
        public static ConnectedAlignmentParams connectedAlignmentParams1 { get; set; } = new ConnectedAlignmentParams();
        public static ConnectedAlignmentParams connectedAlignmentParams2 { get; set; } = new ConnectedAlignmentParams();
        public static ConnectedAlignmentParams connectedAlignmentParams3 { get; set; } = new ConnectedAlignmentParams();
        public static ConnectedAlignmentParams connectedAlignmentParams4 { get; set; } = new ConnectedAlignmentParams();

        /// <summary>
        /// All members are static, so instances carry no state of their own.
        /// </summary>
        public Inputs() { }

    }
}
