/*
 * Builds the two diagonal ramp alignments of the interchange from this form's fields when its
 * diagonal button is pressed. It creates a connected alignment between two parent alignments held
 * in Inputs, gives it a profile view and a ground profile, and marks elevations on that view where
 * its straight parts run parallel to a parent's tangent. It then asks for a quadrant and creates a
 * second connected alignment there with mirrored offset signs, and repeats the view, profile and
 * marking steps. Each stage runs in its own transaction and reopens objects by id, and the ids con
 * and consec carry the new alignments from stage to stage.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using AcApplication = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil;
using Autodesk.Civil.Settings;

namespace TrumphetInterchange
{
    public partial class CreateTrumphetInterchange : Form
    {
        /// <summary>
        /// Runs the whole diagonal build in a fixed order: check the names, create the first
        /// connected alignment, its view and ground profile, and mark its elevations; then prompt
        /// for the quadrant and do the same for the second alignment. The second alignment needs
        /// the site, layer and style stored by the first stage and the mirror point from the
        /// prompt, so the stages cannot be reordered. An early return leaves the form open.
        /// Finishing, or an exception caught by the outermost handler, ends in a regen and closes
        /// the form.
        /// </summary>
        private void CreateDigonal_Click_1(object sender, EventArgs e)
        {
            // Marks diagonal as the mode in progress while the handler runs. The end of the method
            // switches these shared flags to semi-direct, so these values last only until it
            // finishes or returns early.
            Inputs.isDiagonalSelected = true;
            Inputs.isSemiDirectSelected = false;
            if (DiagonalAignmentName.Text != string.Empty)
            {
                // The entered name gets the current time appended in the culture's short time
                // format. Repeated runs therefore get distinct names only at minute resolution,
                // and two runs inside the same minute produce the same suffix.
                Inputs.alignName = DiagonalAignmentName.Text + DateTime.Now.ToShortTimeString();

            }
            else
            {
                // Returning before the document lock and before any transaction means nothing has
                // been written to the drawing yet.
                MessageBox.Show("Please enter alignment name!");
                return;
            }
            if (DProfileViewName.Text != string.Empty)
            {
                // The view name is stamped the same way as the alignment name. It is used only for
                // the first view; the second view builds its own name from the raw text.
                Inputs.profileviewName = DProfileViewName.Text + DateTime.Now.ToShortTimeString();

            }
            else
            {
                MessageBox.Show("Please enter Profile view name!");
                return;
            }
            // Writes from a form event need the document locked. The lock is held for the whole
            // build, including the quadrant prompt further down.
            using (DocumentLock doclock = doc.LockDocument())
            {
                // These locals are reassigned in every transaction, because an object opened in
                // one transaction cannot be used after that transaction ends.
                Alignment mralign = null;
                Alignment crigthalign = null;
                Alignment dalign = null;
                Alignment dalign2 = null;
                // con and consec are the only handles that survive between transactions. They hold
                // the ids of the first and second connected alignments so later stages can reopen
                // them.
                ObjectId con = ObjectId.Null, consec = ObjectId.Null;
                try
                {
                    // First stage: fill the shared parameter object from the form, create the
                    // first connected alignment, and give it a design speed or criteria file.
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        mralign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForWrite) as Alignment;
                        crigthalign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForWrite) as Alignment;
                        // The alignments the command opened closed with its transaction; each
                        // transaction here opens what it reads again by its id.
                        Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                        Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;

                        // Inputs.IsArc chooses between two parameter sets. When it is false, the
                        // curve radius and spiral lengths are read; when it is true, the arc radii
                        // and lengths are read further down.
                        if (!Inputs.IsArc)
                        {
                            if (CurveRadiusDiagonal.Text != string.Empty)
                            {
                                string result = ExtractNumericValue(CurveRadiusDiagonal.Text);
                                Inputs.connectedAlignmentParams.CurveRadius = Convert.ToDouble(result);
                            }
                            else
                            {
                                MessageBox.Show("Please enter Radius!");
                                // Returning inside the using block disposes the transaction
                                // without a commit, so nothing from this stage is kept and the
                                // form stays open.
                                return;
                            }
                        }
                        // Inputs.connectedAlignmentParams is a shared object that is not recreated
                        // here, so any field not assigned in this run keeps its value from the
                        // previous run. GreaterThan180 is reset to false on every run that gets
                        // this far.
                        Inputs.connectedAlignmentParams.GreaterThan180 = false;
                        // Each curve group text is tested on its own. If the text matches none of
                        // the three values, CurveGroupType keeps whatever the shared parameter
                        // object already held.
                        if (DiagonalCurveGroupType.Text == Inputs.Arc)
                        {
                            Inputs.connectedAlignmentParams.CurveGroupType = CurbReturnCurveGroupType.ArcOnly;
                            // Choosing the arc-only group also hides radioButton3 on the form.
                            // These control changes remain if the handler later returns early and
                            // the form stays open.
                            radioButton3.Visible = false;
                        }
                        if (DiagonalCurveGroupType.Text == Inputs.CCC)
                        {
                            Inputs.connectedAlignmentParams.CurveGroupType = CurbReturnCurveGroupType.ClothoidArcClothoid;
                            radioButton3.Visible = false;
                            // The clothoid-arc-clothoid group hides radioButton3 and also disables
                            // the groupBoxSPD controls.
                            groupBoxSPD.Enabled = false;

                        }
                        if (DiagonalCurveGroupType.Text == Inputs.SCS)
                        {
                            Inputs.connectedAlignmentParams.CurveGroupType = CurbReturnCurveGroupType.ClothoidArcParamR;
                        }
                        // The spiral type is chosen by an exact, case-sensitive match against the
                        // enum names. Text that matches none of them leaves the previous
                        // SpiralDefinition in the shared object.
                        if (SpiralCurveTypeDiagoanal.Text == "Clothoid")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.Clothoid;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "BiQuadratic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.BiQuadratic;
                        }

                        if (SpiralCurveTypeDiagoanal.Text == "Bloss")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.Bloss;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "CubicParabola")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.CubicParabola;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "JapaneseCubic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.JapaneseCubic;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "NSWCubic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.NSWCubic;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetBiQuadratic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetBiQuadratic;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetBloss")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetBloss;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetClothoid")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetClothoid;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetCubicParabola")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetCubicParabola;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetHalfWaveLenDimnTangent")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetHalfWaveLenDimnTangent;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetHalfWaveLenDimnTangent2")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetHalfWaveLenDimnTangent2;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetInvalidSpiralType")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetInvalidSpiralType;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetJapaneseCubic")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetJapaneseCubic;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetSinusoidal")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.OffsetSinusoidal;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "SineHalfWave")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.SineHalfWave;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "Sinusoidal")
                        {
                            Inputs.connectedAlignmentParams.SpiralDefinition = SpiralType.Sinusoidal;
                        }
                        string resultConnOverlapIn = ExtractNumericValue(ConnOverlapInDiagonal.Text);
                        Inputs.connectedAlignmentParams.ConnectionOverlapLengthIn = Convert.ToDouble(resultConnOverlapIn);

                        string resultConnOverlapOut = ExtractNumericValue(ConnOverlapOutDiagonal.Text);
                        Inputs.connectedAlignmentParams.ConnectionOverlapLengthOut = Convert.ToDouble(resultConnOverlapOut);
                        // Spiral lengths belong to the spiral curve groups, so they are read only
                        // in non-arc mode.
                        if (!Inputs.IsArc)
                        {
                            string resultSpiralLengthIn = ExtractNumericValue(SpiralInDiagonal.Text);
                            Inputs.connectedAlignmentParams.SpiralInLength = Convert.ToDouble(resultSpiralLengthIn);


                            string resultSpiralLengthOut = ExtractNumericValue(SpiralOutDiagonal.Text);
                            Inputs.connectedAlignmentParams.SpiralOutLength = Convert.ToDouble(resultSpiralLengthOut);
                        }
                        // The offsets are stored here as the entered magnitudes. Their signs are
                        // applied only after all fields are read, by the left/right block below.
                        string resultOffsetIn = ExtractNumericValue(OffsetInDiiagonal.Text);
                        Inputs.connectedAlignmentParams.OffsetIn = Convert.ToDouble(resultOffsetIn);

                        string resultOffsetOut = ExtractNumericValue(OffsetOutDiagonal.Text);
                        Inputs.connectedAlignmentParams.OffsetOut = Convert.ToDouble(resultOffsetOut);

                        // The first parent is the incoming side and the second is the outgoing
                        // side. No parent stations are set for this alignment, whereas the second
                        // alignment gets its stations from the mirror point.
                        Inputs.connectedAlignmentParams.IncomingParentAlignmentId = Inputs.firstAlign.ObjectId;
                        Inputs.connectedAlignmentParams.OutgoingParentAlignmentId = Inputs.SecdAlign.ObjectId;

                        // In arc mode the five arc fields replace the radius and spiral values.
                        // The middle arc takes a radius but has no length field.
                        if (Inputs.IsArc)
                        {
                            string resultArcInR = ExtractNumericValue(AIR.Text);
                            Inputs.connectedAlignmentParams.ArcInRadius = Convert.ToDouble(resultArcInR);

                            string resultArcInL = ExtractNumericValue(AIL.Text);
                            Inputs.connectedAlignmentParams.ArcInLength = Convert.ToDouble(resultArcInL);

                            string resultArcMiddleR = ExtractNumericValue(MAR.Text);
                            Inputs.connectedAlignmentParams.ArcMiddleRadius = Convert.ToDouble(resultArcMiddleR);

                            string resultArcOutR = ExtractNumericValue(AOR.Text);
                            Inputs.connectedAlignmentParams.ArcOutRadius = Convert.ToDouble(resultArcOutR);

                            string resultArcOutL = ExtractNumericValue(AOL.Text);
                            Inputs.connectedAlignmentParams.ArcOutLength = Convert.ToDouble(resultArcOutL);
                        }

                        // Offset signs follow the two direction boxes, compared in lower case.
                        // With OffsetIn 10 and OffsetOut 12: left/left gives -10 and -12,
                        // right/left gives 10 and -12, left/right gives -10 and 12, and
                        // right/right keeps 10 and 12. Text other than left or right in either box
                        // leaves both values positive.
                        if (OffInDirDiagonal.Text.ToLower() == "left" && OffOutDirDiagonal.Text.ToLower() == "left")
                        {
                            Inputs.connectedAlignmentParams.OffsetIn *= -1;
                            Inputs.connectedAlignmentParams.OffsetOut *= -1;
                        }
                        else if (OffInDirDiagonal.Text.ToLower() == "right" && OffOutDirDiagonal.Text.ToLower() == "left")
                        {
                            Inputs.connectedAlignmentParams.OffsetOut *= -1;
                        }
                        else if (OffInDirDiagonal.Text.ToLower() == "left" && OffOutDirDiagonal.Text.ToLower() == "right")
                        {
                            Inputs.connectedAlignmentParams.OffsetIn *= -1;
                        }

                        // Site, layer and style come from the first parent and are stored in
                        // Inputs, because the second connected alignment is created later with the
                        // same three ids.
                        Inputs.siteId = Inputs.firstAlign.SiteId;
                        Inputs.layerId = Inputs.firstAlign.LayerId;
                        Inputs.styleId = Inputs.firstAlign.StyleId;

                        // Inputs.labelsetId is not assigned in this handler, so the label set is
                        // whatever other code stored there before.
                        con = Alignment.CreateConnectedAlignment(Inputs.alignName, Inputs.siteId, Inputs.layerId, Inputs.styleId, Inputs.labelsetId, Inputs.connectedAlignmentParams);

                        dalign = tr.GetObject(con, OpenMode.ForWrite) as Alignment;

                        // Without the criteria box checked, a single design speed is added at
                        // station 0.0, so it applies from the start of the alignment. With the box
                        // checked, the criteria file from Inputs.CriteriaFileLoop is attached
                        // instead.
                        if (!DiagonalDC.Checked)
                        {
                            string resultspd = ExtractNumericValue(designSpeedDiagonal.Text);
                            double spd = Convert.ToDouble(resultspd);
                            DesignSpeed designspeed1 = dalign.DesignSpeeds.Add(0.0, spd);
                        }
                        if (DiagonalDC.Checked)
                        {
                            dalign.CriteriaFileName = Inputs.CriteriaFileLoop;
                        }

                        // Committing here makes con valid for the later transactions. The
                        // committed alignment stays in the drawing even if a later stage fails.
                        tr.Commit();
                    }

                    ProfileView profileView = null;
                    ObjectId Pvid = ObjectId.Null;
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        // If this stage throws, the message is shown and the transaction is
                        // disposed uncommitted, leaving Pvid as ObjectId.Null. The next stage then
                        // fails when it opens that id and reports the error through its own
                        // handler.
                        try
                        {
                            Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                            dalign = tr.GetObject(con, OpenMode.ForRead) as Alignment;
                            ObjectIdCollection pviewids = Inputs.firstAlign.GetProfileViewIds();
                            // The first profile view of the first parent supplies the bands, style
                            // and top elevation for the new view. A parent with no profile view
                            // makes this index fail.
                            profileView = tr.GetObject(pviewids[0], OpenMode.ForRead) as ProfileView;

                            // The parent view's bands are saved as a new band set style, named
                            // with the time, so the new view can be created with the same bands.
                            ObjectId bandSetStyle = profileView.Bands.SaveAsBandSetStyle("TrumphetPvD1" + DateTime.Now.ToShortTimeString());
                            ObjectId pvstyle = profileView.StyleId;

                            // The view is placed at Inputs.pvpv, a location stored by other code.
                            Pvid = ProfileView.Create(dalign.ObjectId, Inputs.pvpv, Inputs.profileviewName, bandSetStyle, pvstyle);
                            ObjectId layerid = dalign.LayerId;

                            // The first profile style and the first profile label set style in the
                            // drawing are used, whatever their names.
                            ObjectId profilestyleid = civildoc.Styles.ProfileStyles[0];
                            ObjectId prolabelid = civildoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];

                            // The ground profile samples Inputs.tinSurface along the new
                            // alignment. Both ground profiles in one run usually get the same
                            // name, because the time suffix changes only once a minute.
                            ObjectId profileId = Profile.CreateFromSurface("Ground Profile" + DateTime.Now.ToShortTimeString(), dalign.ObjectId, Inputs.tinSurface, layerid, profilestyleid, prolabelid);

                            Profile profile = tr.GetObject(profileId, OpenMode.ForWrite) as Profile;

                            tr.Commit();
                        }

                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }

                    // Third stage: set the new view's elevation range and add station-elevation
                    // markers at the ends of the diagonal's straight parts. Each marker shows the
                    // parent's ground lowered by the cross slope applied over the offset.
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            ProfileView pv = tr.GetObject(Pvid, OpenMode.ForWrite) as ProfileView;
                            mralign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                            crigthalign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                            dalign = tr.GetObject(con, OpenMode.ForRead) as Alignment;
                            profileView = tr.GetObject(mralign.GetProfileViewIds()[0], OpenMode.ForRead) as ProfileView;
                            // The user-specified mode fixes the range from -2 up to the top
                            // elevation of the parent's first view, so the new view shares that
                            // upper limit.
                            pv.ElevationRangeMode = ElevationRangeType.UserSpecified;
                            pv.ElevationMin = -2;
                            pv.ElevationMax = profileView.ElevationMax;

                            ProfileViewBandSet pvbandset = pv.Bands;

                            // The parent is sampled at an increment of 1 together with its
                            // geometry points. The diagonal's line ends are matched against these
                            // samples below.
                            Station[] stas = mralign.GetStationSet(StationTypes.All, 1);

                            Vector2d vecpvmr = new Vector2d();

                            AlignmentLine alLin = null;

                            double sta1 = 0.0;
                            double off1 = 0.0;
                            Point3dCollection pts = new Point3dCollection();
                            // The parents' first intersection point is turned into a station on
                            // the first parent. With no intersection the collection is empty, the
                            // index throws, and this stage's outer handler reports it.
                            mralign.IntersectWith(crigthalign, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
                            mralign.StationOffset(pts[0].X, pts[0].Y, ref sta1, ref off1);

                            // The first parent's direction at the crossing comes from the line
                            // whose station range strictly contains the crossing station. If the
                            // crossing falls on a curve or exactly at a line's end, no line
                            // qualifies and the vector stays zero.
                            foreach (AlignmentEntity aliEnt in mralign.Entities)
                            {
                                if (aliEnt.GetType().Name == "AlignmentLine")
                                {
                                    alLin = aliEnt as AlignmentLine;
                                    Point2d pt = alLin.PassThroughPoint1;
                                    double stastartmr = alLin.StartStation;
                                    double staendmr = alLin.EndStation;
                                    if (stastartmr < sta1 && sta1 < staendmr)
                                    {
                                        vecpvmr = alLin.StartPoint.GetVectorTo(alLin.EndPoint);
                                    }
                                }
                            }

                            Profile prmrexisting = null;

                            // The parent's ground profile is taken as a profile that is not of
                            // type FG; if there are several, the last in the collection wins. With
                            // none, the variable stays null and the elevation lookups below throw
                            // into the inner handler.
                            ObjectIdCollection prids = mralign.GetProfileIds();
                            foreach (ObjectId id in prids)
                            {
                                Profile pre = tr.GetObject(id, OpenMode.ForWrite) as Profile;
                                if (pre.ProfileType != ProfileType.FG)
                                {
                                    prmrexisting = tr.GetObject(id, OpenMode.ForWrite) as Profile;
                                }
                            }

                            Vector2d vecpvset = new Vector2d();
                            AlignmentLine alSetline = null;
                            double stasec = 0.0;
                            double offsec = 0.0;
                            Point3dCollection ptsec = new Point3dCollection();
                            // The same steps run on the second parent, giving its station at the
                            // crossing and its direction there.
                            crigthalign.IntersectWith(mralign, Intersect.OnBothOperands, ptsec, IntPtr.Zero, IntPtr.Zero);
                            crigthalign.StationOffset(ptsec[0].X, ptsec[0].Y, ref stasec, ref offsec);

                            AlignmentEntityCollection optAliEnts = crigthalign.Entities;
                            foreach (AlignmentEntity aliEnt in optAliEnts)
                            {
                                if (aliEnt.GetType().Name == "AlignmentLine")
                                {
                                    alSetline = aliEnt as AlignmentLine;
                                    Point2d pt = alSetline.PassThroughPoint1;
                                    double stastart = alSetline.StartStation;
                                    double staend = alSetline.EndStation;
                                    if (stastart < stasec && stasec < staend)
                                    {
                                        vecpvset = alSetline.StartPoint.GetVectorTo(alSetline.EndPoint);
                                    }
                                }
                            }

                            Profile prCrexisting = null;

                            ObjectIdCollection prCids = crigthalign.GetProfileIds();
                            // These are the second parent's samples at the same 1-unit increment,
                            // used to match the diagonal lines that run parallel to that parent.
                            Station[] prCstas = crigthalign.GetStationSet(StationTypes.All, 1);

                            foreach (ObjectId id in prCids)
                            {
                                Profile pre = tr.GetObject(id, OpenMode.ForWrite) as Profile;
                                if (pre.ProfileType != ProfileType.FG)
                                {
                                    prCrexisting = tr.GetObject(id, OpenMode.ForWrite) as Profile;
                                }
                            }
                            // Among the station-elevation label styles whose runtime class is
                            // exactly LabelStyle, the one named Standard is preferred. If there is
                            // none, the first style in the collection is used.
                            LabelStylesProfileViewRoot labelStyleProViewRoot = civildoc.Styles.LabelStyles.ProfileViewLabelStyles;
                            LabelStyleCollection labelStyleProViewColl = labelStyleProViewRoot.StationElevationLabelStyles;
                            LabelStyle labelStylePV = null;
                            foreach (ObjectId id in labelStyleProViewColl)
                            {
                                Autodesk.AutoCAD.DatabaseServices.DBObject dbo = tr.GetObject(id, OpenMode.ForRead);
                                if (dbo.GetRXClass() == Autodesk.AutoCAD.Runtime.RXObject.GetClass(typeof(LabelStyle)))
                                {
                                    LabelStyle pstyle = tr.GetObject(id, OpenMode.ForRead) as LabelStyle;
                                    if (pstyle.Name == "Standard")
                                    {
                                        labelStylePV = tr.GetObject(id, OpenMode.ForRead) as LabelStyle;
                                    }
                                }
                            }
                            if (labelStylePV == null)
                            {
                                labelStylePV = tr.GetObject(labelStyleProViewColl[0], OpenMode.ForRead) as LabelStyle;
                            }

                            // The marker style is any style whose name contains the given text,
                            // with the last match winning. With no match, markerStyle stays null
                            // and the first marker creation throws into the inner handler.
                            MarkerStyleCollection markerStyleColl = civildoc.Styles.MarkerStyles;
                            MarkerStyle markerStyle = null;
                            foreach (ObjectId id in markerStyleColl)
                            {
                                MarkerStyle pstyle = tr.GetObject(id, OpenMode.ForRead) as MarkerStyle;
                                if (pstyle.Name.Contains("Basic Circle with Cross"))
                                {
                                    markerStyle = pstyle;
                                }
                            }
                     

                            Station[] dAstas = dalign.GetStationSet(StationTypes.Regen);
                            try
                            {
                                bool isdprvmr = false;
                                bool isdprvset = false;

                                AlignmentEntityCollection aliDents = dalign.Entities;
                                // Only the diagonal's straight entities get markers; the type-name
                                // test skips curves and spirals.
                                foreach (AlignmentEntity aliDEnt in aliDents)
                                {
                                    if (aliDEnt.GetType().Name == "AlignmentLine")
                                    {

                                        AlignmentLine alDLin = aliDEnt as AlignmentLine;
                                        Vector2d vecpvd = alDLin.StartPoint.GetVectorTo(alDLin.EndPoint);
                                        // A diagonal line parallel to the first parent's tangent
                                        // runs beside that parent, so its ends get elevations
                                        // taken from that parent's ground.
                                        if (vecpvd.IsParallelTo(vecpvmr))
                                        {
                                            StationElevationLabel statlabelD = null;
                                            double dstart = alDLin.StartStation;
                                            double dend = alDLin.EndStation;
                                            if (dstart == 0)
                                            {
                                                isdprvmr = true;
                                            }
                                            // Each sample of the first parent is compared with
                                            // both ends of the line, and every match adds a
                                            // marker. One end can therefore get more than one
                                            // marker when several samples round to the same
                                            // coordinate.
                                            foreach (Station sta in stas)
                                            {
                                                double exsta = sta.RawStation;
                                                Point2d p2d = sta.Location;
                                                Point2d dp2dstart = alDLin.StartPoint;
                                                Point2d dp2dend = alDLin.EndPoint;
                                                // Only X is compared, after rounding to whole units,
                                                // which finds the point beside the line end when the
                                                // parent runs along the X axis. For example, an end
                                                // at X 1234.4 matches samples at X 1233.7 and
                                                // 1234.2, since both round to 1234.
                                                if (Math.Round(p2d.X, 0) == Math.Round(dp2dstart.X, 0))
                                                {
                                                    string result = ExtractNumericValue(DmrSlope.Text);

                                                    string resultOffsetIn = ExtractNumericValue(OffsetInDiiagonal.Text);
                                                    // The offset text is read again without its sign, so
                                                    // the drop does not depend on the left/right choice,
                                                    // and the slope is treated as a percentage. With
                                                    // offset 10 and slope 2 the drop is 10 × 2 / 100 =
                                                    // 0.2, so ground at 105.30 gives a marker at 105.10.
                                                    double ofIn = Convert.ToDouble(resultOffsetIn) * Convert.ToDouble(result) / 100;
                                                    double elev = prmrexisting.ElevationAt(exsta);
                                                    // The marker sits at the diagonal's own station on
                                                    // the new view, but its elevation comes from the
                                                    // parent's ground at the parent's matching station.
                                                    ObjectId stala = StationElevationLabel.Create(pv.ObjectId, labelStylePV.ObjectId, markerStyle.ObjectId, dstart, elev - ofIn);
                                                    statlabelD = tr.GetObject(stala, OpenMode.ForWrite) as StationElevationLabel;


                                                }
                                                if (Math.Round(p2d.X, 0) == Math.Round(dp2dend.X, 0))
                                                {
                                                    string result = ExtractNumericValue(DmrSlope.Text);

                                                    string resultOffsetIn = ExtractNumericValue(OffsetInDiiagonal.Text);
                                                    double ofIn = Convert.ToDouble(resultOffsetIn) * Convert.ToDouble(result) / 100;
                                                    double elev = prmrexisting.ElevationAt(exsta);
                                                    ObjectId stala = StationElevationLabel.Create(pv.ObjectId, labelStylePV.ObjectId, markerStyle.ObjectId, dend, elev - ofIn);
                                                    statlabelD = tr.GetObject(stala, OpenMode.ForWrite) as StationElevationLabel;



                                                }

                                            }
                                        }

                                        // Lines parallel to the second parent's tangent get the
                                        // same treatment, using that parent's ground, the DcrSlope
                                        // text and the outgoing offset.
                                        if (vecpvd.IsParallelTo(vecpvset))
                                        {
                                            StationElevationLabel statlabelD = null;
                                            double dstart = alDLin.StartStation;
                                            double dend = alDLin.EndStation;
                                            if (dstart == 0)
                                            {
                                                isdprvset = true;
                                            }
                                            foreach (Station sta in prCstas)
                                            {
                                                double exsta = sta.RawStation;
                                                Point2d p2d = sta.Location;
                                                Point2d dp2dstart = alDLin.StartPoint;
                                                Point2d dp2dend = alDLin.EndPoint;
                                                // For the second parent only Y is compared, rounded
                                                // to whole units, which finds the point beside the
                                                // line end when that parent runs along the Y axis.
                                                if (Math.Round(p2d.Y, 0) == Math.Round(dp2dstart.Y, 0))
                                                {
                                                    string result = ExtractNumericValue(DcrSlope.Text);

                                                    string resultOffsetOut = ExtractNumericValue(OffsetOutDiagonal.Text);
                                                    // The outgoing drop works like the incoming one:
                                                    // offset 12 with slope 3 gives 12 × 3 / 100 = 0.36
                                                    // below the second parent's ground.
                                                    double ofOut = Convert.ToDouble(resultOffsetOut) * Convert.ToDouble(result) / 100;
                                                    double elev = prCrexisting.ElevationAt(exsta);
                                                    ObjectId stala = StationElevationLabel.Create(pv.ObjectId, labelStylePV.ObjectId, markerStyle.ObjectId, dstart, elev - ofOut);
                                                    statlabelD = tr.GetObject(stala, OpenMode.ForWrite) as StationElevationLabel;


                                                }

                                                if (Math.Round(p2d.Y, 0) == Math.Round(dp2dend.Y, 0))
                                                {
                                                    string result = ExtractNumericValue(DcrSlope.Text);

                                                    string resultOffsetOut = ExtractNumericValue(OffsetOutDiagonal.Text);
                                                    double ofOut = Convert.ToDouble(resultOffsetOut) * Convert.ToDouble(result) / 100;
                                                    double elev = prCrexisting.ElevationAt(exsta);
                                                    ObjectId stala = StationElevationLabel.Create(pv.ObjectId, labelStylePV.ObjectId, markerStyle.ObjectId, dend, elev - ofOut);
                                                    statlabelD = tr.GetObject(stala, OpenMode.ForWrite) as StationElevationLabel;


                                                }



                                            }



                                        }
                                    }
                                }
                                // The commit is inside the inner try, so if any marker fails, the
                                // elevation range and all markers of this stage are discarded
                                // together. The alignment, view and ground profile committed
                                // earlier remain.
                                tr.Commit();
                            }
                            catch (System.Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }

                    // The point prompt offers four quadrant keywords, with Quadrant1 as the
                    // default, and the keyword list is appended to the prompt text.
                    PromptPointOptions ptOpts1 = new PromptPointOptions("");

                    ptOpts1.Message = "\nSelect Quadrant For Diagonal alignment: ";
                    ptOpts1.Keywords.Add("Quadrant1");
                    ptOpts1.Keywords.Add("Quadrant2");
                    ptOpts1.Keywords.Add("Quadrant3");
                    ptOpts1.Keywords.Add("Quadrant4");
                    ptOpts1.Keywords.Default = "Quadrant1";
                    ptOpts1.AppendKeywordsToMessage = true;

                    // The chosen keyword selects one of four quadrant points from di; a picked
                    // point keeps the second-diagonal point. That point becomes the mirror point
                    // used to place the second ramp.
                    Inputs.pointresForMirror = ed.GetPoint(ptOpts1);
                    // Both a chosen keyword and a picked point pass this test. Any other status,
                    // such as a cancel, goes to the else branch.
                    if (Inputs.pointresForMirror.Status == PromptStatus.Keyword || Inputs.pointresForMirror.Status == PromptStatus.OK)
                    {
                        using Transaction trq = db.TransactionManager.StartTransaction();
                        di = new DiagonalQuadrants(trq.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment, trq.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment);
                        // Keyword results are compared exactly, and each keyword selects the
                        // matching quadrant point property.
                        if (Inputs.pointresForMirror.StringResult == "Quadrant1")
                        {
                            Inputs.ptMirror = di.PointOnQuadrant1;
                        }
                        if (Inputs.pointresForMirror.StringResult == "Quadrant2")
                        {
                            Inputs.ptMirror = di.PointOnQuadrant2;
                        }
                        if (Inputs.pointresForMirror.StringResult == "Quadrant3")
                        {
                            Inputs.ptMirror = di.PointOnQuadrant3;
                        }
                        if (Inputs.pointresForMirror.StringResult == "Quadrant4")
                        {
                            Inputs.ptMirror = di.PointOnQuadrant4;
                        }
                    }
                    else
                    {
                        // Returning here keeps the form open. The first diagonal, its view and its
                        // markers stay in the drawing, because those stages already committed.
                        MessageBox.Show("Please select quadrant for Diagonal!");
                        return;

                    }

                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        // Unlike the first alignment, the second gets a fresh parameter object, so
                        // nothing carries over from earlier runs. Fields not set below keep the
                        // constructor's values.
                        Autodesk.Civil.DatabaseServices.ConnectedAlignmentParams Secdparams = new Autodesk.Civil.DatabaseServices.ConnectedAlignmentParams();
                        Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                        Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                        Secdparams.IncomingParentAlignmentId = Inputs.firstAlign.Id;
                        Secdparams.OutgoingParentAlignmentId = Inputs.SecdAlign.Id;
                        // The same form fields are mapped again, but without the control changes
                        // made in the first stage.
                        if (DiagonalCurveGroupType.Text == Inputs.Arc)
                        {
                            Secdparams.CurveGroupType = CurbReturnCurveGroupType.ArcOnly;
                        }
                        if (DiagonalCurveGroupType.Text == Inputs.CCC)
                        {
                            Secdparams.CurveGroupType = CurbReturnCurveGroupType.ClothoidArcClothoid;
                        }
                        if (DiagonalCurveGroupType.Text == Inputs.SCS)
                        {
                            Secdparams.CurveGroupType = CurbReturnCurveGroupType.ClothoidArcParamR;
                        }

                        if (SpiralCurveTypeDiagoanal.Text == "Clothoid")
                        {
                            Secdparams.SpiralDefinition = SpiralType.Clothoid;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "BiQuadratic")
                        {
                            Secdparams.SpiralDefinition = SpiralType.BiQuadratic;
                        }

                        if (SpiralCurveTypeDiagoanal.Text == "Bloss")
                        {
                            Secdparams.SpiralDefinition = SpiralType.Bloss;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "CubicParabola")
                        {
                            Secdparams.SpiralDefinition = SpiralType.CubicParabola;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "JapaneseCubic")
                        {
                            Secdparams.SpiralDefinition = SpiralType.JapaneseCubic;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "NSWCubic")
                        {
                            Secdparams.SpiralDefinition = SpiralType.NSWCubic;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetBiQuadratic")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetBiQuadratic;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetBloss")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetBloss;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetClothoid")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetClothoid;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetCubicParabola")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetCubicParabola;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetHalfWaveLenDimnTangent")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetHalfWaveLenDimnTangent;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetHalfWaveLenDimnTangent2")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetHalfWaveLenDimnTangent2;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetInvalidSpiralType")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetInvalidSpiralType;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetJapaneseCubic")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetJapaneseCubic;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "OffsetSinusoidal")
                        {
                            Secdparams.SpiralDefinition = SpiralType.OffsetSinusoidal;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "SineHalfWave")
                        {
                            Secdparams.SpiralDefinition = SpiralType.SineHalfWave;
                        }
                        if (SpiralCurveTypeDiagoanal.Text == "Sinusoidal")
                        {
                            Secdparams.SpiralDefinition = SpiralType.Sinusoidal;
                        }
                        if (!Inputs.IsArc)
                        {
                            // There is no empty-field return here, because the first stage already
                            // returned when the radius was empty in non-arc mode.
                            if (CurveRadiusDiagonal.Text != string.Empty)
                            {
                                string result = ExtractNumericValue(CurveRadiusDiagonal.Text);
                                Secdparams.CurveRadius = Convert.ToDouble(result);
                            }
                        }
                        if (!Inputs.IsArc)
                        {
                            string resultSpiralLengthIn = ExtractNumericValue(SpiralInDiagonal.Text);
                            Secdparams.SpiralInLength = Convert.ToDouble(resultSpiralLengthIn);


                            string resultSpiralLengthOut = ExtractNumericValue(SpiralOutDiagonal.Text);
                            Secdparams.SpiralOutLength = Convert.ToDouble(resultSpiralLengthOut);
                        }
                        string resultOffsetIn = ExtractNumericValue(OffsetInDiiagonal.Text);
                        Secdparams.OffsetIn = Convert.ToDouble(resultOffsetIn);

                        string resultOffsetOut = ExtractNumericValue(OffsetOutDiagonal.Text);
                        Secdparams.OffsetOut = Convert.ToDouble(resultOffsetOut);

                        string resultConnOverlapIn = ExtractNumericValue(ConnOverlapInDiagonal.Text);
                        Secdparams.ConnectionOverlapLengthIn = Convert.ToDouble(resultConnOverlapIn);

                        string resultConnOverlapOut = ExtractNumericValue(ConnOverlapOutDiagonal.Text);
                        Secdparams.ConnectionOverlapLengthOut = Convert.ToDouble(resultConnOverlapOut);

                        if (Inputs.IsArc)
                        {
                            string resultArcInR = ExtractNumericValue(AIR.Text);
                            Secdparams.ArcInRadius = Convert.ToDouble(resultArcInR);

                            string resultArcInL = ExtractNumericValue(AIL.Text);
                            Secdparams.ArcInLength = Convert.ToDouble(resultArcInL);


                            string resultArcMiddleR = ExtractNumericValue(MAR.Text);
                            Secdparams.ArcMiddleRadius = Convert.ToDouble(resultArcMiddleR);


                            string resultArcOutR = ExtractNumericValue(AOR.Text);
                            Secdparams.ArcOutRadius = Convert.ToDouble(resultArcOutR);

                            string resultArcOutL = ExtractNumericValue(AOL.Text);
                            Secdparams.ArcOutLength = Convert.ToDouble(resultArcOutL);
                            // Inputs.IsArc is cleared once the arc values are read. A later run of
                            // this handler will then read the radius and spiral fields unless
                            // other code sets the flag again.
                            Inputs.IsArc = false;
                        }




                        Secdparams.GreaterThan180 = false;

                        // These sign rules are the reverse of the first alignment's, so whenever
                        // both boxes hold left or right, each offset gets the opposite sign. With
                        // OffsetIn 10 and OffsetOut 12, left/right gives 10 and -12 here against
                        // -10 and 12 for the first, and right/right gives -10 and -12 against 10
                        // and 12.
                        if (OffInDirDiagonal.Text.ToLower() == "right" && OffOutDirDiagonal.Text.ToLower() == "right")
                        {
                            Secdparams.OffsetIn *= -1;
                            Secdparams.OffsetOut *= -1;
                        }
                        else if (OffInDirDiagonal.Text.ToLower() == "right" && OffOutDirDiagonal.Text.ToLower() == "left")
                        {
                            Secdparams.OffsetIn *= -1;

                        }
                        else if (OffInDirDiagonal.Text.ToLower() == "left" && OffOutDirDiagonal.Text.ToLower() == "right")
                        {

                            Secdparams.OffsetOut *= -1;
                        }
                        if (Inputs.pointresForMirror.Status == PromptStatus.Keyword || Inputs.pointresForMirror.Status == PromptStatus.OK)
                        {
                            double sta1 = 0.0;
                            double sta2 = 0.0;
                            double off1 = 0.0;
                            double off2 = 0.0;
                            // The mirror point is projected onto each parent. Those two stations
                            // set where the second alignment leaves the incoming parent and where
                            // it joins the outgoing one.
                            Inputs.firstAlign.StationOffset(Inputs.ptMirror.X, Inputs.ptMirror.Y, ref sta1, ref off1);
                            Secdparams.IncomingParentAlignmentStation = sta1;
                            Inputs.SecdAlign.StationOffset(Inputs.ptMirror.X, Inputs.ptMirror.Y, ref sta2, ref off2);
                            Secdparams.OutgoingParentAlignmentStation = sta2;
                        }
                        else
                        {
                            MessageBox.Show("Please select quadrant for Diagonal!");
                            return;
                        }

                        // The second alignment's name is fixed text plus the time, not the entered
                        // name.
                        string diAlign = "SecondDiagonal" + DateTime.Now.ToShortTimeString();
                        // It reuses the site, layer, style and label set ids stored in Inputs
                        // during the first stage.
                        consec = Alignment.CreateConnectedAlignment(diAlign, Inputs.siteId, Inputs.layerId, Inputs.styleId, Inputs.labelsetId, Secdparams);
                        dalign2 = tr.GetObject(consec, OpenMode.ForWrite) as Alignment;
                        // The design speed or criteria file is applied the same way as for the
                        // first alignment.
                        if (!DiagonalDC.Checked)
                        {
                            string resultspd = ExtractNumericValue(designSpeedDiagonal.Text);
                            double spd = Convert.ToDouble(resultspd);
                            DesignSpeed designspeed1 = dalign2.DesignSpeeds.Add(0.0, spd);
                        }
                        if (DiagonalDC.Checked)
                        {
                            dalign2.CriteriaFileName = Inputs.CriteriaFileLoop;
                        }
                        // Committing makes consec valid for the view and marker stages that
                        // follow.
                        tr.Commit();

                    }

                    ProfileView profileView2 = null;
                    ObjectId Pvid2 = ObjectId.Null;
                    // This stage has no inner handler. A failure here goes straight to the
                    // outermost handler, which skips the second marker stage and then regenerates
                    // and closes the form.
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                        dalign2 = tr.GetObject(consec, OpenMode.ForRead) as Alignment;
                        ObjectIdCollection pviewids = Inputs.firstAlign.GetProfileViewIds();
                        // The bands and style again come from the first parent's first view,
                        // copied through another time-stamped band set style.
                        profileView2 = tr.GetObject(pviewids[0], OpenMode.ForRead) as ProfileView;

                        ObjectId bandSetStyle = profileView2.Bands.SaveAsBandSetStyle("TrumphetPvD2" + DateTime.Now.ToShortTimeString());
                        ObjectId pvstyle = profileView2.StyleId;
                        ProfileViewStyle pvstyplot = null;
                        ProfileViewBandSetStyle newstyle = null;
                        ProfileViewStyleCollection profileViewStyleCollection = civildoc.Styles.ProfileViewStyles;
                        foreach (ObjectId id in profileViewStyleCollection)
                        {
                            ProfileViewStyle profileViewStyle = tr.GetObject(id, OpenMode.ForRead) as ProfileViewStyle;
                            if (profileViewStyle.Name == "Profile View")
                            {
                                pvstyplot = profileViewStyle;
                            }
                        }
                        ProfileViewBandSetStyleCollection profileViewBandSetStyleCollection = civildoc.Styles.ProfileViewBandSetStyles;
                        foreach (ObjectId id in profileViewBandSetStyleCollection)
                        {
                            ProfileViewBandSetStyle profileViewBandSetStyle = tr.GetObject(id, OpenMode.ForRead) as ProfileViewBandSetStyle;
                            if (profileViewBandSetStyle.Name == "EG-FG Elevations and Stations")
                            {
                                newstyle = profileViewBandSetStyle;
                            }
                        }
                        // The second view's name is the entered view name plus "2" and the time,
                        // as the first view's is the timestamped one stored in Inputs.
                        Pvid2 = ProfileView.Create(dalign2.ObjectId, Inputs.pvpv2, DProfileViewName.Text + "2" + DateTime.Now.ToShortTimeString(), bandSetStyle, pvstyle);
                        ObjectId layerid = dalign2.LayerId;

                        ObjectId profilestyleid2 = civildoc.Styles.ProfileStyles[0];
                        ObjectId prolabelid2 = civildoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];

                        // Its ground profile again samples Inputs.tinSurface, using the first
                        // profile style and the first label set style.
                        ObjectId profileId2 = Profile.CreateFromSurface("Ground Profile" + DateTime.Now.ToShortTimeString(), dalign2.ObjectId, Inputs.tinSurface, layerid, profilestyleid2, prolabelid2);

                        Profile profile2 = tr.GetObject(profileId2, OpenMode.ForWrite) as Profile;

                        tr.Commit();
                    }

                    // Repeats the range and marker steps for the second alignment on the second
                    // view, with the parents reopened in this transaction.
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        ProfileView pv2 = tr.GetObject(Pvid2, OpenMode.ForWrite) as ProfileView;
                        Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                        Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                        mralign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                        crigthalign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                        dalign2 = tr.GetObject(consec, OpenMode.ForRead) as Alignment;
                        profileView = tr.GetObject(Inputs.firstAlign.GetProfileViewIds()[0], OpenMode.ForRead) as ProfileView;
                        pv2.ElevationRangeMode = ElevationRangeType.UserSpecified;
                        pv2.ElevationMin = -2;
                        // This is the same fixed range as the first view: -2 up to the top
                        // elevation of the parent's first view.
                        pv2.ElevationMax = profileView.ElevationMax;
                        ProfileViewBandSet pvbandset2 = pv2.Bands;
                        ObjectIdCollection aliids = Inputs.firstAlign.GetProfileIds();
                        // These are the first parent's samples at 1-unit spacing, matched by X
                        // below as in the first marker stage.
                        Station[] stas = Inputs.firstAlign.GetStationSet(StationTypes.All, 1);

                        Vector2d vecpvmr = new Vector2d();
                        AlignmentLine alLin = null;
                        double sta1 = 0.0;
                        double off1 = 0.0;
                        Point3dCollection pts = new Point3dCollection();
                        mralign.IntersectWith(crigthalign, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);
                        // The crossing station and direction of the first parent are found as
                        // before. If the parents do not cross, the index fails, and in this stage
                        // that goes to the outermost handler.
                        mralign.StationOffset(pts[0].X, pts[0].Y, ref sta1, ref off1);

                        foreach (AlignmentEntity aliEnt in Inputs.firstAlign.Entities)
                        {
                            if (aliEnt.GetType().Name == "AlignmentLine")
                            {
                                alLin = aliEnt as AlignmentLine;
                                Point2d pt = alLin.PassThroughPoint1;
                                double stastartmr = alLin.StartStation;
                                double staendmr = alLin.EndStation;
                                if (stastartmr < sta1 && sta1 < staendmr)
                                {
                                    vecpvmr = alLin.StartPoint.GetVectorTo(alLin.EndPoint);
                                }
                            }
                        }

                        Profile prmrexisting = null;

                        foreach (ObjectId id in aliids)
                        {
                            Profile pre = tr.GetObject(id, OpenMode.ForWrite) as Profile;
                            if (pre.ProfileType != ProfileType.FG)
                            {
                                prmrexisting = tr.GetObject(id, OpenMode.ForWrite) as Profile;
                            }
                        }


                        Vector2d vecpvset = new Vector2d();
                        AlignmentLine alSetline = null;
                        double stasec = 0.0;
                        double offsec = 0.0;
                        Point3dCollection ptsec = new Point3dCollection();
                        crigthalign.IntersectWith(mralign, Intersect.OnBothOperands, ptsec, IntPtr.Zero, IntPtr.Zero);
                        crigthalign.StationOffset(ptsec[0].X, ptsec[0].Y, ref stasec, ref offsec);

                        // Inputs.SecdAlign and crigthalign are opened from the same id in this
                        // transaction, so these are the second parent's entities.
                        AlignmentEntityCollection optAliEnts = Inputs.SecdAlign.Entities;
                        foreach (AlignmentEntity aliEnt in optAliEnts)
                        {
                            if (aliEnt.GetType().Name == "AlignmentLine")
                            {
                                alSetline = aliEnt as AlignmentLine;
                                Point2d pt = alSetline.PassThroughPoint1;
                                double stastart = alSetline.StartStation;
                                double staend = alSetline.EndStation;
                                if (stastart < stasec && stasec < staend)
                                {
                                    vecpvset = alSetline.StartPoint.GetVectorTo(alSetline.EndPoint);
                                }
                            }
                        }

                        Profile prexisting2 = null;

                        // The second parent's ground is picked by the same non-FG rule, with the
                        // last match winning.
                        ObjectIdCollection prids2 = Inputs.SecdAlign.GetProfileIds();
                        foreach (ObjectId id in prids2)
                        {
                            Profile pre = tr.GetObject(id, OpenMode.ForWrite) as Profile;
                            if (pre.ProfileType != ProfileType.FG)
                            {
                                prexisting2 = tr.GetObject(id, OpenMode.ForWrite) as Profile;
                            }
                        }


                        Station[] stasecond1 = Inputs.SecdAlign.GetStationSet(StationTypes.All, 1);



                        LabelStylesProfileViewRoot labelStyleProViewRoot = civildoc.Styles.LabelStyles.ProfileViewLabelStyles;
                        LabelStyleCollection labelStyleProViewColl = labelStyleProViewRoot.StationElevationLabelStyles;
                        LabelStyle labelStylePV = null;
                        foreach (ObjectId id in labelStyleProViewColl)
                        {

                            Autodesk.AutoCAD.DatabaseServices.DBObject dbo = tr.GetObject(id, OpenMode.ForRead);

                            if (dbo.GetRXClass() == Autodesk.AutoCAD.Runtime.RXObject.GetClass(typeof(LabelStyle)))
                            {
                                LabelStyle pstyle = tr.GetObject(id, OpenMode.ForRead) as LabelStyle;
                                if (pstyle.Name == "Standard")
                                {
                                    labelStylePV = tr.GetObject(id, OpenMode.ForRead) as LabelStyle;

                                }
                            }

                        }
                        if (labelStylePV == null)
                        {
                            labelStylePV = tr.GetObject(labelStyleProViewColl[0], OpenMode.ForRead) as LabelStyle;

                        }

                        MarkerStyleCollection markerStyleColl = civildoc.Styles.MarkerStyles;
                        MarkerStyle markerStyle = null;
                        foreach (ObjectId id in markerStyleColl)
                        {

                            MarkerStyle pstyle = tr.GetObject(id, OpenMode.ForRead) as MarkerStyle;
                            if (pstyle.Name.Contains("Basic Circle with Cross"))
                            {
                                markerStyle = pstyle;

                            }

                        }

                        Station[] dAstas = dalign2.GetStationSet(StationTypes.Regen);
                        // Only the marker loop is guarded here, and the commit comes after the
                        // handler. A marker failure therefore keeps the view range and every
                        // marker made before it, whereas in the first marker stage a failure
                        // discards them all.
                        try
                        {
                            bool isdprvmr = false;
                            bool isdprvset = false;

                            AlignmentEntityCollection aliDents = dalign2.Entities;
                            foreach (AlignmentEntity aliDEnt in aliDents)
                            {
                                if (aliDEnt.GetType().Name == "AlignmentLine")
                                {

                                    AlignmentLine alDLin = aliDEnt as AlignmentLine;
                                    Vector2d vecpvd = alDLin.StartPoint.GetVectorTo(alDLin.EndPoint);
                                    // Lines parallel to the first parent get markers from its
                                    // ground with the incoming drop, as for the first alignment.
                                    if (vecpvd.IsParallelTo(vecpvmr))
                                    {
                                        StationElevationLabel statlabelD = null;
                                        double dstart = alDLin.StartStation;
                                        double dend = alDLin.EndStation;
                                        if (dstart == 0)
                                        {
                                            isdprvmr = true;
                                        }
                                        foreach (Station sta in stas)
                                        {
                                            double exsta = sta.RawStation;
                                            Point2d p2d = sta.Location;
                                            Point2d dp2dstart = alDLin.StartPoint;
                                            Point2d dp2dend = alDLin.EndPoint;
                                            // This is the same rounded X test as before, so a line
                                            // end at X 1234.4 matches any sample whose X rounds to
                                            // 1234.
                                            if (Math.Round(p2d.X, 0) == Math.Round(dp2dstart.X, 0))
                                            {
                                                string result = ExtractNumericValue(DmrSlope.Text);

                                                string resultOffsetIn = ExtractNumericValue(OffsetInDiiagonal.Text);
                                                double ofIn = Convert.ToDouble(resultOffsetIn) * Convert.ToDouble(result) / 100;
                                                double elev = prmrexisting.ElevationAt(exsta);
                                                ObjectId stala = StationElevationLabel.Create(pv2.ObjectId, labelStylePV.ObjectId, markerStyle.ObjectId, dstart, elev - ofIn);
                                                statlabelD = tr.GetObject(stala, OpenMode.ForWrite) as StationElevationLabel;


                                            }
                                            if (Math.Round(p2d.X, 0) == Math.Round(dp2dend.X, 0))
                                            {
                                                string result = ExtractNumericValue(DmrSlope.Text);

                                                string resultOffsetIn = ExtractNumericValue(OffsetInDiiagonal.Text);
                                                double ofIn = Convert.ToDouble(resultOffsetIn) * Convert.ToDouble(result) / 100;
                                                double elev = prmrexisting.ElevationAt(exsta);
                                                ObjectId stala = StationElevationLabel.Create(pv2.ObjectId, labelStylePV.ObjectId, markerStyle.ObjectId, dend, elev - ofIn);
                                                statlabelD = tr.GetObject(stala, OpenMode.ForWrite) as StationElevationLabel;



                                            }

                                        }
                                    }

                                    // Lines parallel to the second parent use its samples, its
                                    // ground and the outgoing drop.
                                    if (vecpvd.IsParallelTo(vecpvset))
                                    {
                                        StationElevationLabel statlabelD = null;
                                        double dstart = alDLin.StartStation;
                                        double dend = alDLin.EndStation;
                                        if (dstart == 0)
                                        {
                                            isdprvset = true;
                                        }
                                        foreach (Station sta in stasecond1)
                                        {
                                            double exsta = sta.RawStation;
                                            Point2d p2d = sta.Location;
                                            Point2d dp2dstart = alDLin.StartPoint;
                                            Point2d dp2dend = alDLin.EndPoint;
                                            // This is the same rounded Y match as in the first
                                            // marker stage.
                                            if (Math.Round(p2d.Y, 0) == Math.Round(dp2dstart.Y, 0))
                                            {
                                                string result = ExtractNumericValue(DcrSlope.Text);

                                                string resultOffsetOut = ExtractNumericValue(OffsetOutDiagonal.Text);
                                                double ofOut = Convert.ToDouble(resultOffsetOut) * Convert.ToDouble(result) / 100;
                                                double elev = prexisting2.ElevationAt(exsta);
                                                ObjectId stala = StationElevationLabel.Create(pv2.ObjectId, labelStylePV.ObjectId, markerStyle.ObjectId, dstart, elev - ofOut);
                                                statlabelD = tr.GetObject(stala, OpenMode.ForWrite) as StationElevationLabel;


                                            }

                                            if (Math.Round(p2d.Y, 0) == Math.Round(dp2dend.Y, 0))
                                            {
                                                string result = ExtractNumericValue(DcrSlope.Text);

                                                string resultOffsetOut = ExtractNumericValue(OffsetOutDiagonal.Text);
                                                double ofOut = Convert.ToDouble(resultOffsetOut) * Convert.ToDouble(result) / 100;
                                                double elev = prexisting2.ElevationAt(exsta);
                                                ObjectId stala = StationElevationLabel.Create(pv2.ObjectId, labelStylePV.ObjectId, markerStyle.ObjectId, dend, elev - ofOut);
                                                statlabelD = tr.GetObject(stala, OpenMode.ForWrite) as StationElevationLabel;


                                            }



                                        }



                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                        // This commit runs whether or not the marker loop threw.
                        tr.Commit();
                    }
                }
                catch (System.Exception ex) { MessageBox.Show($"{ex.Message}"); }
                // These steps sit after the outermost handler, so the regen, flag updates and
                // closing happen both on success and after a caught exception, but not after an
                // early return.
                ed.Regen();

                // The shared Inputs now record tab 3 and semi-direct as the selected mode, for
                // whatever code reads them after this form closes.
                Inputs.SelectedTab = 3;
                Inputs.isSemiDirectSelected = true;
                Inputs.isDiagonalSelected = false;
                Inputs.isLoopSelected = false;

                this.Close();
            }
        }
    }
}
