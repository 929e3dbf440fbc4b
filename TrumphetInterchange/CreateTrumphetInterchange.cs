/*
 * Builds a trumpet-interchange loop ramp as a Civil 3D connected alignment between two existing
 * road alignments, then gives it a profile view, a ground profile and elevation markers.
 * CreateLoop_Click does the work in three transactions under one document lock. The first creates
 * the alignment from the form's radius, spiral, overlap and offset fields. The second creates the
 * profile view and a surface profile. The third marks loop tangents that run parallel to either
 * parent road with that road's design elevation, lowered by offset times slope. Only the new
 * alignment's id passes between transactions; other inputs come from shared Inputs values,
 * including the insertion point set by LPromptProfileView_Click and the criteria path set by
 * BtnBrowseLoop_Click.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Civil = Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.Settings;
using Autodesk.Civil;

namespace TrumphetInterchange
{
    public partial class CreateTrumphetInterchange : Form
    {
        /// <summary>
        /// Validates the form, creates the loop and its profile objects, then records the next tab
        /// and closes the form; any exception inside the lock ends in a message box and still
        /// reaches the closing steps, while a failed name or radius check returns before them and
        /// leaves the form open.
        /// </summary>
        void CreateLoop_Click(object sender, EventArgs e)
        {
            Inputs.isSemiDirectSelected = false;
            if (LoopAlignmentName.Text != String.Empty)
            {
                // The current short time is appended to the typed name, so runs made at different
                // times give the alignment different names.
                Inputs.alignName = LoopAlignmentName.Text + System.DateTime.Now.ToShortTimeString();

            }
            else
            {
                // Returning here happens before the document is locked, so nothing in the drawing
                // has changed and the form stays open for correction.
                System.Windows.Forms.MessageBox.Show("Please enter alignment name!"); return;
            }
            if (LProfileViewName.Text != String.Empty)
            {

                Inputs.profileviewName = LProfileViewName.Text + System.DateTime.Now.ToShortTimeString();

            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Please enter Profile view name!"); return;
            }
            // The lock is held across all three transactions so this event handler can write to
            // the drawing.
            using (DocumentLock doclock = doc.LockDocument())
            {
                try
                {
                    // These are declared outside the transactions because the alignment id must
                    // reach the second and third transactions; the objects themselves are reopened
                    // in each one.
                    Autodesk.Civil.DatabaseServices.Alignment loopAlignment = null;
                    Autodesk.Civil.DatabaseServices.Alignment incomingAlignment = null;
                    Autodesk.Civil.DatabaseServices.Alignment outgoingAlignment = null;
                    ProfileView pv;
                    ObjectId profileViewId;
                    ObjectId alignmentid = ObjectId.Null;
                    using (Transaction tr1 = db.TransactionManager.StartTransaction())
                    {
                        // The alignment in Inputs.mrper is used below as the loop's incoming
                        // parent and supplies its site, layer and style; the one in Inputs.crper
                        // becomes the outgoing parent.
                        outgoingAlignment = tr1.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                        incomingAlignment = tr1.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                        // The first alignment label set style in the drawing is used for the new
                        // alignment.
                        Inputs.labelsetId = civildoc.Styles.LabelSetStyles.AlignmentLabelSetStyles[0];
                        if (LoopCurveRadius.Text != String.Empty)
                        {
                            string loopcurveRadiusNum = ExtractNumericValue(LoopCurveRadius.Text);
                            Inputs.connectedAlignmentParams.CurveRadius = Convert.ToDouble(loopcurveRadiusNum);
                        }
                        else
                        {
                            // Returning inside the using block disposes tr1 without a commit, so
                            // nothing is written, and the form is not closed.
                            System.Windows.Forms.MessageBox.Show("Please enter Radius!"); return;
                        }

                        // Marks the connecting curve as sweeping more than 180 degrees, which is
                        // the shape of a loop ramp.
                        Inputs.connectedAlignmentParams.GreaterThan180 = true;
                        // When the text matches none of the three group names, CurveGroupType
                        // keeps whatever value the shared parameter object already held.
                        if (CurveGroupTypeLoop.Text == Inputs.Arc)
                        {
                            Inputs.connectedAlignmentParams.CurveGroupType = Autodesk.Civil.CurbReturnCurveGroupType.Standalone;
                            radioButton1.Visible = false;
                        }
                        if (CurveGroupTypeLoop.Text == Inputs.CCC)
                        {
                            Inputs.connectedAlignmentParams.CurveGroupType = Autodesk.Civil.CurbReturnCurveGroupType.CompoundCurveCurve;
                            radioButton1.Visible = false;
                        }
                        if (CurveGroupTypeLoop.Text == Inputs.SCS)
                        {
                            Inputs.connectedAlignmentParams.CurveGroupType = Autodesk.Civil.CurbReturnCurveGroupType.SpiralCurveSpiral;
                        }
                        // Spiral Type Conditions Start
                        if (SpiralTypeLoop.Text == "Clothoid")
                        {
                            // Each spiral name must equal the enum name exactly, case included; if
                            // no branch matches, SpiralDefinition keeps its earlier value.
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.Clothoid;
                        }
                        if (SpiralTypeLoop.Text == "BiQuadratic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.BiQuadratic;
                        }

                        if (SpiralTypeLoop.Text == "Bloss")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.Bloss;
                        }
                        if (SpiralTypeLoop.Text == "CubicParabola")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.CubicParabola;
                        }
                        if (SpiralTypeLoop.Text == "JapaneseCubic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.JapaneseCubic;
                        }
                        if (SpiralTypeLoop.Text == "NSWCubic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.NSWCubic;
                        }
                        if (SpiralTypeLoop.Text == "OffsetBiQuadratic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetBiQuadratic;
                        }
                        if (SpiralTypeLoop.Text == "OffsetBloss")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetBloss;
                        }
                        if (SpiralTypeLoop.Text == "OffsetClothoid")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetClothoid;
                        }
                        if (SpiralTypeLoop.Text == "OffsetCubicParabola")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetCubicParabola;
                        }
                        if (SpiralTypeLoop.Text == "OffsetHalfWaveLenDimnTangent")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetHalfWaveLenDimnTangent;
                        }
                        if (SpiralTypeLoop.Text == "OffsetHalfWaveLenDimnTangent2")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetHalfWaveLenDimnTangent2;
                        }
                        if (SpiralTypeLoop.Text == "OffsetInvalidSpiralType")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetInvalidSpiralType;
                        }
                        if (SpiralTypeLoop.Text == "OffsetJapaneseCubic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetJapaneseCubic;
                        }
                        if (SpiralTypeLoop.Text == "OffsetSinusoidal")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.OffsetSinusoidal;
                        }
                        if (SpiralTypeLoop.Text == "SineHalfWave")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.SineHalfWave;
                        }
                        if (SpiralTypeLoop.Text == "Sinusoidal")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = Autodesk.Civil.SpiralType.Sinusoidal;
                        }
                        // Spiral conditions stop here
                        // Command for overlap in loop
                        string connectionoverlaplengthInLoopNum = ExtractNumericValue(ConnOverlapInLoop.Text);
                        Inputs.connectedAlignmentParams.ConnectionOverlapLengthIn = Convert.ToDouble(connectionoverlaplengthInLoopNum);
                        // Command for overlap out loop
                        string connectionoverlaplengthOutLoopNum = ExtractNumericValue(ConnOverlapOutLoop.Text);
                        Inputs.connectedAlignmentParams.ConnectionOverlapLengthOut = Convert.ToDouble(connectionoverlaplengthOutLoopNum);
                        //command for spiral in length
                        string spiralInLoopNum = ExtractNumericValue(SpiralInLoop.Text);
                        Inputs.connectedAlignmentParams.SpiralInLength = Convert.ToDouble(spiralInLoopNum);
                        //command for spiral out length
                        string spiralOutLoopNum = ExtractNumericValue(SpiralOutLoop.Text);
                        Inputs.connectedAlignmentParams.SpiralOutLength = Convert.ToDouble(spiralOutLoopNum);
                        //Command for offset in
                        string offsetinNum = ExtractNumericValue(OffsetIn.Text);
                        Inputs.connectedAlignmentParams.OffsetIn = Convert.ToDouble(offsetinNum);
                        //Command for offset out
                        string offsetoutNum = ExtractNumericValue(OffsetOut.Text);
                        Inputs.connectedAlignmentParams.OffsetOut = Convert.ToDouble(offsetoutNum);

                        // The loop therefore starts on the Inputs.mrper road and ends on the
                        // Inputs.crper road; the offsets and slopes below follow that order.
                        Inputs.connectedAlignmentParams.IncomingParentAlignmentId = outgoingAlignment.ObjectId;
                        Inputs.connectedAlignmentParams.OutgoingParentAlignmentId = incomingAlignment.ObjectId;
                        //Offset in and out direction commands
                        if (OffInLoopDir.Text.ToLower() == "right" && OffOutLoopDir.Text.ToLower() == "left")
                        {
                            // Left is expressed as a negative offset. For example, OffsetIn 10
                            // left and OffsetOut 12 right give OffsetIn -10 and OffsetOut 12;
                            // right/right keeps both positive, and any other text pair leaves both
                            // unchanged.
                            Inputs.connectedAlignmentParams.OffsetOut *= -1;
                        }
                        if (OffInLoopDir.Text.ToLower() == "left" && OffOutLoopDir.Text.ToLower() == "right")
                        {
                            Inputs.connectedAlignmentParams.OffsetIn *= -1;
                        }
                        if (OffInLoopDir.Text.ToLower() == "left" && OffOutLoopDir.Text.ToLower() == "left")
                        {
                            Inputs.connectedAlignmentParams.OffsetIn *= -1;
                            Inputs.connectedAlignmentParams.OffsetOut *= -1;
                        }
                        // The new alignment copies the site, layer and style of its incoming
                        // parent road.
                        Inputs.siteId = outgoingAlignment.SiteId;
                        Inputs.layerId = outgoingAlignment.LayerId;
                        Inputs.styleId = outgoingAlignment.StyleId;
                        // Creation uses the shared parameter object filled above, so every field
                        // set in this handler, plus any left from earlier, shapes the loop
                        // geometry.
                        alignmentid = Autodesk.Civil.DatabaseServices.Alignment.CreateConnectedAlignment(Inputs.alignName, Inputs.siteId, Inputs.layerId, Inputs.styleId, Inputs.labelsetId, Inputs.connectedAlignmentParams);
                        // Opened for write so a design speed or a criteria file can be set on the
                        // new alignment.
                        loopAlignment = tr1.GetObject(alignmentid, OpenMode.ForWrite) as Autodesk.Civil.DatabaseServices.Alignment;
                        if (LoopDC.Checked == false)
                        {


                            string designspeednum = ExtractNumericValue(designSpeedLoop.Text);
                            double designspeed = Convert.ToDouble(designspeednum);

                            // A single design speed starting at station 0 covers the whole loop.
                            Autodesk.Civil.DatabaseServices.DesignSpeed loopDS = loopAlignment.DesignSpeeds.Add(0, designspeed);
                        }
                        if (LoopDC.Checked == true)
                        {
                            // The path comes from BtnBrowseLoop_Click; if no file was chosen,
                            // whatever Inputs.CriteriaFileLoop already held is used.
                            loopAlignment.CriteriaFileName = Inputs.CriteriaFileLoop;
                        }

                        // Committing here keeps the alignment even if the profile or label steps
                        // below fail.
                        tr1.Commit();
                        ed.Regen();
                    }
                    // Reset so that if the second transaction fails before creating the view,
                    // profileViewId stays Null and the third transaction fails on it and shows the
                    // error.
                    pv = null;
                    profileViewId = ObjectId.Null;
                    using (Transaction tr2 = db.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            // The objects of the first transaction closed with it; the ones used
                            // here are opened again by their ids.
                            outgoingAlignment = tr2.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                            loopAlignment = tr2.GetObject(alignmentid, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                            // The first profile view of the incoming parent road is the template;
                            // the code fails here, inside this try, if that road has no profile
                            // view.
                            ObjectIdCollection profileviews = outgoingAlignment.GetProfileViewIds();
                            pv = tr2.GetObject(profileviews[0], OpenMode.ForRead) as ProfileView;

                            // The template's bands are saved as a new band set style, time-stamped
                            // in its name, so the loop's view gets the same bands.
                            ObjectId bandSetStyle = pv.Bands.SaveAsBandSetStyle("TrumphetPv" + System.DateTime.Now.ToShortTimeString());
                            ObjectId pvstyle = pv.StyleId;
                            // The view is placed at Inputs.pvp, the point taken by
                            // LPromptProfileView_Click, and reuses the template view's style.
                            profileViewId = ProfileView.Create(loopAlignment.ObjectId, Inputs.pvp, Inputs.profileviewName, bandSetStyle, pvstyle);
                            ObjectId surfaceProfileLayerId = loopAlignment.LayerId;
                            ObjectId surfaceProfileStyleId = civildoc.Styles.ProfileStyles[0];
                            ObjectId surfaceProfileLabelSetStyleId = civildoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];
                            // The ground profile is sampled from Inputs.tinSurface along the loop,
                            // on the loop's layer, with the drawing's first profile style and
                            // first profile label set style.
                            ObjectId surfaceProfileId1 = Civil.Profile.CreateFromSurface("Ground Profile" + System.DateTime.Now.ToShortTimeString(), loopAlignment.ObjectId, Inputs.tinSurface, surfaceProfileLayerId, surfaceProfileStyleId, surfaceProfileLabelSetStyleId);
                            Civil.Profile profile = tr2.GetObject(surfaceProfileId1, OpenMode.ForRead) as Civil.Profile;

                            tr2.Commit();
                        }
                        catch (System.Exception ex)
                        {
                            // On failure tr2 is disposed without a commit, so its changes are
                            // dropped, and the third transaction still runs.
                            MessageBox.Show(ex.Message);
                        }
                    }
                    using (Transaction tr3 = db.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            // Opened for write because its elevation range is changed below.
                            Civil.ProfileView profileView = tr3.GetObject(profileViewId, OpenMode.ForWrite) as Civil.ProfileView;
                            outgoingAlignment = tr3.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                            incomingAlignment = tr3.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                            loopAlignment = tr3.GetObject(alignmentid, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                            pv = tr3.GetObject(outgoingAlignment.GetProfileViewIds()[0], OpenMode.ForRead) as ProfileView;

                            // A fixed range runs from -2 up to the template view's maximum, so
                            // loop markers share the parent view's vertical scale at the top.
                            profileView.ElevationRangeMode = ElevationRangeType.UserSpecified; //set elevation range override
                            profileView.ElevationMin = -2; // set elevation minimum
                            profileView.ElevationMax = pv.ElevationMax; // set elevation maximum
                            Vector2d vector1 = new Vector2d();
                            double station = 0.0, offset1 = 0.0;
                            Point3dCollection points1 = new Point3dCollection();
                            // Only the first crossing point of the two roads is used; if they do
                            // not cross, points1[0] throws and the outer catch of this transaction
                            // skips the commit.
                            outgoingAlignment.IntersectWith(incomingAlignment, Intersect.OnBothOperands, points1, IntPtr.Zero, IntPtr.Zero);
                            outgoingAlignment.StationOffset(points1[0].X, points1[0].Y, ref station, ref offset1);
                            AlignmentEntityCollection entities1 = outgoingAlignment.Entities;
                            // Finds the direction of the incoming parent's tangent at the
                            // crossing; the crossing station must lie strictly inside a line's
                            // station range, so a crossing exactly at a line end leaves vector1 as
                            // the zero vector.
                            foreach (AlignmentEntity entity1 in entities1)
                            {
                                AlignmentLine alignmentLine1 = null;


                                if (entity1.GetType().Name == "AlignmentLine")
                                {
                                    alignmentLine1 = entity1 as AlignmentLine;


                                    Point2d pt11 = alignmentLine1.PassThroughPoint1;

                                    double start1 = alignmentLine1.StartStation;
                                    double end1 = alignmentLine1.EndStation;
                                    if (start1 < station && station < end1)
                                    {
                                        vector1 = alignmentLine1.StartPoint.GetVectorTo(alignmentLine1.EndPoint);
                                    }

                                }
                            }
                            ObjectIdCollection profileIds1 = outgoingAlignment.GetProfileIds();
                            Civil.Profile profile1 = null;

                            // Every profile id is visited and later matches overwrite earlier
                            // ones, so profile1 is the last non-EG profile in the road's list, or
                            // null if the road has only ground profiles.
                            foreach (ObjectId profileId1 in profileIds1)
                            {
                                Civil.Profile pr = tr3.GetObject(profileId1, OpenMode.ForRead) as Civil.Profile;
                                if (pr.ProfileType != Autodesk.Civil.DatabaseServices.ProfileType.EG)
                                {
                                    profile1 = tr3.GetObject(profileId1, OpenMode.ForRead) as Civil.Profile;
                                }
                            }

                            // Samples every geometry point plus one station per drawing unit along
                            // the road; these are the candidate points matched against loop
                            // tangent ends below.
                            Station[] stations1 = outgoingAlignment.GetStationSet(StationTypes.All, interval: 1);  //get stations along alignment at an interval of 1
                            Vector2d vectoropp1 = new Vector2d();
                            double station2 = 0.0, offset2 = 0.0;
                            Point3dCollection points2 = new Point3dCollection();
                            // The same crossing and tangent search is repeated from the outgoing
                            // parent's side to get its direction at the crossing.
                            incomingAlignment.IntersectWith(outgoingAlignment, Intersect.OnBothOperands, points2, IntPtr.Zero, IntPtr.Zero);
                            incomingAlignment.StationOffset(points2[0].X, points2[0].Y, ref station2, ref offset2);
                            AlignmentEntityCollection entities2 = incomingAlignment.Entities;
                            foreach (AlignmentEntity entity2 in entities2)
                            {
                                AlignmentLine alignmentLine2 = null;
                                if (entity2.GetType().Name == "AlignmentLine")
                                {
                                    alignmentLine2 = entity2 as AlignmentLine;
                                    Point2d pt22 = alignmentLine2.PassThroughPoint1;
                                    double start2 = alignmentLine2.StartStation;
                                    double end2 = alignmentLine2.EndStation;
                                    if (start2 < station2 && station2 < end2)
                                    {
                                        vectoropp1 = alignmentLine2.StartPoint.GetVectorTo(alignmentLine2.EndPoint);
                                    }
                                }
                            }
                            ObjectIdCollection profileIdsopp1 = incomingAlignment.GetProfileIds();
                            Civil.Profile profile2 = null;

                            // As above, profile2 ends up as the last non-EG profile of the
                            // outgoing parent road, or null.
                            foreach (ObjectId profileIdopp1 in profileIdsopp1)
                            {
                                Civil.Profile pr = tr3.GetObject(profileIdopp1, OpenMode.ForRead) as Civil.Profile;
                                if (pr.ProfileType != Autodesk.Civil.DatabaseServices.ProfileType.EG)
                                {
                                    profile2 = tr3.GetObject(profileIdopp1, OpenMode.ForRead) as Civil.Profile;
                                }
                            }

                            Station[] stationsopp = incomingAlignment.GetStationSet(StationTypes.All, interval: 1);  //get stations along alignment at an interval of 1

                            LabelStylesProfileViewRoot root = civildoc.Styles.LabelStyles.ProfileViewLabelStyles;
                            LabelStyleCollection labelStyles = root.StationElevationLabelStyles;
                            LabelStyle labelStyle = null;
                            // Prefers a station-elevation label style named Standard whose runtime
                            // class is exactly LabelStyle; without one, the first style in the
                            // collection is used.
                            foreach (ObjectId labelStyleId in labelStyles)
                            {
                                Autodesk.AutoCAD.DatabaseServices.DBObject obj = tr3.GetObject(labelStyleId, OpenMode.ForRead);
                                if (obj.GetRXClass() == Autodesk.AutoCAD.Runtime.RXObject.GetClass(typeof(LabelStyle)))
                                {
                                    LabelStyle labelStyle1 = tr3.GetObject(labelStyleId, OpenMode.ForRead) as LabelStyle;
                                    if (labelStyle1.Name == "Standard")
                                    {
                                        labelStyle = tr3.GetObject(labelStyleId, OpenMode.ForRead) as LabelStyle;
                                    }
                                }

                            }

                            if (labelStyle == null)
                            {
                                labelStyle = tr3.GetObject(labelStyles[0], OpenMode.ForRead) as LabelStyle;

                            }

                            MarkerStyleCollection markerStyles = civildoc.Styles.MarkerStyles;
                            MarkerStyle markerStyle = null;
                            // Takes the last marker style whose name contains the given text; with
                            // no such style, markerStyle stays null and the first label creation
                            // throws into the inner catch.
                            foreach (ObjectId markerStyleId in markerStyles)
                            {
                                MarkerStyle markerStyle1 = tr3.GetObject(markerStyleId, OpenMode.ForRead) as MarkerStyle;
                                if (markerStyle1.Name.Contains("Basic Circle with Cross"))
                                {
                                    markerStyle = markerStyle1;
                                }
                            }

                            // This inner try lets tr3 commit the labels already created even when
                            // a later one fails.
                            try
                            {
                                bool IsStartPointFoundfir = false;
                                bool isendPointFoundfir = false;
                                AlignmentEntityCollection entities = loopAlignment.Entities;
                                foreach (AlignmentEntity entity in entities)
                                {
                                    if (entity.GetType().Name == "AlignmentLine")
                                    {
                                        AlignmentLine al = (AlignmentLine)entity;
                                        Autodesk.AutoCAD.Geometry.Vector2d secondaryVec = (al.StartPoint.GetVectorTo(al.EndPoint));

                                        // Loop tangents parallel to the incoming parent's tangent
                                        // at the crossing are treated as running beside that road
                                        // and get markers at their ends.
                                        if (secondaryVec.IsParallelTo(vector1))
                                        {
                                           
                                            StationElevationLabel labl1a = null;
                                            Vector2d perpendicularVector = secondaryVec.GetPerpendicularVector();
                                            double startStation = al.StartStation;
                                            double endStation = al.EndStation;
                                            if (startStation == 0.0)
                                            {
                                                isendPointFoundfir = true;
                                            }
                                            //rounding stations and converting to offsetted elevation point (large numbers)
                                            foreach (Station stationPoint in stations1)
                                            {
                                                double rawStation = stationPoint.RawStation;
                                                Point2d pointLocation = stationPoint.Location;
                                                Point2d stationPointLocation = al.StartPoint;
                                                Point2d stationPointLocation1 = al.EndPoint;
                                                // A road station matches a loop tangent end when
                                                // both X coordinates round to the same whole number;
                                                // Y is not compared. For example, X 1203.4 and
                                                // 1202.6 both round to 1203 and match.
                                                if (Math.Round(pointLocation.X, 0) == Math.Round(stationPointLocation.X, 0))
                                                {
                                                    string lmrslopenum = ExtractNumericValue(LmrSlope.Text);
                                                    string offsetinNum = ExtractNumericValue(OffsetIn.Text);
                                                    // The drop is offset times slope percent. With
                                                    // OffsetIn text 10 and LmrSlope 2 the drop is 10 * 2
                                                    // / 100 = 0.2, so a road elevation of 105.3 gives a
                                                    // marker at 105.1. The offset is read from the text
                                                    // again, so the left/right sign applied in the first
                                                    // transaction is not used here.
                                                    double offsetin = Convert.ToDouble(offsetinNum) * Convert.ToDouble(lmrslopenum) / 100;
                                                    double newElevation1 = profile1.ElevationAt(rawStation);
                                                    // The elevation is taken at the road's own station,
                                                    // but the label is placed at the loop tangent's
                                                    // start station in the loop's profile view; each
                                                    // matching road station adds another label.
                                                    ObjectId stationElevationLabelId1 = StationElevationLabel.Create(profileView.ObjectId, labelStyle.ObjectId, markerStyle.ObjectId, startStation, newElevation1 - offsetin);
                                                    labl1a = tr3.GetObject(stationElevationLabelId1, OpenMode.ForRead) as StationElevationLabel;
                                                }

                                                // Same rule for the tangent's end point, labelled at
                                                // the tangent's end station.
                                                if (Math.Round(pointLocation.X, 0) == Math.Round(stationPointLocation1.X, 0))
                                                {
                                                    string lmrslopenum = ExtractNumericValue(LmrSlope.Text);

                                                    string offsetinNum = ExtractNumericValue(OffsetIn.Text);
                                                    double offsetin = Convert.ToDouble(offsetinNum) * Convert.ToDouble(lmrslopenum) / 100;
                                                    double newElevation1 = profile1.ElevationAt(rawStation);
                                                    ObjectId stationElevationLabelId1 = StationElevationLabel.Create(profileView.ObjectId, labelStyle.ObjectId, markerStyle.ObjectId, endStation, newElevation1 - offsetin);
                                                    labl1a = tr3.GetObject(stationElevationLabelId1, OpenMode.ForRead) as StationElevationLabel;

                                                }

                                            }
                                        }

                                        // The same marking for tangents running beside the
                                        // incoming road, but matched by rounded Y instead of X,
                                        // and using the OffsetOut value for the drop, as that road
                                        // is the loop's outgoing parent.
                                        if (secondaryVec.IsParallelTo(vectoropp1))
                                        {
                                            StationElevationLabel labl1c = null;
                                            double startStation1 = al.StartStation;
                                            double endStation1 = al.EndStation;
                                            if (startStation1 == 0.0)
                                            {
                                                IsStartPointFoundfir = true;
                                            }
                                            //rounding stations and converting to offsetted elevation point (large numbers)
                                            foreach (Station stat in stationsopp)
                                            {
                                                double rawStation1 = stat.RawStation;
                                                Point2d pointLocation1 = stat.Location;
                                                Point2d stationPointLocation2 = al.StartPoint;
                                                Point2d stationPointLocation3 = al.EndPoint;
                                                // A road station matches a tangent end when both Y
                                                // coordinates round to the same whole number.
                                                if (Math.Round(pointLocation1.Y, 0) == Math.Round(stationPointLocation2.Y, 0))
                                                {
                                                    string lcrslopenum = ExtractNumericValue(LcrSlope.Text);
                                                    string offsetoutNum = ExtractNumericValue(OffsetOut.Text);
                                                    double offsetout = Convert.ToDouble(offsetoutNum) * Convert.ToDouble(lcrslopenum) / 100;
                                                    // With OffsetOut text 12 and LcrSlope 3 the drop is
                                                    // 12 * 3 / 100 = 0.36 below the outgoing road's
                                                    // profile elevation at the matched station.
                                                    double newElevation1 = profile2.ElevationAt(rawStation1);
                                                    ObjectId stationElevationLabelId1 = StationElevationLabel.Create(profileView.ObjectId, labelStyle.ObjectId, markerStyle.ObjectId, startStation1, newElevation1 - offsetout);
                                                    labl1c = tr3.GetObject(stationElevationLabelId1, OpenMode.ForRead) as StationElevationLabel;
                                                }

                                                if (Math.Round(pointLocation1.Y, 0) == Math.Round(stationPointLocation3.Y, 0))
                                                {
                                                    string lcrslopenum = ExtractNumericValue(LcrSlope.Text);
                                                    string offsetoutNum = ExtractNumericValue(OffsetOut.Text);
                                                    double offsetout = Convert.ToDouble(offsetoutNum) * Convert.ToDouble(lcrslopenum) / 100;
                                                    double newElevation1 = profile2.ElevationAt(rawStation1);
                                                    ObjectId stationElevationLabelId1 = StationElevationLabel.Create(profileView.ObjectId, labelStyle.ObjectId, markerStyle.ObjectId, endStation1, newElevation1 - offsetout);
                                                    labl1c = tr3.GetObject(stationElevationLabelId1, OpenMode.ForRead) as StationElevationLabel;

                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // After this message the commit below still runs, keeping the
                                // elevation range change and any labels made before the failure.
                                MessageBox.Show(ex.Message);
                            }
                            // Commits the profile view range and all labels created in this
                            // transaction.
                            tr3.Commit();
                        }
                        catch (System.Exception ex)
                        {
                            // Failures outside the inner try, such as a missing profile view or no
                            // crossing point, leave tr3 uncommitted, so the range change is
                            // dropped too.
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Failures from the first transaction land here, including bad numeric text,
                    // so no loop is created, yet the steps below still close the form.
                    MessageBox.Show(ex.Message);
                }
                // These steps run after success and after any caught exception, but not after the
                // early returns on missing names or radius.
                ed.Regen();
                Inputs.isDiagonalSelected = true;
                // Records the next tab index in shared state before the form closes.
                Inputs.SelectedTab = 2;
                this.Close();
            }
        }
        /// <summary>
        /// Lets the user choose a design criteria file for the loop; the path is applied only when
        /// LoopDC is checked at creation time.
        /// </summary>
        private void BtnBrowseLoop_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All Files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.Multiselect = false; // Allow selecting single files

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {

                // Only an OK result stores the path; cancelling keeps any path chosen earlier.
                Inputs.CriteriaFileLoop = openFileDialog.FileName;
            }
            // Disposed explicitly here because the dialog is not wrapped in a using block.
            openFileDialog.Dispose();
        }

        /// <summary>
        /// Asks for the point in the drawing where the loop's profile view will be created.
        /// </summary>
        private void LPromptProfileView_Click(object sender, EventArgs e)
        {
            PromptPointOptions ptprofview = new PromptPointOptions("Select point for profile view");
            // A cancelled pick still stores the result, but keeps the point picked before.
            Inputs.LPVper = ed.GetPoint(ptprofview);
            // Inputs.pvp changes only on a successful pick, and CreateLoop_Click uses it as the
            // profile view's insertion point.
            if (Inputs.LPVper.Status == PromptStatus.OK)
                Inputs.pvp = Inputs.LPVper.Value;
        }
    }
}
