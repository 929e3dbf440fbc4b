/*
 * Adds four Civil 3D commands: one prints the text of the MText pieces found in a picked label
 * group, and three build new layout profiles on the alignment of a picked profile view.
 * DtoIProfile and NewStation share one conversion. It turns a polyline in profile view drawing
 * coordinates into fixed tangents and fixed symmetric parabolas. The origin is the drawing point
 * of the view's start station at its minimum elevation, and heights are divided by the style's
 * vertical exaggeration. DtoIProfile converts a polyline the user draws with PLINE, while
 * NewStation converts a two-vertex polyline it builds between the drawing points of a picked
 * pressure pipe's ends. ReadStations instead collects the start and end stations of the pipes the
 * view displays and adds them as PVIs, with elevations taken below each pipe end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.Settings;
using Autodesk.Civil.DatabaseServices.Styles;
using Profile = Autodesk.Civil.DatabaseServices.Profile;
using Entity = Autodesk.Civil.DatabaseServices.Entity;
using DataTable = Autodesk.AutoCAD.DatabaseServices.DataTable;

using Autodesk.AutoCAD.Internal;
using Exception = Autodesk.AutoCAD.Runtime.Exception;
using Microsoft.CSharp;


namespace DORROVAN
{
    public partial class Utilities : IExtensionApplication
    {
        /// <summary>
        /// Prints, one per line, the text of each MText obtained by exploding a picked label group
        /// and then exploding the block reference that comes first in the exploded set. Both
        /// explode calls write into the same collection, so it ends up holding the block reference
        /// and its pieces, and the loop skips anything that is not MText. The transaction is never
        /// committed; nothing is added to or changed in the drawing, so disposing it is enough.
        /// </summary>
        [CommandMethod("LabelGroupText")]
        public void LabelGroupText()
        {
            var docm = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var db = docm.Database;
            var ed = docm.Editor;
            PromptEntityOptions peo = new PromptEntityOptions("\nSelect a LABELGROUP: ");
            peo.SetRejectMessage("\n Not a LABELGROUP");
            // With exactMatch false, objects of LabelGroup and of any class derived from it are
            // accepted.
            peo.AddAllowedClass(typeof(LabelGroup), false);
            PromptEntityResult userselection = ed.GetEntity(peo);
            if (userselection.Status != PromptStatus.OK)
                return;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LabelGroup lg = (LabelGroup)trans.GetObject(userselection.ObjectId, OpenMode.ForRead);
                DBObjectCollection coll = new DBObjectCollection();
                // Explode leaves the label group unchanged and adds new objects to coll, which is
                // why the group only needs to be open for read.
                lg.Explode(coll);
                // The cast requires the first exploded object to be a block reference; any other
                // type throws InvalidCastException here.
                BlockReference block = (BlockReference)coll[0];
                block.Explode(coll);
                foreach (Object b in coll)
                {
                    MText mt = b as MText;
                    if (mt == null)
                        continue;
                    ed.WriteMessage("\n{0}", mt.Text);
                }
                // The exploded pieces belong to no database, so they are disposed here.
                foreach (DBObject b in coll)
                    b.Dispose();
            }
        }
        /// <summary>
        /// Lets the user draw a polyline over a profile view with the PLINE command and turns each
        /// of its segments into a fixed entity of a new layout profile on the view's alignment.
        /// Lines become fixed tangents, arcs become fixed symmetric parabolas through three points,
        /// and the polyline is then erased. Before that, it sets the drawing's ambient slope format
        /// to tangent. In a separate committed transaction, it also makes the FramePlan profile
        /// display visible for each structure style whose name contains "_ANZ SEP".
        /// </summary>
        [CommandMethod("DtoIProfile")]
        public void DtoIProfile()
        {
            CivilDocument civdoc = CivilApplication.ActiveDocument;
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            SettingsAmbient ambient = civdoc.Settings.DrawingSettings.AmbientSettings;
            // This changes the drawing-wide ambient setting, so it stays in effect after the
            // command ends.
            ambient.Slope.Format.Value = SlopeFormatType.Tangent;

            using (Transaction ta = db.TransactionManager.StartTransaction())
            {
                StructureStyle structStyle = null;
                ObjectId structStyleId = ObjectId.Null;
                Autodesk.Civil.DatabaseServices.Styles.StructureStyleCollection structStyles = civdoc.Styles.StructureStyles;
                for (int i = 0; i < structStyles.Count; i++)
                {
                    try
                    {
                        // Each style is opened for write because its display style may be changed
                        // below; the change is kept only through the commit after the loop.
                        structStyle = ta.GetObject(structStyles[i], OpenMode.ForWrite) as StructureStyle;
                    }
                    catch (CivilException e)
                    {
                        MessageBox.Show(e.Message);
                    }
                    if (structStyle.Name.Contains("_ANZ SEP"))
                    {
                        DisplayStyle frameDisplay = structStyle.GetDisplayStyleProfile(StructureDisplayStyleProfileType.FramePlan);
                        frameDisplay.Visible = true;
                    }
                }
                ta.Commit();
            }

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockTable blkTbl = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord modelSpaceBlockTableRecord = tr.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    // The last entity before the PLINE command, so that a cancelled PLINE is not
                    // taken for a new polyline.
                    PromptSelectionResult psr0 = ed.SelectLast();
                    // Command runs PLINE synchronously and returns when the user ends or cancels
                    // it, so the polyline is drawn at this point.
                    ed.Command("pline");
                    // SelectLast picks the most recently created entity, which is the polyline
                    // just drawn, unless it is the entity that was last before the PLINE command.
                    PromptSelectionResult psr = ed.SelectLast();
                    // If SelectLast finds nothing, the drawing has no entity to convert, so the
                    // command ends.
                    if (psr.Status != PromptStatus.OK) return;
                    if (psr0.Status == PromptStatus.OK && psr0.Value[0].ObjectId == psr.Value[0].ObjectId) return;
                    // Only lightweight polylines (class AcDbPolyline) go on; 2D and 3D polylines
                    // and other entities end the command before any profile is created.
                    if (psr.Value[0].ObjectId.ObjectClass.Name.ToString() != "AcDbPolyline") return;
                    // This second SelectLast returns the same entity that psr was checked against.
                    PromptSelectionResult psr2 = ed.SelectLast();
                    Autodesk.AutoCAD.DatabaseServices.Polyline lastpline = tr.GetObject(psr2.Value[0].ObjectId, OpenMode.ForWrite) as Autodesk.AutoCAD.DatabaseServices.Polyline;
                    ObjectId plineId = lastpline.ObjectId;
                    PromptEntityOptions peo = new PromptEntityOptions("\n Select a ProfileView: ");
                    peo.SetRejectMessage("\n Not a ProfileView");
                    peo.AddAllowedClass(typeof(ProfileView), true);
                    PromptEntityResult peo_r = ed.GetEntity(peo);
                    if (peo_r.Status != PromptStatus.OK) return;
                    ProfileView pview = tr.GetObject(peo_r.ObjectId, OpenMode.ForWrite) as ProfileView;
                    double X = 0.0;
                    double Y = 0.0;
                    // Both branches read the same origin: the drawing point of the view's start
                    // station at its minimum elevation. A view in automatic elevation mode is
                    // first set to user-specified, so its elevation range is no longer set
                    // automatically.
                    if (pview.ElevationRangeMode == ElevationRangeType.Automatic)
                    {
                        pview.ElevationRangeMode = ElevationRangeType.UserSpecified;
                        pview.FindXYAtStationAndElevation(pview.StationStart, pview.ElevationMin, ref X, ref Y);
                    }
                    else
                    {
                        pview.FindXYAtStationAndElevation(pview.StationStart, pview.ElevationMin, ref X, ref Y);
                    }
                    // Its graph style supplies the vertical exaggeration that divides heights in
                    // the conversion below.
                    ProfileViewStyle pvStyle = tr.GetObject(pview.StyleId, OpenMode.ForRead) as ProfileViewStyle;

                    Alignment align = tr.GetObject(pview.AlignmentId, OpenMode.ForRead) as Alignment;
                    ObjectId alignlayer = align.LayerId;
                    // The first profile style and the first profile label set style in the drawing
                    // are used, so the drawing needs at least one of each.
                    ObjectId profilestyle = civdoc.Styles.ProfileStyles[0];
                    ObjectId profilelabelset = civdoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];

                    // The current time, to the second, is appended to the name so that profiles
                    // made on the same alignment in separate runs get different names.
                    ObjectId myproid = Profile.CreateByLayout(align.Name + "MyProf" + DateTime.Now.ToLongTimeString(), pview.AlignmentId, alignlayer, profilestyle, profilelabelset);
                    Profile pro = tr.GetObject(myproid, OpenMode.ForRead) as Profile;

                    //Create a fixed tangent
                    BlockTableRecord btr = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                    Autodesk.AutoCAD.DatabaseServices.Polyline polyline = tr.GetObject(plineId, OpenMode.ForRead, false) as Autodesk.AutoCAD.DatabaseServices.Polyline;

                    if (polyline != null)
                    {
                        // An open polyline with n vertices has n - 1 segments, indexed from 0; for
                        // 4 vertices the loop visits segments 0, 1 and 2.
                        int nCount = polyline.NumberOfVertices - 1;
                        double startX = 0.0;
                        double startY = 0.0;
                        double endX = 0.0;
                        double endY = 0.0;
                        SegmentType segType;
                        for (int i = 0; i < nCount; i++)
                        {
                            segType = polyline.GetSegmentType(i);
                            // Segment types other than Line and Arc, such as coincident vertices,
                            // match no case and add nothing to the profile.
                            switch (segType)
                            {
                                case SegmentType.Line:
                                    LineSegment2d line2d = polyline.GetLineSegment2dAt(i);
                                    startX = line2d.StartPoint.X;
                                    startY = line2d.StartPoint.Y;
                                    // The horizontal offset from the view's origin point X, added
                                    // to the view's start station, is the station of the tangent.
                                    double X1 = startX - X + pview.StationStart;
                                    // Height above the origin is divided by the vertical
                                    // exaggeration and added to the minimum elevation. Take an
                                    // origin at X = 1000, Y = 500, with start station 0, minimum
                                    // elevation 20 and exaggeration 10. A vertex at (1150, 600)
                                    // then becomes station 150 and elevation (600 - 500) / 10 + 20
                                    // = 30.
                                    double Y1 = ((startY - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                    Point2d startPoint = new Point2d(X1, Y1);
                                    endX = line2d.EndPoint.X;
                                    endY = line2d.EndPoint.Y;
                                    double X2 = endX - X + pview.StationStart;
                                    double Y2 = ((endY - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                    Point2d endPoint = new Point2d(X2, Y2);
                                    // The tangent is fixed at the two converted points; the
                                    // returned entity is not used further.
                                    ProfileTangent tangent = pro.Entities.AddFixedTangent(startPoint, endPoint);
                                    break;
                                case SegmentType.Arc:
                                    CircularArc2d arc = polyline.GetArcSegment2dAt(i);
                                    startX = arc.StartPoint.X;
                                    startY = arc.StartPoint.Y;
                                    endX = arc.EndPoint.X;
                                    endY = arc.EndPoint.Y;
                                    double X3 = startX - X + pview.StationStart;
                                    double Y3 = ((startY - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                    double X4 = endX - X + pview.StationStart;
                                    double Y4 = ((endY - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                    // The arc is sampled, and the point at index 6 is converted as
                                    // the interior point through which the parabola must pass,
                                    // with the arc's converted ends as its start and end.
                                    Point2dCollection point = arc.GetSamplePoints(10);
                                    double X5 = point[6].X - X + pview.StationStart;
                                    double Y5 = ((point[6].Y - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                    Point2d arcMid = new Point2d(X5, Y5);
                                    Point2d arcEnd = new Point2d(X4, Y4);
                                    Point2d arcStart = new Point2d(X3, Y3);
                                    ProfileParabolaSymmetric parabola = pro.Entities.AddFixedSymmetricParabolaByThreePoints(arcStart, arcMid, arcEnd);
                                    break;
                            }
                        }
                        // The drawn polyline is erased only after all its segments are converted,
                        // and only when it could be reopened as a polyline.
                        lastpline.Erase(true);//set up bool parameter: true for 'erase' and false for 'unerase'
                    }
                }
                catch (System.Exception ex)
                {
                    ed.WriteMessage("\n" + ex.Message);
                }
                // Commit runs after the catch as well, so a profile and any entities added before
                // an exception are kept.
                tr.Commit();
            }

        }
        /// <summary>
        /// Converts the line between the two ends of a picked pressure pipe, as drawn in a profile
        /// view, into a fixed tangent of a new layout profile. The first transaction finds the
        /// drawing points of the pipe's start and end. The second builds a two-vertex polyline
        /// between them, asks for the target profile view, runs the same segment conversion as
        /// DtoIProfile and erases the polyline.
        /// </summary>
        [CommandMethod("NewStation")]
        public void NewStation()
        {
            CivilDocument civdoc = CivilApplication.ActiveDocument;
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

            Point2d st_pt = new Point2d();
            Point2d en_pt = new Point2d();

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                PromptEntityOptions opEnt = new PromptEntityOptions("\n Select Pressure Pipe ");
                opEnt.SetRejectMessage("\n is not Pressure Pipe");
                // With exactMatch true, only ProfileViewPressurePart objects themselves can be
                // picked.
                opEnt.AddAllowedClass(typeof(ProfileViewPressurePart), true);
                PromptEntityResult perEnt = ed.GetEntity(opEnt);
                ObjectId pEntOid = perEnt.ObjectId;
                if (perEnt.Status == PromptStatus.OK)
                {
                    ProfileViewPressurePart ppart = trans.GetObject(pEntOid, OpenMode.ForRead) as ProfileViewPressurePart;
                    // ModelPartId leads from the part shown in the view to the pressure pipe,
                    // whose stations and elevations are read below.
                    PressurePipe pipe = trans.GetObject(ppart.ModelPartId, OpenMode.ForRead) as PressurePipe;
                    // The pipe ends are placed at their stations and elevations in the profile view
                    // that shows the picked part, because the line is later read in profile view
                    // drawing coordinates.
                    ProfileView ppview = null;
                    // Every view that displays the pipe is checked; if several hold the picked
                    // part, the last one in the list is used.
                    foreach (ObjectId pvId in pipe.GetProfileViewsDisplayingMe())
                    {
                        ProfileView view = trans.GetObject(pvId, OpenMode.ForRead) as ProfileView;
                        if (view.GetPressureNetworkPartsInGraph().Contains(pEntOid))
                            ppview = view;
                    }
                    double stX = 0.0, stY = 0.0, enX = 0.0, enY = 0.0;
                    // The pipe's start and end station and elevation are placed in that view, and
                    // the resulting drawing points become the polyline's two vertices.
                    ppview.FindXYAtStationAndElevation(pipe.StartStation, pipe.StartElevation, ref stX, ref stY);
                    ppview.FindXYAtStationAndElevation(pipe.EndStation, pipe.EndElevation, ref enX, ref enY);
                    st_pt = new Point2d(stX, stY);
                    en_pt = new Point2d(enX, enY);
                    // Only this path commits; a cancelled pick returns and the transaction is
                    // disposed with no changes.
                    trans.Commit();
                }
                else
                    return;
                
                // This transaction starts inside the first using block but after the first
                // transaction has committed, and the drawing points it needs are already held in
                // st_pt and en_pt.
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        BlockTable blkTbl = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        BlockTableRecord modelSpaceBlockTableRecord = tr.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        Autodesk.AutoCAD.DatabaseServices.Polyline newpline = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                        newpline.SetDatabaseDefaults();
                        // A bulge of 0.0 at both vertices makes the single segment straight, so
                        // the conversion below always takes the Line case.
                        newpline.AddVertexAt(0, st_pt, 0.0, 0.0, 0.0);
                        newpline.AddVertexAt(1, en_pt, 0.0, 0.0, 0.0);
                        modelSpaceBlockTableRecord.AppendEntity(newpline);
                        tr.AddNewlyCreatedDBObject(newpline, true);
                        ObjectId newplineId = newpline.ObjectId;

                        PromptEntityOptions peo = new PromptEntityOptions("\n Select a ProfileView: ");
                        peo.SetRejectMessage("\n Not a ProfileView");
                        peo.AddAllowedClass(typeof(ProfileView), true);
                        PromptEntityResult peo_r = ed.GetEntity(peo);
                        if (peo_r.Status != PromptStatus.OK)
                            return;
                        // This may be a different view from the one that shows the pipe; the
                        // points are converted with the origin and exaggeration of the view picked
                        // here.
                        ProfileView pview = tr.GetObject(peo_r.ObjectId, OpenMode.ForWrite) as ProfileView;
                        double X = 0.0;
                        double Y = 0.0;
                        if (pview.ElevationRangeMode == ElevationRangeType.Automatic)
                        {
                            pview.ElevationRangeMode = ElevationRangeType.UserSpecified;
                            pview.FindXYAtStationAndElevation(pview.StationStart, pview.ElevationMin, ref X, ref Y);
                        }
                        else
                        {
                            pview.FindXYAtStationAndElevation(pview.StationStart, pview.ElevationMin, ref X, ref Y);
                        }
                        ProfileViewStyle pvStyle = tr.GetObject(pview.StyleId, OpenMode.ForRead) as ProfileViewStyle;

                        Alignment align = tr.GetObject(pview.AlignmentId, OpenMode.ForRead) as Alignment;
                        ObjectId alignlayer = align.LayerId;
                        ObjectId profilestyle = civdoc.Styles.ProfileStyles[0];
                        ObjectId profilelabelset = civdoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];

                        ObjectId myproid = Profile.CreateByLayout(align.Name + "MyProf" + DateTime.Now.ToLongTimeString(), pview.AlignmentId, alignlayer, profilestyle, profilelabelset);
                        Profile pro = tr.GetObject(myproid, OpenMode.ForRead) as Profile;

                        //Create a fixed tangent
                        BlockTableRecord btr = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                        Autodesk.AutoCAD.DatabaseServices.Polyline polyline = tr.GetObject(newplineId, OpenMode.ForRead, false) as Autodesk.AutoCAD.DatabaseServices.Polyline;

                        if (polyline != null)
                        {
                            int nCount = polyline.NumberOfVertices - 1;
                            double startX = 0.0;
                            double startY = 0.0;
                            double endX = 0.0;
                            double endY = 0.0;
                            SegmentType segType;
                            // With two vertices nCount is 1, so the loop runs once for segment 0
                            // and adds one fixed tangent.
                            for (int i = 0; i < nCount; i++)
                            {
                                segType = polyline.GetSegmentType(i);
                                switch (segType)
                                {
                                    case SegmentType.Line:
                                        LineSegment2d line2d = polyline.GetLineSegment2dAt(i);
                                        startX = line2d.StartPoint.X;
                                        startY = line2d.StartPoint.Y;
                                        double X1 = startX - X + pview.StationStart;
                                        double Y1 = ((startY - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                        Point2d startPoint = new Point2d(X1, Y1);
                                        endX = line2d.EndPoint.X;
                                        endY = line2d.EndPoint.Y;
                                        double X2 = endX - X + pview.StationStart;
                                        double Y2 = ((endY - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                        Point2d endPoint = new Point2d(X2, Y2);
                                        ProfileTangent tangent = pro.Entities.AddFixedTangent(startPoint, endPoint);
                                        break;
                                    case SegmentType.Arc:
                                        CircularArc2d arc = polyline.GetArcSegment2dAt(i);
                                        startX = arc.StartPoint.X;
                                        startY = arc.StartPoint.Y;
                                        endX = arc.EndPoint.X;
                                        endY = arc.EndPoint.Y;
                                        double X3 = startX - X + pview.StationStart;
                                        double Y3 = ((startY - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                        double X4 = endX - X + pview.StationStart;
                                        double Y4 = ((endY - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                        Point2dCollection point = arc.GetSamplePoints(10);
                                        double X5 = point[6].X - X + pview.StationStart;
                                        double Y5 = ((point[6].Y - Y) / pvStyle.GraphStyle.VerticalExaggeration) + pview.ElevationMin;
                                        Point2d arcMid = new Point2d(X5, Y5);
                                        Point2d arcEnd = new Point2d(X4, Y4);
                                        Point2d arcStart = new Point2d(X3, Y3);
                                        ProfileParabolaSymmetric parabola = pro.Entities.AddFixedSymmetricParabolaByThreePoints(arcStart, arcMid, arcEnd);
                                        break;
                                }
                                // Inside the loop this runs once, since the polyline has a single
                                // segment.
                                newpline.Erase(true);//set up bool parameter: true for 'erase' and false for 'unerase'
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ed.WriteMessage("\n" + ex.Message);
                    }
                    // Committed after the catch as well, so a profile made before an exception is
                    // kept.
                    tr.Commit();
                }
            }
        }
        /// <summary>
        /// Builds a new layout profile on the alignment of a picked profile view. It adds one PVI
        /// for each distinct pipe end station, drawn from the pipes of all pipe networks that the
        /// view displays. The PVI elevation is the pipe end's Z less half the pipe's inner diameter
        /// or width; for Z = 10.5 and an inner diameter of 0.6 it is 10.2.
        /// </summary>
        [CommandMethod("ReadStations")]
        public static void ReadStations()
        {
            CivilDocument civdoc = CivilApplication.ActiveDocument;
            Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Autodesk.Civil.DatabaseServices.Pipe pipe = null;
            PromptEntityOptions peo = new PromptEntityOptions("\n Select a ProfileView : ");
            peo.SetRejectMessage("\n Not a ProfileView");
            peo.AddAllowedClass(typeof(ProfileView), true);
            PromptEntityResult peo_r = ed.GetEntity(peo);
            if (peo_r.Status != PromptStatus.OK)
                return;

            ObjectId profViewId = peo_r.ObjectId;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                ProfileView pview = trans.GetObject(profViewId, OpenMode.ForWrite) as ProfileView;

                // create and populate a collection of non-structure pipes for profile creation operation
                ObjectIdCollection pIdCollection = new ObjectIdCollection();
                ObjectIdCollection Ids;
                // Pipes from every pipe network in the drawing are gathered first; the check
                // against the picked view happens in the next loop.
                ObjectIdCollection pipeNetworkIds = civdoc.GetPipeNetworkIds();
                foreach (ObjectId nwId in pipeNetworkIds)
                {
                    Network nw = trans.GetObject(nwId, OpenMode.ForRead) as Network;
                    Ids = nw.GetPipeIds(); //Call this method to get the list of ObjectIDs of Pipes which are part of a network.
                    foreach (ObjectId id in Ids)
                    {
                        pIdCollection.Add(id);
                    }//id
                }//nwid

                Dictionary<double, double> dic = new Dictionary<double, double>();
                for (int i = 0; i < pIdCollection.Count; i++)
                {
                    pipe = trans.GetObject(pIdCollection[i], OpenMode.ForRead) as Pipe;
                    // Only pipes that the picked view displays contribute stations.
                    if (pipe.GetProfileViewsDisplayingMe().Contains(profViewId))
                    {
                        if (pipe == null)
                            continue;
                        string name = pipe.Name;
                        // An AutoCAD runtime exception while reading a pipe skips that pipe's
                        // remaining entries without stopping the command.
                        try
                        {
                            // Stations are compared as exact doubles. When two pipes share a
                            // station, the elevation from the pipe read first is kept and the
                            // later one is ignored.
                            if (!dic.ContainsKey(pipe.StartStation)) dic.Add(pipe.StartStation, pipe.StartPoint.Z - (pipe.InnerDiameterOrWidth / 2));
                            if (!dic.ContainsKey(pipe.EndStation)) dic.Add(pipe.EndStation, pipe.EndPoint.Z - (pipe.InnerDiameterOrWidth / 2));
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception)
                        {
                        }
                    }
                }
                Dictionary<double, double> sortDict = new Dictionary<double, double>();
                // Entries are copied in descending station order; for stations 0, 50 and 120 that
                // gives 120, 50, 0.
                foreach (KeyValuePair<double, double> dicItem in dic.OrderByDescending(x => x.Key))
                {
                    sortDict.Add(dicItem.Key, dicItem.Value);
                }
                //Add a profile on top of the selected profile view.
                ObjectId profStyle = civdoc.Styles.ProfileStyles[0];
                ObjectId labelSetStyle = civdoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];
                // The new profile goes on the profile view's layer and is built on the view's
                // alignment, using the first profile style and the first label set in the drawing.
                // A later run on the same alignment takes the next free name: abcd1, abcd2 and so on.
                List<string> profNames = (trans.GetObject(pview.AlignmentId, OpenMode.ForRead) as Alignment).GetProfileIds().Cast<ObjectId>().Select(id => (trans.GetObject(id, OpenMode.ForRead) as Profile).Name).ToList();
                string profName = "abcd";
                for (int n = 1; profNames.Contains(profName); n++)
                    profName = "abcd" + n;
                ObjectId existProfId = Profile.CreateByLayout(profName, pview.AlignmentId, pview.LayerId, profStyle, labelSetStyle);
                // The profile is opened for write because PVIs are added to it below.
                Profile existingProf = trans.GetObject(existProfId, OpenMode.ForWrite) as Profile;
                ObjectId existingProfId = existingProf.ObjectId;
                // Walking from the last entry back adds the PVIs from the lowest station upward:
                // 0, then 50, then 120 in the example above.
                for (int i = sortDict.Count - 1; i >= 0; i--)
                {
                    existingProf.PVIs.AddPVI(sortDict.ElementAt(i).Key, sortDict.ElementAt(i).Value);
                }
                ProfileViewBandSet profViewBandSet = pview.Bands;
                ProfileViewBandItemCollection profViewBottomBands = profViewBandSet.GetBottomBandItems();
                // A single commit keeps the new profile together with all its PVIs.
                trans.Commit();
            }
        }
    }
}
