/*
 * Builds the semi-direct ramp of an interchange in Civil 3D from a form whose handlers keep picked
 * points, flags and file paths in the shared Inputs object. SemiDirectConn_Click sets
 * DrawPathClick and closes the form so a path polyline can be drawn, and SemiDirProfView_Click
 * stores the insertion point of the new profile view. CreateSemiDirect_Click then runs three
 * transactions in order under one document lock. The first turns the last drawn polyline into an
 * alignment with free curves, the second adds a profile view and a surface profile, and the third
 * fixes the view's elevation range and labels elevations taken from the two crossing alignments.
 * The alignment id and profile view id pass from one transaction to the next, and Inputs.mrper,
 * crper, labelsetId and tinSurface must already hold valid objects.
 */
namespace TrumphetInterchange
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.Runtime;
    using Autodesk.Civil.ApplicationServices;
    using Autodesk.Civil.DatabaseServices;
    using Autodesk.Civil.DatabaseServices.Styles;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Alignment = Autodesk.Civil.DatabaseServices.Alignment;
    using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;
    using DBObject = Autodesk.AutoCAD.DatabaseServices.DBObject;
    using Application = Autodesk.AutoCAD.ApplicationServices.Application;

    #region Class CreateTrumphetInterchange
    public partial class CreateTrumphetInterchange : System.Windows.Forms.Form
    {
        # region Interchang

        /// <summary>
        /// Lets the user pick one file of any type and stores its full path in
        /// Inputs.CriteriaFileLoop; if the dialog is cancelled, the stored path stays as it was.
        /// </summary>
        private void BtnBrowseDiagonal_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "All Files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.Multiselect = false;

            // ShowDialog blocks until the dialog closes, so FileName is read only after a file has
            // been chosen.
            DialogResult dialogResult = openFileDialog1.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                Inputs.CriteriaFileLoop = openFileDialog1.FileName;
            }
            openFileDialog1.Dispose();
        }

        #endregion

        #region Semi direct connection
        /// <summary>
        /// Takes two points in turn and stores both the prompt results and their values in Inputs;
        /// cancelling the first prompt returns before the second is shown.
        /// </summary>
        private void DPromptProfileView_Click(object sender, EventArgs e)
        {
            PromptPointOptions ppo = new PromptPointOptions("Select point for First Digonal profile view");

            // Prompt for the start point
            Inputs.DPVper = ed.GetPoint(ppo);
            // Status is checked before Value is stored, so a cancelled prompt keeps the point
            // picked before.
            if (Inputs.DPVper.Status != PromptStatus.OK)
                return;
            Inputs.pvpv = Inputs.DPVper.Value;
            PromptPointOptions ppo2 = new PromptPointOptions("Select point for Second Digonal profile view");

            // Prompt for the start point
            Inputs.DPVper2 = ed.GetPoint(ppo2);
            // If only this second prompt is cancelled, pvpv already holds the new point while
            // pvpv2 keeps the one picked before.
            if (Inputs.DPVper2.Status != PromptStatus.OK)
                return;
            Inputs.pvpv2 = Inputs.DPVper2.Value;
        }



        /// <summary>
        /// Leaves without building anything: the semi-direct flag is cleared and the form closes.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            Inputs.isSemiDirectSelected = false;
            Close();
        }

        /// <summary>
        /// Records that a semi-direct path is to be drawn: DrawPathClick is set, tab 3 is chosen,
        /// semi-direct is selected over diagonal, and the form closes while these values stay in
        /// Inputs.
        /// </summary>
        private void SemiDirectConn_Click(object sender, EventArgs e)
        {
            Inputs.DrawPathClick = true;
            Inputs.SelectedTab = 3;
            groupBoxPVSEMI.Enabled = true;
            Inputs.isSemiDirectSelected = true;
            Inputs.isDiagonalSelected = false;
            Close();
        }


        /// <summary>
        /// Runs three transactions one after another, each of which catches its own exceptions, so
        /// a failure in one shows a message and the next still runs. If the first fails, alignmntId
        /// stays ObjectId.Null; if the second fails, pvId stays ObjectId.Null, and the later steps
        /// then fail when they open those ids. A return for a missing name or radius leaves the
        /// whole method, so the later transactions and the Close call are skipped.
        /// </summary>
        private void CreateSemiDirect_Click(object sender, EventArgs e)
        {
            // In the code shown, only SemiDirectConn_Click sets DrawPathClick, so that button has
            // to be used before this one.
            if (Inputs.DrawPathClick == true)
            {
                // The lock covers all three transactions, because the handler changes the database
                // from a form event and not from inside a command.
                using (DocumentLock docLock = doc.LockDocument())
                {
                    Alignment mrAlignment = null;
                    Alignment crAlignment = null;
                    PolylineOptions plo = new PolylineOptions();
                    ProfileView pv = null;
                    ObjectId pvId = ObjectId.Null;
                    ObjectId alignmntId = ObjectId.Null;

                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        mrAlignment = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                        crAlignment = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                        // The alignment the command opened closed with its transaction; each
                        // transaction here opens what it reads again by its id.
                        Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                                             
                        // Any exception in here shows its message and skips Commit, so the
                        // transaction is rolled back and the new alignment and its curves are not
                        // kept.
                        try
                        {

                            //get selection last poly on drawing
                            plo = new PolylineOptions();
                            Polyline pline = null;
                            List<Polyline> pollist = new List<Polyline>();//for adding multiple polylines
                            // SelectLast returns the entity created most recently, so the path
                            // polyline has to be the last thing drawn before this button is used.
                            PromptSelectionResult res = ed.SelectLast();//Get target polyline
                            SelectionSet acSSet = res.Value;
                            foreach (ObjectId id4 in acSSet.GetObjectIds())
                            {
                                DBObject obj = tr.GetObject(id4, OpenMode.ForRead);
                                // The exact class is compared, so only lightweight Polyline
                                // objects match and derived or 2D/3D polyline types are skipped.
                                // If several match, PlineId keeps the last one.
                                if (obj.GetRXClass() == RXObject.GetClass(typeof(Polyline)))
                                {
                                    pline = tr.GetObject(obj.Id, OpenMode.ForRead) as Polyline;
                                    pollist.Add(pline);
                                    Point3d startPoint = pline.StartPoint;
                                    Point3d endPoint = pline.EndPoint;
                                    // If no Polyline is found, PlineId keeps its default and
                                    // Alignment.Create has no path; the exception goes to the
                                    // catch below.
                                    plo.PlineId = pline.Id;
                                }
                            }//End of foreach (ObjectId id4 in acSSet.GetObjectIds())

                            #region Create alignment
                            string alignName = null;
                            // The clock time is appended so repeated runs get different names: for
                            // example "Ramp" at 3:45 PM becomes "Ramp3:45 PM" in an English
                            // culture. Two runs within the same minute give the same name.
                            if (SemiDirectAlignmentName.Text != string.Empty)
                            {
                                alignName = SemiDirectAlignmentName.Text + DateTime.Now.ToShortTimeString();
                            }
                            else
                            {
                                MessageBox.Show("Please enter alignment name!");
                                // Returning inside the using block disposes the transaction
                                // without Commit, so nothing from this run is kept.
                                return;
                            }
                            if (ProfileViewNameSD.Text != string.Empty)
                            {
                                // The profile view is later named from a second, fresh time stamp,
                                // so its name can differ from profileviewName if the minute
                                // changes in between.
                                Inputs.profileviewName = ProfileViewNameSD.Text + DateTime.Now.ToShortTimeString();
                            }
                            else
                            {
                                MessageBox.Show("Please enter Profile view name!");
                                return;
                            }
                            // The new alignment takes the style, site and layer of the first
                            // alignment (mrper), so it matches the road it leaves.
                            string alignmentStyle = Inputs.firstAlign.StyleName;
                            string alignmentSite = Inputs.firstAlign.SiteName;
                            string alignmentLayer = Inputs.firstAlign.Layer;
                            // The label set style is found by Inputs.labelsetId, but only its name
                            // is passed on, because Alignment.Create takes style names here.
                            AlignmentLabelSetStyle labelStlye = tr.GetObject(Inputs.labelsetId, OpenMode.ForRead) as AlignmentLabelSetStyle;
                            string labelSetstyle = labelStlye.Name;
                            // Builds the alignment from the polyline in plo; each polyline segment
                            // becomes an alignment entity. The curves below are then fitted
                            // between those entities.
                            alignmntId = Alignment.Create(civildoc, plo, alignName, alignmentSite, alignmentLayer, alignmentStyle, labelSetstyle);
                            Inputs.alignment_1 = tr.GetObject(alignmntId, OpenMode.ForRead) as Alignment;
                            
                            AlignmentEntityCollection entCol = Inputs.alignment_1.Entities;

                            // NoOfCurves is compared as text with "1", "2" and "3". Any other text
                            // adds no curve, and the alignment is committed with its straight
                            // segments only.
                            if (NoOfCurves.Text == 1.ToString())
                            {
                                int startEntityIndex = 1;
                                int endEntityIndex = 2;

                                if (Radius1.Text != string.Empty)
                                {
                                    entCol.AddFreeCurve(startEntityIndex, endEntityIndex, Convert.ToDouble(Radius1.Text), CurveParamType.Radius, false, CurveType.Compound);
                                }
                                else
                                {

                                    System.Windows.Forms.MessageBox.Show("Please enter radius!");
                                    return;
                                }
                            }

                            // The pairs are consecutive. For example, a path polyline of three
                            // segments gives entities 1, 2 and 3, and two curves are added,
                            // joining 1 to 2 and 2 to 3.
                            if (NoOfCurves.Text == 2.ToString())
                            {
                                int startEntityIndex = 1;
                                int endEntityIndex = 2;

                                if (Radius1.Text != string.Empty)
                                {
                                    entCol.AddFreeCurve(startEntityIndex, endEntityIndex, Convert.ToDouble(Radius1.Text), CurveParamType.Radius, false, CurveType.Compound);
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Please enter radius!");
                                    return;
                                }
                                // A missing second radius returns after the first curve has been
                                // added, and the missing Commit drops that curve together with the
                                // alignment.
                                int startEntityIndex1 = 2;
                                int endEntityIndex1 = 3;

                                if (Radius2.Text != string.Empty)
                                {
                                    entCol.AddFreeCurve(startEntityIndex1, endEntityIndex1, Convert.ToDouble(Radius2.Text), CurveParamType.Radius, false, CurveType.Compound);
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Please enter radius!");
                                    return;
                                }
                            }
                            // Three curves join the entity pairs 1–2, 2–3 and 3–4, so the polyline
                            // needs at least four segments for this choice.
                            if (NoOfCurves.Text == 3.ToString())
                            {
                                int startEntityIndex = 1;
                                int endEntityIndex = 2;

                                if (Radius1.Text != string.Empty)
                                {
                                    entCol.AddFreeCurve(startEntityIndex, endEntityIndex, Convert.ToDouble(Radius1.Text), CurveParamType.Radius, false, CurveType.Compound);
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Please enter radius!");
                                    return;
                                }
                                int startEntityIndex1 = 2;
                                int endEntityIndex1 = 3;

                                if (Radius2.Text != string.Empty)
                                {
                                    entCol.AddFreeCurve(startEntityIndex1, endEntityIndex1, Convert.ToDouble(Radius2.Text), CurveParamType.Radius, false, CurveType.Compound);
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Please enter radius!");
                                    return;
                                }

                                int startEntityIndex2 = 3;
                                int endEntityIndex2 = 4;

                                if (Radius3.Text != string.Empty)
                                {
                                    entCol.AddFreeCurve(startEntityIndex2, endEntityIndex2, Convert.ToDouble(Radius3.Text), CurveParamType.Radius, false, CurveType.Compound);
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Please enter radius!");
                                    return;
                                }
                            }

                            #endregion
                            // This is reached only when the names, the selection, the creation and
                            // every requested curve have succeeded.
                            tr.Commit();

                        }
                        catch (System.Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }
                        // These lines run after both success and failure. The form closes here,
                        // but the steps below still read ProfileViewNameSD.Text.
                        Inputs.isSemiDirectSelected = false;
                        Close();

                    }


                    #region Create profile view and assign Tin surface to Its profile

                    pv = null;
                    pvId = ObjectId.Null;
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        try
                        {

                            //Create profile view and assign Tin surface to Its profile

                            #region Create profile view and add tin surface profile to its

                            Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                            // The alignment committed above is opened again by its id, because
                            // objects from the previous transaction can't be used once it has
                            // ended.
                            Inputs.alignment_1 = tr.GetObject(alignmntId, OpenMode.ForRead) as Alignment;
                            // The first alignment must already have at least one profile view; if
                            // it has none, indexing the empty collection throws and pvId stays
                            // ObjectId.Null.
                            ObjectIdCollection objidcol1 = Inputs.firstAlign.GetProfileViewIds();
                            pv = tr.GetObject(objidcol1[0], OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.ProfileView;
                            // The bands of that existing view are saved as a new band set style
                            // with a time-stamped name, and its view style id is reused, so the
                            // new view looks like it.
                            ObjectId bandSetStyleId = pv.Bands.SaveAsBandSetStyle("TrumphetPvSD" + DateTime.Now.ToShortTimeString());
                            string pvName = ProfileViewNameSD.Text + DateTime.Now.ToShortTimeString();
                            ObjectId profileViewStyle = pv.StyleId;


                            // The view is placed at Inputs.SemiPVP, the point stored by
                            // SemiDirProfView_Click, and hangs from the new alignment.
                            pvId = Autodesk.Civil.DatabaseServices.ProfileView.Create(Inputs.alignment_1.ObjectId, Inputs.SemiPVP, pvName, bandSetStyleId, profileViewStyle);


                            // This code is to create a new profile surface on the profile view we added to the drawing
                            ObjectId layerId = Inputs.alignment_1.LayerId;
                            // The first profile style and the first profile label set style in the
                            // document are used, with no search by name.
                            ObjectId styleId = civildoc.Styles.ProfileStyles[0];
                            ObjectId labelSetId = civildoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];

                            // Samples Inputs.tinSurface along the new alignment to give its ground
                            // profile, on the alignment's layer and with a time-stamped name.
                            ObjectId profileSurface1 = Autodesk.Civil.DatabaseServices.Profile.CreateFromSurface(("Ground Profile" + DateTime.Now.ToShortTimeString()), Inputs.alignment_1.ObjectId, Inputs.tinSurface, layerId, styleId, labelSetId);
                            Autodesk.Civil.DatabaseServices.Profile profileSurface = tr.GetObject(profileSurface1, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Profile;
                            #endregion

                            tr.Commit();

                        }
                        catch (System.Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }
                    }
                    #endregion

                    # region Change to Fixed
                    // Works on the view created above, so pvId must hold a real id; opening
                    // ObjectId.Null throws and the outer catch shows the message.
                    using (Transaction tr1 = db.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            #region Create profile view and assign Tin surface to Its profile
                            Autodesk.Civil.DatabaseServices.ProfileView pvProf1 = tr1.GetObject(pvId, OpenMode.ForWrite) as Autodesk.Civil.DatabaseServices.ProfileView;
                            mrAlignment = tr1.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                            crAlignment = tr1.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                            Inputs.alignment_1 = tr1.GetObject(alignmntId, OpenMode.ForRead) as Alignment;
                            // Because mrper is the first alignment, this reopens the same profile
                            // view that the new view took its bands and style from.
                            pv = tr1.GetObject(mrAlignment.GetProfileViewIds()[0], OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.ProfileView;
                            pvProf1.ElevationRangeMode = ElevationRangeType.UserSpecified;
                            // The range mode is switched to UserSpecified first, so the minimum
                            // and maximum set next are the range the view uses. The lower limit is
                            // fixed at -2.0 drawing units.
                            pvProf1.ElevationMin = -2.0;
                            // The upper limit is copied from the first alignment's first profile
                            // view, opened again above, so that view sets the vertical range of
                            // the new one.
                            pvProf1.ElevationMax = pv.ElevationMax;
                            Autodesk.Civil.DatabaseServices.ProfileViewBandSet pvBandSet = pvProf1.Bands;
                            #endregion

                            #region Acces alignment on which label needs to be created

                            ObjectIdCollection mrProfileIds = mrAlignment.GetProfileIds();
                            // Stations at every geometry point and at every 1.0 unit along the
                            // alignment; these are the candidates matched against tangent ends
                            // below.
                            Station[] mrStations = mrAlignment.GetStationSet(StationTypes.All, 1.0);
                            Vector2d mrAlignVector = new Vector2d();
                            AlignmentLine mralignLine = null;
                            double mrstation = 0.0;
                            double mroffset = 0.0;

                            Point3dCollection points = new Point3dCollection();
                            // Only the first crossing point is used. If the alignments don't
                            // cross, the collection is empty, indexing throws and nothing in this
                            // transaction is committed.
                            mrAlignment.IntersectWith(crAlignment, Autodesk.AutoCAD.DatabaseServices.Intersect.OnBothOperands, points, System.IntPtr.Zero, System.IntPtr.Zero);
                            mrAlignment.StationOffset(points[0].X, points[0].Y, ref mrstation, ref mroffset);
                            //Find mr align vector
                            AlignmentEntityCollection mrEntities = mrAlignment.Entities;
                            // Keeps the direction of the straight segment whose station range
                            // strictly contains the crossing. If the crossing lies on a curve or
                            // exactly at a segment end, the vector stays at its zero default.
                            foreach (AlignmentEntity ent in mrEntities)
                            {
                                if (ent.GetType().Name == "AlignmentLine")
                                {
                                    mralignLine = ent as AlignmentLine;
                                    Point2d mrMidpoint = mralignLine.PassThroughPoint1;
                                    double mrstartStatation = mralignLine.StartStation;
                                    double mrendStatation = mralignLine.EndStation;
                                    if (mrstartStatation < mrstation && mrstation < mrendStatation)
                                    {
                                        mrAlignVector = mralignLine.StartPoint.GetVectorTo(mralignLine.EndPoint);
                                    }
                                }
                            }
                            Autodesk.Civil.DatabaseServices.Profile mrProf = null;
                            // Keeps the last profile that is not an existing-ground (EG) profile;
                            // if every profile is EG, mrProf stays null and the labels that read
                            // it fail.
                            foreach (ObjectId id2 in mrProfileIds)
                            {
                                Autodesk.Civil.DatabaseServices.Profile pp1 = tr1.GetObject(id2, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Profile;
                                Autodesk.Civil.DatabaseServices.ProfileType pType = pp1.ProfileType;
                                if (pType != Autodesk.Civil.DatabaseServices.ProfileType.EG)
                                {
                                    mrProf = tr1.GetObject(id2, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Profile;
                                }
                            }

                            ObjectIdCollection crProfileIds = crAlignment.GetProfileIds();
                            Station[] crStations = crAlignment.GetStationSet(StationTypes.All, 1.0);
                            Vector2d crAlignVector = new Vector2d();
                            AlignmentLine cralignLine = null;
                            double crstation = 0.0;
                            double croffset = 0.0;

                            Point3dCollection points1 = new Point3dCollection();
                            // The crossing is found again from the second alignment's side,
                            // because its own station there is needed.
                            crAlignment.IntersectWith(mrAlignment, Autodesk.AutoCAD.DatabaseServices.Intersect.OnBothOperands, points1, System.IntPtr.Zero, System.IntPtr.Zero);
                            crAlignment.StationOffset(points1[0].X, points1[0].Y, ref crstation, ref croffset);
                            //Find cr align vector
                            AlignmentEntityCollection crEntities = crAlignment.Entities;
                            foreach (AlignmentEntity ent in crEntities)
                            {
                                if (ent.GetType().Name == "AlignmentLine")
                                {
                                    cralignLine = ent as AlignmentLine;
                                    Point2d crMidpoint = cralignLine.PassThroughPoint1;
                                    double crstartStatation = cralignLine.StartStation;
                                    double crendStatation = cralignLine.EndStation;
                                    if (crstartStatation < crstation && crstation < crendStatation)
                                    {
                                        crAlignVector = cralignLine.StartPoint.GetVectorTo(cralignLine.EndPoint);
                                    }
                                }
                            }
                            Autodesk.Civil.DatabaseServices.Profile crProf = null;
                            foreach (ObjectId id2 in crProfileIds)
                            {
                                Autodesk.Civil.DatabaseServices.Profile pp2 = tr1.GetObject(id2, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Profile;
                                Autodesk.Civil.DatabaseServices.ProfileType pType = pp2.ProfileType;
                                if (pType != Autodesk.Civil.DatabaseServices.ProfileType.EG)
                                {
                                    crProf = tr1.GetObject(id2, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Profile;
                                }
                            }
                            #endregion

                            #region station elevation label style to be used   
                            //station elevation label  
                            LabelStylesProfileViewRoot labelStyleRoot = civildoc.Styles.LabelStyles.ProfileViewLabelStyles;
                            Autodesk.Civil.DatabaseServices.Styles.LabelStyleCollection col = labelStyleRoot.StationElevationLabelStyles;
                            Autodesk.Civil.DatabaseServices.Styles.LabelStyle labelStyle = null;
                            // Looks for a station-elevation label style named "Standard"; if none
                            // is found, the first style in the collection is used.
                            foreach (ObjectId id in col)
                            {
                                DBObject obj = tr1.GetObject(id, OpenMode.ForRead);
                                if (obj.GetRXClass() == RXObject.GetClass(typeof(Autodesk.Civil.DatabaseServices.Styles.LabelStyle)))
                                {
                                    Autodesk.Civil.DatabaseServices.Styles.LabelStyle labelStyle1 = tr1.GetObject(id, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.LabelStyle;
                                    if (labelStyle1.Name == "Standard")
                                    {
                                        labelStyle = tr1.GetObject(id, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.LabelStyle;
                                    }
                                }
                            }
                            if (labelStyle == null)
                            {
                                labelStyle = tr1.GetObject(col[0], OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.LabelStyle;
                            }

                            MarkerStyleCollection markCol = civildoc.Styles.MarkerStyles;

                            MarkerStyle markerStyle = null;
                            // Keeps the last marker style whose name contains that text; if none
                            // does, markerStyle stays null and creating a label throws.
                            foreach (ObjectId id in markCol)
                            {
                                Autodesk.Civil.DatabaseServices.Styles.MarkerStyle markerStyle1 = tr1.GetObject(id, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.MarkerStyle;
                                if (markerStyle1.Name.Contains("Basic Circle with Cross"))
                                {
                                    markerStyle = markerStyle1;
                                }
                            }

                            Station[] arrayOfAlignment_1Stations = Inputs.alignment_1.GetStationSet(StationTypes.GeometryPoint);
                            #endregion

                            #region Dimenstions with station elevation label
                            // Failures in labelling are caught here, so the outer Commit still
                            // runs and keeps the new elevation range and any labels made before
                            // the failure.
                            try
                            {

                                bool MrSE = false;
                                bool CrSE = false;

                                AlignmentEntityCollection entities = Inputs.alignment_1.Entities;
                                foreach (AlignmentEntity ent2 in entities)
                                {
                                    // Cast entity to line
                                    if (ent2.GetType().Name == "AlignmentLine")
                                    {
                                        AlignmentLine entline = ent2 as AlignmentLine;
                                        Vector2d myvec = entline.StartPoint.GetVectorTo(entline.EndPoint);

                                        // For each straight segment of the new alignment that runs
                                        // parallel to the crossing segment of the first alignment,
                                        // labels are placed at its start and end stations. Each
                                        // label shows the first alignment's design elevation at
                                        // the matching station.
                                        if (myvec.IsParallelTo(mrAlignVector))
                                        {
                                            //find stations on mr align that are perpendicular to selected alignment
                                            Autodesk.Civil.DatabaseServices.StationElevationLabel labelMrEOF = null;

                                            double entStartSta = entline.StartStation;
                                            double entEndSta = entline.EndStation;
                                            if (entStartSta == 0.0)
                                            {
                                                MrSE = true;
                                            }

                                            foreach (Station sta in mrStations)
                                            {
                                                double sta1 = sta.RawStation;
                                                Point2d stationLocation = sta.Location;
                                                Point2d p1 = entline.StartPoint;
                                                Point2d p2 = entline.EndPoint;

                                                // A station matches when its X, rounded to a whole
                                                // unit, equals the segment end's X. For example, a
                                                // segment start at X=1234.4 matches a station at
                                                // X=1233.6, since both round to 1234. Math.Round
                                                // rounds halves to even, so 1234.5 also gives 1234.
                                                // With stations every 1.0 unit, more than one
                                                // station can match, and each match adds a label.
                                                if (Math.Round(stationLocation.X, 0) == Math.Round(p1.X, 0))
                                                {
                                                    // The elevation is read at the first alignment's own
                                                    // station, but the label is placed at the new
                                                    // alignment's station, so the view shows the main
                                                    // road's level at the ramp's segment end.
                                                    double elevation = mrProf.ElevationAt(sta1);
                                                    ObjectId objMrEOF = Autodesk.Civil.DatabaseServices.StationElevationLabel.Create(pvProf1.ObjectId, labelStyle.ObjectId, markerStyle.ObjectId, entStartSta, elevation);
                                                    labelMrEOF = tr1.GetObject(objMrEOF, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.StationElevationLabel;

                                                }
                                                if (Math.Round(stationLocation.X, 0) == Math.Round(p2.X, 0))
                                                {
                                                    double elevation = mrProf.ElevationAt(sta1);
                                                    ObjectId objMrEOF = Autodesk.Civil.DatabaseServices.StationElevationLabel.Create(pvProf1.ObjectId, labelStyle.ObjectId, markerStyle.ObjectId, entEndSta, elevation);
                                                    labelMrEOF = tr1.GetObject(objMrEOF, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.StationElevationLabel;

                                                }
                                            }

                                        }//End    if (myvec.IsParallelTo(mrAlignVector))-----------------------


                                       
                                        #region for cr alignment
                                        
                                        // This is a separate if and not an else, so a segment
                                        // parallel to both crossing segments gets both sets of
                                        // labels.
                                        if (myvec.IsParallelTo(crAlignVector))
                                        {
                                            Autodesk.Civil.DatabaseServices.StationElevationLabel labelCrEOF = null;

                                            double entStartSta1 = entline.StartStation;
                                            double entEndSta1 = entline.EndStation;
                                            if (entStartSta1 == 0.0)
                                            {
                                                CrSE = true;//Flag for selection alignment
                                            }

                                            foreach (Station sta in crStations)
                                            {
                                                double sta1 = sta.RawStation;
                                                Point2d stationLocation = sta.Location;
                                                Point2d p1 = entline.StartPoint;
                                                Point2d p2 = entline.EndPoint;

                                                // For the second alignment, stations are matched on
                                                // rounded Y instead of X, and elevations come from
                                                // crProf.
                                                if (Math.Round(stationLocation.Y, 0) == Math.Round(p1.Y, 0))
                                                {
                                                    double elevation = crProf.ElevationAt(sta1);
                                                    ObjectId objCrEOF = Autodesk.Civil.DatabaseServices.StationElevationLabel.Create(pvProf1.ObjectId, labelStyle.ObjectId, markerStyle.ObjectId, entStartSta1, elevation);
                                                    labelCrEOF = tr1.GetObject(objCrEOF, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.StationElevationLabel;

                                                }
                                                if (Math.Round(stationLocation.Y, 0) == Math.Round(p2.Y, 0))
                                                {
                                                    double elevation = crProf.ElevationAt(sta1);
                                                    ObjectId objCrEOF = Autodesk.Civil.DatabaseServices.StationElevationLabel.Create(pvProf1.ObjectId, labelStyle.ObjectId, markerStyle.ObjectId, entEndSta1, elevation);
                                                    labelCrEOF = tr1.GetObject(objCrEOF, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.StationElevationLabel;

                                                }
                                            }
                                        }//end myvec.IsParallelTo(crAlignVector)
                                        #endregion

                                    }//end if (ent2.GetType().Name == "AlignmentLine")

                                }//end of foreach (AlignmentEntity ent2 in entities)
                            }
                            catch (System.Exception ex)
                            {
                                 System.Windows.Forms.MessageBox.Show(ex.Message);
                            }
                            #endregion                           

                            // Commits the elevation range and all labels created before any caught
                            // failure in labelling.
                            tr1.Commit();
                        }
                        catch (System.Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }
                    }//End of using (Transaction tr1 = db.TransactionManager.StartTransaction())

                    #endregion
                }//end of using (DocumentLock docLock = doc.LockDocument())
            }//End of if (Inputs.DrawPathClick == true)
            else
            {
                System.Windows.Forms.MessageBox.Show("Please draw path for semi direct connection!");
            }
        }//End of CreateSemiDirect_Click()

        /// <summary>
        /// Stores the insertion point for the profile view built by CreateSemiDirect_Click, so it
        /// should be picked before that button is used.
        /// </summary>
        private void SemiDirProfView_Click(object sender, EventArgs e)
        {
            PromptPointOptions ppo = new PromptPointOptions("Select point for profile view");

            // Prompt for the start point
            Inputs.SPVper = ed.GetPoint(ppo);
            // The status is checked first, so a cancelled prompt keeps SemiPVP, the insertion
            // point of the new profile view.
            if (Inputs.SPVper.Status != PromptStatus.OK)
                return;
            Inputs.SemiPVP = Inputs.SPVper.Value;
        }


        /// <summary>
        /// Does the same as button5_Click: clears the semi-direct flag and closes the form.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            Inputs.isSemiDirectSelected = false;
            Close();
        }
        #endregion


        /// <summary>
        /// Makes the loop group box usable only while LoopDC is checked; the two ifs together set
        /// Enabled to the same value as Checked.
        /// </summary>
        private void LoopDC_CheckedChanged(object sender, EventArgs e)
        {
            if (LoopDC.Checked == true)
            {
                grpBoxDCFLoop.Enabled = true;

            }
            if (LoopDC.Checked == false)
            {
                grpBoxDCFLoop.Enabled = false;

            }

        }

        /// <summary>
        /// Makes the diagonal group box usable only while DiagonalDC is checked, in the same way as
        /// the loop check box.
        /// </summary>
        private void DiagonalDC_CheckedChanged(object sender, EventArgs e)
        {
            if (DiagonalDC.Checked == true)
            {
                grpBoxDCFDiagonal.Enabled = true;

            }
            if (DiagonalDC.Checked == false)
            {
                grpBoxDCFDiagonal.Enabled = false;

            }
        }
    #endregion
    }
   
}
