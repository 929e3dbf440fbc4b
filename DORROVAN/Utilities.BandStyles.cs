/*
 * Adds Civil 3D commands that build and use a profile data band whose labels show the elevation of
 * one profile minus another. DBAND and NewBand each create a band style under a fixed name and
 * rewrite its title text. They then pass the band's label styles through changeLabel, which swaps
 * in a single rotated difference label, or deleteLabel, which strips every text component. InBand
 * finds the style named "Depth To Invert", appends it to a picked profile view's bottom bands and
 * binds the two profiles the label subtracts. PipeSE prints where a picked pipe-network part sits
 * on each profile view, and UpdateProf lowers PVIs of newProf that coincide with a picked pressure
 * pipe's ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DORROVAN
{
    public partial class Utilities : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        /// <summary>
        /// Lowers any PVI of newProf that sits exactly on the start or end point of a picked
        /// pressure pipe by half that pipe's inner diameter. For example, a PVI at the pipe start
        /// with elevation 100.00 and an inner diameter of 0.30 becomes 99.85.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("UpdateProf")]
        public void UpdateProf()    // Update the centreline profile after moving the pipe lines
        {
            CivilDocument civDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            Database db = AcAp.DocumentManager.MdiActiveDocument.Database;
            Editor ed = AcAp.DocumentManager.MdiActiveDocument.Editor;

            PromptEntityOptions peo = new PromptEntityOptions("\n Select a Pipe which is moved : ");

            peo.SetRejectMessage("\n Not a pipe");

            // Passing true also accepts classes derived from ProfileViewPressurePart; any other
            // pick shows the reject message and prompts again.
            peo.AddAllowedClass(typeof(ProfileViewPressurePart), true);
            PromptEntityResult ent = ed.GetEntity(peo);

            if (ent.Status != PromptStatus.OK)
                return;

            ObjectId pipe = ent.ObjectId;

            using (Transaction tran = db.TransactionManager.StartTransaction())
            {
                ProfileViewPressurePart pipeViewPart = tran.GetObject(pipe, OpenMode.ForRead) as ProfileViewPressurePart;
                // The picked object is only the pipe's depiction in the profile view; ModelPartId
                // leads to the pressure pipe itself, whose stations and elevations are compared
                // below.
                PressurePipe pipeEnt = tran.GetObject(pipeViewPart.ModelPartId, OpenMode.ForRead) as PressurePipe;
                double pStat1 = pipeEnt.StartStation;
                double pStat2 = pipeEnt.EndStation;
                double pIE1 = pipeEnt.StartElevation;
                double pIE2 = pipeEnt.EndElevation;

                // The PVIs come from newProf, not from the pipe, so the profile edited is whatever
                // newProf holds when the command runs.
                ProfilePVICollection PVIs = newProf.PVIs;

                foreach (ProfilePVI pvi in PVIs)
                {
                    double stat = pvi.Station;
                    double elev = pvi.Elevation;
                    // Station and elevation must both equal the pipe end values exactly, with no
                    // tolerance, for a PVI to move; a PVI matching neither end is left unchanged.
                    if (pvi.Station == pipeEnt.StartStation && pvi.Elevation == pipeEnt.StartElevation)
                    {
                        // With a nonzero inner diameter the new elevation no longer equals the
                        // pipe's start elevation, so running the command again does not lower the
                        // same PVI a second time unless the pipe also moves.
                        pvi.Elevation = pipeEnt.StartElevation - pipeEnt.InnerDiameter / 2;
                    }
                    else if (pvi.Station == pipeEnt.EndStation && pvi.Elevation == pipeEnt.EndElevation)
                    {
                        pvi.Elevation = pipeEnt.EndElevation - pipeEnt.InnerDiameter / 2;
                    }
                }

                // Committing keeps the elevation changes; disposing the transaction without it
                // would discard them.
                tran.Commit();
            }
        }
        #region DTI
        /// <summary>
        /// Creates the profile data band style "Depth To Invert" unless a style of that name
        /// already exists. In that case it informs the user and returns before anything is added.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("DBAND")]
        public static void dtiband()    // Add a new Profile band style to the drawing
        {
            // Get the current document & database
            CivilDocument civDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            Database acCurDb = AcAp.DocumentManager.MdiActiveDocument.Database;
            Editor editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

            // Start a transaction
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                // Contains checks by style name, so any existing style with this name blocks the
                // command, whatever created it.
                if (civDoc.Styles.BandStyles.ProfileViewProfileDataBandStyles.Contains("Depth To Invert"))
                {
                    MessageBox.Show("Band style 'Depth To Invert' already exists in current document", "Depth To Invert Band", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                // Add returns the new style's ObjectId; it is opened for write inside the active
                // transaction so the settings below are saved on commit.
                ObjectId dtiStyleID = civDoc.Styles.BandStyles.ProfileViewProfileDataBandStyles.Add("Depth To Invert");

                ProfileDataBandStyle dtiStyle = dtiStyleID.GetObject(OpenMode.ForWrite) as ProfileDataBandStyle;

                // Band height 0.015 and title box width 0.05, with no offset between the title box
                // and the band.
                dtiStyle.BandHeight = 0.015;
                dtiStyle.TextBoxWidth = 0.05;
                dtiStyle.OffsetFromBand = 0.0;
                dtiStyle.TextBoxPosition = BandTitleBoxPosition.BottomLeft;


                // The title is edited in place: the first text component of the title label style
                // is renamed and given the fixed caption, so that style must already hold at least
                // one text component, as index 0 is read directly.
                LabelStyle dtiTextStyle = dtiStyle.TitleTextLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;
                LabelStyleTextComponent dtiTextComp = dtiTextStyle.GetComponents(LabelStyleComponentType.Text)[0].GetObject(OpenMode.ForWrite) as LabelStyleTextComponent;

                dtiTextComp.Name = "Depth To Invert";
                // Anchor and attachment both at bottom left, with XOffset 0.005, put the caption
                // just right of the title box's lower-left corner.
                dtiTextComp.General.AnchorLocation.Value = AnchorPointType.BottomLeft;
                dtiTextComp.Text.Contents.Value = "Depth To Invert";
                dtiTextComp.Text.Height.Value = 0.0035;
                dtiTextComp.Text.Attachment.Value = LabelTextAttachmentType.BottomLeft;
                dtiTextComp.Text.XOffset.Value = 0.005;


                // Change Station labels
                LabelStyle labelStlyeband = dtiStyle.MajorIncrementLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                // Major and minor increment labels both go through changeLabel, so each tick gets
                // one vertical label showing Profile1 elevation minus Profile2 elevation.
                changeLabel(civDoc, labelStlyeband);

                labelStlyeband = dtiStyle.MinorIncrementLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                changeLabel(civDoc, labelStlyeband);


                // Delete Station Eqn label & incr dist label
                labelStlyeband = dtiStyle.StationEquationLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                // deleteLabel removes every text component, so station equation and incremental
                // distance positions show no text in this band.
                deleteLabel(civDoc, labelStlyeband);

                labelStlyeband = dtiStyle.IncrementalDistanceLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                deleteLabel(civDoc, labelStlyeband);


                // change HGP label & delete VGP label
                labelStlyeband = dtiStyle.HGPLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                // HGP labels get the same difference label as the increments, while VGP labels are
                // emptied next.
                changeLabel(civDoc, labelStlyeband);


                labelStlyeband = dtiStyle.VGPLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                deleteLabel(civDoc, labelStlyeband);


                // Save Changes to Drawing and Transacton
                acTrans.Commit();
            }

            // Inform to open Bands dialog and Insert the band        
            MessageBox.Show("'Depth To Invert' band style has been added.\nUser command 'InsertBand' to add 'Depth To Invert' band", "Depth To Invert", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
        }


        // For Commom Label Style
        public static void changeLabel1(CivilDocument civDoc, LabelStyle labelStyleband)
        {
            // Replaces every text component of the given label style with one vertical text
            // component named "Depth To Invert" that shows Profile1 elevation minus Profile2
            // elevation. Names are gathered in a first pass and removed in a second, so removal
            // works from a separate list rather than from the component collection being read.
            ObjectIdCollection labelOIDcollection = labelStyleband.GetComponents(LabelStyleComponentType.Text);
            List<string> compName = new List<string>();
            foreach (ObjectId oid in labelOIDcollection)
            {
                LabelStyleTextComponent comp = oid.GetObject(OpenMode.ForRead) as LabelStyleTextComponent;
                compName.Add(comp.Name);
            }

            for (int i = 0; i < compName.Count; i++)
            {
                labelStyleband.RemoveComponent(compName[i]);
            }

            // After the removals this is the style's only text component, so index 0 below is the
            // component just added.
            ObjectId ComponentId = labelStyleband.AddComponent("Depth To Invert", LabelStyleComponentType.Text);

            LabelStyleTextComponent compLab = labelStyleband.GetComponents(LabelStyleComponentType.Text)[0].GetObject(OpenMode.ForWrite) as LabelStyleTextComponent;

            compLab.Name = "Depth To Invert";
            compLab.General.AnchorLocation.Value = AnchorPointType.TopRight;
            // Civil 3D label expression that subtracts Profile2's elevation from Profile1's at the
            // label position; the codes in parentheses are the property's format settings.
            compLab.Text.Contents.Value = @"<[Profile1 Elevation Minus Profile2 Elevation(Um|P2|RN|AP|GC|UN|Sn|OF)]>";
            compLab.Text.Height.Value = 0.0035;
            // PI / 2 radians is 90 degrees, so the value reads vertically, attached at its centre
            // right to the top-right anchor.
            compLab.Text.Angle.Value = Math.PI / 2;
            compLab.Text.Attachment.Value = LabelTextAttachmentType.CenterRight;

        }

        /// <summary>
        /// Strips every text component from the label style and adds nothing back, leaving it with
        /// no text; components of other types are not touched.
        /// </summary>
        public static void deleteLabel1(CivilDocument civDoc, LabelStyle labelStyleband)
        {

            ObjectIdCollection labelOIDcollection = labelStyleband.GetComponents(LabelStyleComponentType.Text);

            List<string> compName = new List<string>();
            foreach (ObjectId oid in labelOIDcollection)
            {
                LabelStyleTextComponent comp = oid.GetObject(OpenMode.ForRead) as LabelStyleTextComponent;
                compName.Add(comp.Name);
            }

            for (int i = 0; i < compName.Count; i++)
            {
                labelStyleband.RemoveComponent(compName[i]);
            }
        }
        #endregion

        /// <summary>
        /// Adds the "Depth To Invert" band style to the bottom bands of a picked profile view, then
        /// asks for the two profiles whose elevation difference the band labels.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("InBand")]
        public static void InBand()
        {
            CivilDocument civDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            Database acCurDb = AcAp.DocumentManager.MdiActiveDocument.Database;
            Editor editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            bool added = false;

            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                bool viewPicked = false;
                PromptEntityResult ent = null;
                // Prompts again until the picked object's runtime type name is exactly
                // "ProfileView"; cancelling returns at once, with the transaction uncommitted and
                // no message box shown.
                while (!viewPicked)
                {
                    ent = editor.GetEntity("Select profile view");
                    if (ent.Status != PromptStatus.OK)
                        return;
                    Autodesk.AutoCAD.DatabaseServices.DBObject profileViewEntity = ent.ObjectId.GetObject(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                    string type = profileViewEntity.GetType().Name;

                    // Only the short type name is compared, so a class with any other name is
                    // rejected even if it derives from ProfileView.
                    if (type != "ProfileView")
                        editor.WriteMessage("Invalid selection! Please select profile view only");
                    else viewPicked = true;
                }

                // Pauses the command for 2000 ms before the view is reopened for write.
                System.Threading.Thread.Sleep(2000);

                // Opened for write because this view's bottom band set is replaced below.
                ProfileView profilevw = ent.ObjectId.GetObject(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite) as ProfileView;

                ProfileViewBandItemCollection profileBandItemCollection;

                // Additions to this collection reach the view only when it is passed back through
                // SetBottomBandItems.
                profileBandItemCollection = profilevw.Bands.GetBottomBandItems();

                BandStyleCollection bandDictionary = civDoc.Styles.BandStyles.ProfileViewProfileDataBandStyles;

                // Scans data band styles by name and uses only the first one named "Depth To
                // Invert", because the loop breaks after adding it. Styles made by NewBand are
                // named "Depth To InvertBand" and never match.
                for (int i = 0; i < bandDictionary.Count; i++)
                {
                    ProfileDataBandStyle bandStyleDTI = bandDictionary[i].GetObject(OpenMode.ForRead) as ProfileDataBandStyle;

                    if (bandStyleDTI.Name == "Depth To Invert")
                    {
                        profileBandItemCollection.Add(bandStyleDTI.Id);
                        // Last() is the item just added, so these settings apply only to the new
                        // band: no gap, labels shown, major ticks every 100 and minor ticks every
                        // 10 station units.
                        profileBandItemCollection.Last().Gap = 0;
                        profileBandItemCollection.Last().ShowLabels = true;
                        profileBandItemCollection.Last().MajorInterval = 100.0;
                        profileBandItemCollection.Last().MinorInterval = 10.0;

                        bool profile1Picked = false;
                        ent = null;
                        // Same check as for the view: only an object whose type name is "Profile"
                        // is accepted. Cancelling here returns before the band list is written
                        // back, so the view is left as it was.
                        while (!profile1Picked)
                        {
                            ent = editor.GetEntity("Select profile 1");
                            if (ent.Status != PromptStatus.OK)
                                return;
                            Autodesk.AutoCAD.DatabaseServices.DBObject profileEntity = ent.ObjectId.GetObject(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                            string type = profileEntity.GetType().Name;

                            if (type != "Profile")
                                editor.WriteMessage("Invalid selection! Please select profile only");
                            else profile1Picked = true;
                        }

                        System.Threading.Thread.Sleep(2000);
                        // Profile1 supplies the elevation that the band's label subtracts from.
                        profileBandItemCollection.Last().Profile1Id = ent.ObjectId;

                        bool profile2Picked = false;
                        ent = null;
                        while (!profile2Picked)
                        {
                            // Second pick, with the same type check and cancel behaviour as the
                            // first.
                            ent = editor.GetEntity("Select profile 2");
                            if (ent.Status != PromptStatus.OK)
                                return;
                            Autodesk.AutoCAD.DatabaseServices.DBObject profileEntity = ent.ObjectId.GetObject(Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                            string type = profileEntity.GetType().Name;

                            if (type != "Profile")
                                editor.WriteMessage("Invalid selection! Please select profile only");
                            else profile2Picked = true;
                        }
                        // Profile2 is subtracted from Profile1; for example, Profile1 at 105.20
                        // and Profile2 at 103.70 give a label of 1.50.
                        profileBandItemCollection.Last().Profile2Id = ent.ObjectId;

                        // Writing the modified list back is what attaches the band to the view.
                        profilevw.Bands.SetBottomBandItems(profileBandItemCollection);
                        added = true;
                        break;
                    }

                }
                // Commit runs whether or not the style was found; with none found nothing was
                // changed, and the message below reports the style as missing.
                acTrans.Commit();
            }
            MessageBox.Show(added ? "'Depth To Invert' band has been successfully added." : "Band style 'Depth To Invert' not found in current document. Use command 'DBAND' to add it", "Depth To Invert", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

        }

        /// <summary>
        /// Prints, for each profile view that displays the picked pipe-network part, the station
        /// and elevation at the centre of the picked part's profile-view depiction. It also sets
        /// the drawing's ambient slope format to ratio before prompting.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("PipeSE")]
        public void PipeSE()
        {
            CivilDocument civDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            Database db = AcAp.DocumentManager.MdiActiveDocument.Database;
            Editor ed = AcAp.DocumentManager.MdiActiveDocument.Editor;

            PromptEntityOptions peo = new PromptEntityOptions("Select a part on the profile view: ");
            Autodesk.Civil.Settings.SettingsAmbient ambient = civDoc.Settings.DrawingSettings.AmbientSettings;
            // This is a drawing-wide setting, and it is applied even if the user then cancels the
            // selection.
            ambient.Slope.Format.Value = SlopeFormatType.Ratio;

            peo.SetRejectMessage("\nOnly parts on profile view");
            // true admits subclasses of ProfileViewPart, so any part type shown in a profile view
            // can be picked.
            peo.AddAllowedClass(typeof(ProfileViewPart), true);
            PromptEntityResult ent = ed.GetEntity(peo);

            if (ent.Status != PromptStatus.OK) return;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ProfileViewPart profViewPart = tr.GetObject(ent.ObjectId, OpenMode.ForRead) as ProfileViewPart;
                Part modelPart = tr.GetObject(profViewPart.ModelPartId, OpenMode.ForRead) as Part;

                // The model part reports every profile view showing it, and the loop writes one
                // line per view.
                ObjectIdCollection profileViews = modelPart.GetProfileViewsDisplayingMe();

                foreach (ObjectId oId in profileViews)
                {
                    // Centre of the picked depiction's bounding box: min X 10 and max X 30 give x
                    // = (30 - 10) / 2 + 10 = 20, and y is found the same way. These extents come
                    // from the picked view part on every pass.
                    Extents3d ext = profViewPart.GeometricExtents;
                    double x = (ext.MaxPoint.X - ext.MinPoint.X) / 2 + ext.MinPoint.X;
                    double y = (ext.MaxPoint.Y - ext.MinPoint.Y) / 2 + ext.MinPoint.Y;

                    ProfileView profileView = tr.GetObject(oId, OpenMode.ForRead) as ProfileView;
                    double station = 0;
                    double elevation = 0;

                    // Converts the drawing XY into a station and elevation of this view; the
                    // results come back through the ref arguments, which start at 0.
                    profileView.FindStationAndElevationAtXY(x, y, ref station, ref elevation);

                    // Station and elevation are rounded to two decimals in the message.
                    ed.WriteMessage("\n{0} showing on {1} at station: {2:0.00} | Elevation: {3:0.00}", modelPart.Name, profileView.Name, station, elevation);
                }

                // Nothing was modified inside the transaction; committing just ends it.
                tr.Commit();
            }

        }

        /// <summary>
        /// Builds a profile data band style named "Depth To InvertBand" with the same settings as
        /// DBAND and the same changeLabel and deleteLabel helpers. It reports a failure to open an
        /// object in a message box and then continues with the next step.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("NewBand")]
        public static void createBand()
        {
            CivilDocument civDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            Database acCurDb = AcAp.DocumentManager.MdiActiveDocument.Database;
            Editor editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

            // Start a transaction
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                // The name checked is "Depth To InvertBand", so a style created by DBAND does not
                // stop this command, and InBand, which looks for "Depth To Invert", does not pick
                // up this one.
                if (civDoc.Styles.BandStyles.ProfileViewProfileDataBandStyles.Contains("Depth To InvertBand"))
                {
                    MessageBox.Show("Band style 'Depth To Invert' already exists in current document", "Depth To Invert Band", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                ObjectId dtiStyleID = civDoc.Styles.BandStyles.ProfileViewProfileDataBandStyles.Add("Depth To InvertBand");

                ProfileDataBandStyle dtiStyle = null;

                try
                {
                    // An AutoCAD exception while opening is shown as its message text, and
                    // execution continues after the catch.
                    dtiStyle = dtiStyleID.GetObject(OpenMode.ForWrite) as ProfileDataBandStyle;
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }


                // Same band height, title box width, offset and title position as DBAND.
                dtiStyle.BandHeight = 0.015;
                dtiStyle.TextBoxWidth = 0.05;
                dtiStyle.OffsetFromBand = 0.0;
                dtiStyle.TextBoxPosition = BandTitleBoxPosition.BottomLeft;

                LabelStyle dtiTextStyle = null;

                try
                {
                    dtiTextStyle = dtiStyle.TitleTextLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }


                LabelStyleTextComponent dtiTextComp = null;
                try
                {
                    // Index 0 is the first text component of the title label style, edited in
                    // place as in DBAND.
                    dtiTextComp = dtiTextStyle.GetComponents(LabelStyleComponentType.Text)[0].GetObject(OpenMode.ForWrite) as LabelStyleTextComponent;
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                dtiTextComp.Name = "Depth To InvertBand";
                dtiTextComp.General.AnchorLocation.Value = AnchorPointType.BottomLeft;
                dtiTextComp.Text.Contents.Value = "Depth To InvertBand";
                dtiTextComp.Text.Height.Value = 0.0035;
                dtiTextComp.Text.Attachment.Value = LabelTextAttachmentType.BottomLeft;
                dtiTextComp.Text.XOffset.Value = 0.005;


                // Change Station labels
                LabelStyleCollection stationRefStyles = civDoc.Styles.LabelStyles.ProfileViewLabelStyles.StationElevationLabelStyles;

                LabelStyle labelStlyeband = null;

                try
                {
                    labelStlyeband = dtiStyle.MajorIncrementLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }


                // Both increment label styles get the single vertical difference label; the
                // component that changeLabel adds is named "Depth To InvertBand".
                changeLabel(civDoc, labelStlyeband);

                labelStlyeband = dtiStyle.MinorIncrementLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                changeLabel(civDoc, labelStlyeband);


                // Delete Station Eqn label & incr dist label
                labelStlyeband = dtiStyle.StationEquationLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                // Station equation and incremental distance label styles lose all their text
                // components.
                deleteLabel(civDoc, labelStlyeband);

                labelStlyeband = dtiStyle.IncrementalDistanceLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                deleteLabel(civDoc, labelStlyeband);


                // change HGP label & delete VGP label
                labelStlyeband = dtiStyle.HGPLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                // HGP gets the difference label, and VGP is emptied next.
                changeLabel(civDoc, labelStlyeband);


                labelStlyeband = dtiStyle.VGPLabelStyleId.GetObject(OpenMode.ForWrite) as LabelStyle;

                deleteLabel(civDoc, labelStlyeband);

                // Save Changes to Drawing and Transacton
                acTrans.Commit();
            }
        }

        /// <summary>
        /// Does the same work as changeLabel1 but names the new component "Depth To InvertBand" and
        /// shows each failed open or removal in a message box before moving on. DBAND and NewBand
        /// both call this version, so styles from either command carry this component name.
        /// </summary>
        public static void changeLabel(CivilDocument civDoc, LabelStyle labelStyleband)
        {
            ObjectIdCollection labelOIDcollection = labelStyleband.GetComponents(LabelStyleComponentType.Text);
            List<string> compName = new List<string>();
            foreach (ObjectId oid in labelOIDcollection)
            {
                LabelStyleTextComponent comp = null;

                try
                {
                    comp = oid.GetObject(OpenMode.ForRead) as LabelStyleTextComponent;
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                // One name per text component, in collection order, gathered before any removal
                // starts.
                compName.Add(comp.Name);
            }

            for (int i = 0; i < compName.Count; i++)
            {
                try
                {
                    // Removal is by name; a failure on one name is shown and the loop goes on with
                    // the rest.
                    labelStyleband.RemoveComponent(compName[i]);
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }

            // After the removals the new component is the only text component, which is why index
            // 0 is taken below.
            ObjectId ComponentId = labelStyleband.AddComponent("Depth To InvertBand", LabelStyleComponentType.Text);

            LabelStyleTextComponent compLab = null;
            try
            {
                compLab = labelStyleband.GetComponents(LabelStyleComponentType.Text)[0].GetObject(OpenMode.ForWrite) as LabelStyleTextComponent;
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            compLab.Name = "Depth To InvertBand";
            compLab.General.AnchorLocation.Value = AnchorPointType.TopRight;
            // Same Profile1 minus Profile2 elevation expression and format codes as in
            // changeLabel1.
            compLab.Text.Contents.Value = @"<[Profile1 Elevation Minus Profile2 Elevation(Um|P2|RN|AP|GC|UN|Sn|OF)]>";
            compLab.Text.Height.Value = 0.0035;
            // 90 degrees, so the value is drawn vertically at each label position.
            compLab.Text.Angle.Value = Math.PI / 2;
            compLab.Text.Attachment.Value = LabelTextAttachmentType.CenterRight;
        }

        /// <summary>
        /// Empties the label style of its text components and adds none back, showing each failed
        /// open or removal in a message box and continuing. DBAND and NewBand use it for the label
        /// positions the band should leave blank.
        /// </summary>
        public static void deleteLabel(CivilDocument civDoc, LabelStyle labelStyleband)
        {
            ObjectIdCollection labelOIDcollection = labelStyleband.GetComponents(LabelStyleComponentType.Text);

            List<string> compName = new List<string>();
            foreach (ObjectId oid in labelOIDcollection)
            {
                LabelStyleTextComponent comp = null;

                try
                {
                    comp = oid.GetObject(OpenMode.ForRead) as LabelStyleTextComponent;
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                // Names are gathered first so the removal loop below works from this list rather
                // than the component collection.
                compName.Add(comp.Name);
            }

            for (int i = 0; i < compName.Count; i++)
            {
                try
                {
                    labelStyleband.RemoveComponent(compName[i]);
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
        }
    }
}
