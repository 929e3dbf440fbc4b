/*
 * Adds a Depth To Invert data band to a Civil 3D profile view, using an invert profile built from
 * the pipes drawn in that view. The command asks for a profile view and collects the start and end
 * invert elevations of its pressure pipes, then of its gravity pipes, into maps keyed by station.
 * Each invert is the pipe's elevation minus half its inner diameter. It writes these as PVIs into
 * the alignment profile named "Invert Level Profile", creating that profile when the alignment has
 * none. Three transactions run in order: the outer one for the pressure pass, a nested one for the
 * gravity pass, and a third for the band, with the static profileView and newProf fields carrying
 * the view and the invert profile between them. If any pipe was recorded, it asks for a surface
 * profile and adds a band with that surface as the first profile and the invert profile as the
 * second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

// AutoCAD
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

// Civil 3D
using Civil2 = Autodesk.Civil.DatabaseServices;
using Civil = Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.Settings;
namespace DORROVAN
{
    public partial class Utilities : IExtensionApplication
    {
        /// <summary>
        /// Holds the selected profile view across all three transactions. Because it is static, it
        /// keeps its value between runs, so a failed open below leaves the view from an earlier run
        /// (or null) in place.
        /// </summary>
        public static Civil2.ProfileView profileView = null;
        /// <summary>
        /// Also static. Each run sets it to the drawing's invert profile, and the band step reads it
        /// and only proceeds when it is not null.
        /// </summary>
        public static Civil2.Profile newProf = null;
        
       /// <summary>
       /// Registers the command under the name users type. Each step uses its own try/catch that
       /// shows the message and carries on, so later steps may run after an earlier one failed.
       /// </summary>
       [Autodesk.AutoCAD.Runtime.CommandMethod("InsertDepthToInvertBand")]
        public static void InsertDTIInvertBand()
        {
            // Any exception not handled by an inner catch ends up in the message box at the bottom.
            try
            {
                Civil.ApplicationServices.CivilDocument cDoc = Civil.ApplicationServices.CivilApplication.ActiveDocument;
                Autodesk.AutoCAD.DatabaseServices.Database database = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
                Editor editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
                // Set when at least one pipe's stations were recorded, and cleared when the
                // gravity pass stops on an error. The band step and the final commit of the outer
                // transaction run only while it is true.
                bool isPipeModification = false;
                // Marks that the pressure pass wrote PVIs into an empty invert profile during this
                // run, so the gravity pass may add its points to the same profile.
                bool isInvertProfileFilled = false;
                PromptEntityResult entityResult = null;
                // Kept so the gravity pass can test whether each pipe is displayed in this
                // particular view.
                ObjectId profileViewObjId=ObjectId.Null;
                using (var trans = database.TransactionManager.StartTransaction())
                {
                    PromptEntityOptions entityOptions = new PromptEntityOptions("\n Select a ProfileView : ");
                    entityOptions.SetRejectMessage("\n Not a ProfileView");
                    entityOptions.AddAllowedClass(typeof(Autodesk.Civil.DatabaseServices.ProfileView), true);
                    entityResult = editor.GetEntity(entityOptions);

                    // Cancelling here leaves before anything has changed, and disposing the
                    // transaction discards it.
                    if (!(entityResult.Status == PromptStatus.OK)) { return; }

                     // Only objects of the ProfileView class (or derived classes) can be picked,
                     // because of the AddAllowedClass filter above.
                     profileViewObjId = entityResult.ObjectId;
                    try
                    {
                        profileView = entityResult.ObjectId.GetObject(OpenMode.ForWrite) as Civil2.ProfileView;
                    }
                    catch (Civil.CivilException ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    
                    string alignmentName = profileView.AlignmentName;
                    Civil2.PressurePipe pressurePipe=null;
                    // Returns the ids of the view's pressure part representations, so only
                    // pressure parts drawn in this view are considered.
                    Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection objectIds = profileView.GetPressureNetworkPartsInGraph();
                    if (objectIds.Count != 0)
                    {
                        // Keys are stations and values are invert elevations. Each station
                        // appears only once: where two pipes share an end station, the value set
                        // last is kept.
                        Dictionary<double, double> stationsAndElevations = new Dictionary<double, double>();
                        for (int i = 0; i < objectIds.Count; i++)
                        {
                            Civil2.ProfileViewPressurePart profileViewPressurePart = null;
                            try
                            {
                                 profileViewPressurePart = trans.GetObject(objectIds[i], OpenMode.ForWrite) as Civil2.ProfileViewPressurePart;
                            }
                            catch (Civil.CivilException ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            try
                            {
                                 // ModelPartId leads from the view representation to the network
                                 // part itself. The "as" cast gives null for parts that are not
                                 // pressure pipes, and the check below skips them.
                                 pressurePipe = trans.GetObject(profileViewPressurePart.ModelPartId, OpenMode.ForRead) as Civil2.PressurePipe;
                            }
                            catch (Civil.CivilException ex)
                            {
                                MessageBox.Show(ex.Message);
                            }

                            if (pressurePipe != null)
                            {
                                try
                                {
                                    isPipeModification = true;
                                    try
                                    {
                                        // Example: a pipe from station 20 to 60 with elevations
                                        // 100.5 and 99.7 and inner diameter 0.3 stores 20→100.35
                                        // and 60→99.55.
                                        stationsAndElevations[pressurePipe.StartStation] = pressurePipe.StartElevation - pressurePipe.InnerDiameter / 2.0;
                                        stationsAndElevations[pressurePipe.EndStation] = pressurePipe.EndElevation - pressurePipe.InnerDiameter / 2.0;
                                    }
                                    catch (Civil.CivilException ex)
                                    {
                                        MessageBox.Show(ex.Message);
                                    }
                                }
                                catch (Civil.CivilException cex)
                                {
                                    if (cex.Message.Contains("Retrieve attribute failed"))
                                    {
                                        MessageBox.Show("ReferenceAlignmentName Not Found!");
                                        isPipeModification = false;
                                        break;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        // The entries are copied in descending station order. The PVI loop below
                        // reads them from the last index to the first, which adds them in
                        // ascending order.
                        Dictionary<double, double> sortedDictionary = new Dictionary<double, double>();
                        if (stationsAndElevations.Count > 0)
                        {
                            // Example: keys {20, 60, 35} are inserted as 60, 35, 20, so the loop
                            // from the last index adds stations 20, 35, 60.
                            foreach (KeyValuePair<double, double> keyValuePair in stationsAndElevations.OrderByDescending(x => x.Key))
                            {
                                sortedDictionary.Add(keyValuePair.Key, keyValuePair.Value);
                            }
                            // The first profile style and the first profile label set style in the
                            // drawing are used for a new profile. There is no local catch here, so
                            // a failure goes to the outer message box.
                            ObjectId profileStyleId = cDoc.Styles.ProfileStyles[0];
                            ObjectId labelSetStyleId = cDoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];
                            ObjectId invertProfileId = ObjectId.Null;
                            try
                            {
                                Civil2.Alignment alignment = trans.GetObject(profileView.AlignmentId, OpenMode.ForWrite) as Civil2.Alignment;
                                ObjectIdCollection profileIds = alignment.GetProfileIds();
                                foreach (ObjectId profileId in profileIds)
                                {
                                    Civil2.Profile profile = trans.GetObject(profileId, OpenMode.ForWrite) as Civil2.Profile;
                                    // The name must match exactly. If several profiles share it,
                                    // the last one in the alignment's list wins.
                                    if (profile.Name == "Invert Level Profile")
                                    {
                                        invertProfileId = profileId;
                                    }
                                }
                                if (invertProfileId == ObjectId.Null)
                                {
                                    // A new layout profile goes on the profile view's layer and
                                    // starts with no PVIs, so the empty check below is true for
                                    // it.
                                    invertProfileId = Civil2.Profile.CreateByLayout("Invert Level Profile", profileView.AlignmentId, profileView.LayerId, profileStyleId, labelSetStyleId);
                                }
                            }
                            catch (Civil.CivilException ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            Civil2.Profile invertProfile = null;
                            try
                            {
                                 invertProfile = trans.GetObject(invertProfileId, OpenMode.ForWrite) as Civil2.Profile;
                                newProf = invertProfile;
                            }
                            catch (Civil.CivilException ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            
                            // An invert profile that already has PVIs is left as it is, so a rerun
                            // does not add points twice. If the lookup or open above failed,
                            // invertProfile is null and the command ends in the outer catch.
                            if (invertProfile.PVIs.Count == 0)
                            {
                                isInvertProfileFilled = true;
                                for (int i = sortedDictionary.Count - 1; i >= 0; --i)
                                {
                                        invertProfile.PVIs.AddPVI(sortedDictionary.ElementAt(i).Key, sortedDictionary.ElementAt(i).Value);
                                }
                            }
                        }
                    }
                    //creating the invert level profile & adding piping data to it
                    using (Transaction trans2 = database.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            // Reopens the view for write through the nested transaction, and the
                            // static field now refers to this opened object.
                            profileView = trans2.GetObject(profileView.Id, OpenMode.ForWrite) as Civil2.ProfileView;
                        }
                        catch (Civil.CivilException ex)
                        {
                            MessageBox.Show(ex.Message);
                        }


                        ObjectIdCollection pipeIds = new ObjectIdCollection();
                        // Gathers every gravity pipe network in the drawing. Pipes are filtered to
                        // the selected view afterwards.
                        ObjectIdCollection networkIds = cDoc.GetPipeNetworkIds(); 
                        if (networkIds.Count != 0)
                        {
                            foreach (ObjectId networkId in networkIds)
                            {
                                Civil2.Network network = null;
                                try
                                {
                                    network = trans2.GetObject(networkId, OpenMode.ForRead) as Civil2.Network;
                                }
                                catch (Civil.CivilException ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                                
                                foreach (ObjectId pipeId in network.GetPipeIds())
                                {
                                    pipeIds.Add(pipeId);
                                }
                            }


                            // This is a fresh station map for gravity pipes, with the same
                            // shared-station rule as the pressure pipe map.
                            Dictionary<double, double> stationsAndElevations = new Dictionary<double, double>();
                            for (int i = 0; i < pipeIds.Count; i++)
                            {
                                Civil2.Pipe pipe = null;
                                    
                                try
                                {
                                    pipe = trans2.GetObject(pipeIds[i], OpenMode.ForRead) as Civil2.Pipe;
                                }
                                catch (Civil.CivilException ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }

                                // Only pipes shown in the selected profile view contribute
                                // stations.
                                if (pipe.GetProfileViewsDisplayingMe().Contains(profileViewObjId))
                                {
                                    if (pipe != null)
                                    {
                                        string name = pipe.Name;
                                        try
                                        {
                                               
                                            // The value itself is not used further. Reading it
                                            // lets the catch below report a missing reference
                                            // alignment, which it recognises by the exception
                                            // text.
                                            string refAlignmentName = pipe.RefAlignmentName;
                                            isPipeModification = true;
                                            // Stores the start and end point Z values minus half
                                            // the inner diameter or width. A station already set
                                            // by an earlier pipe in this pass is overwritten.
                                            stationsAndElevations[pipe.StartStation] = pipe.StartPoint.Z - pipe.InnerDiameterOrWidth / 2.0;
                                            stationsAndElevations[pipe.EndStation] = pipe.EndPoint.Z - pipe.InnerDiameterOrWidth / 2.0;
                                        }
                                        catch (Civil.CivilException cex)
                                        {
                                            if (cex.Message.Contains("Retrieve attribute failed"))
                                            {
                                                MessageBox.Show(("ReferenceAlignmentName Not Found!"), "SOLTENIX Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                isPipeModification = false;
                                                // Any error stops the gravity pass and clears
                                                // isPipeModification. The invert profile is still
                                                // filled with the stations gathered so far, but the
                                                // band step and the outer commit are skipped.
                                                break;
                                            }
                                            else
                                            {
                                                MessageBox.Show("Stations Data not found!", "SOLTENIX Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                isPipeModification = false;
                                                break;
                                            }
                                        }
                                        catch(System.Exception)
                                        {
                                            MessageBox.Show("Stations Data not found!", "SOLTENIX Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            isPipeModification = false;
                                            break;
                                        }
                                            
                                    }
                                }
                            }
                            // Same reordering as in the pressure pass: descending here, then added
                            // in ascending order by the reverse-index loop.
                            Dictionary<double, double> sortedDictionary = new Dictionary<double, double>();
                            foreach (KeyValuePair<double, double> keyValuePair in stationsAndElevations.OrderByDescending(x => x.Key))
                            {
                                sortedDictionary.Add(keyValuePair.Key, keyValuePair.Value);
                            }
                            ObjectId profileStyleId = ObjectId.Null;

                            try
                            {
                                // Unlike the pressure pass, the style lookups each have their own
                                // catch, so a failure leaves ObjectId.Null and execution
                                // continues.
                                profileStyleId = cDoc.Styles.ProfileStyles[0];
                            }
                            catch (Civil.CivilException ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            ObjectId labelSetStyleId = ObjectId.Null;
                            try
                            {
                                labelSetStyleId = cDoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0];
                            }
                            catch (Civil.CivilException ex)
                            {
                                MessageBox.Show(ex.Message);
                            }

                            // A default ObjectId equals ObjectId.Null, so the check below detects
                            // that no profile was found.
                            ObjectId invertProfileId = new ObjectId();
                            try
                            {
                                Civil2.Alignment alignment = trans2.GetObject(profileView.AlignmentId, OpenMode.ForWrite) as Civil2.Alignment;
                                ObjectIdCollection profileIds = alignment.GetProfileIds();
                                foreach (ObjectId profileId in profileIds)
                                {
                                    Civil2.Profile profile = trans2.GetObject(profileId, OpenMode.ForWrite) as Civil2.Profile;
                                    if (profile.Name == "Invert Level Profile")
                                    {
                                        invertProfileId = profileId;
                                    }
                                }
                                if (invertProfileId == ObjectId.Null)
                                {
                                    invertProfileId = Civil2.Profile.CreateByLayout("Invert Level Profile", profileView.AlignmentId, profileView.LayerId, profileStyleId, labelSetStyleId);
                                }
                            }
                            catch (Civil.CivilException ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            Civil2.Profile invertProfile = null; 
                            // There is no local catch here, so a failed open ends the command in
                            // the outer message box.
                            invertProfile = trans2.GetObject(invertProfileId, OpenMode.ForWrite) as Civil2.Profile;
                            // Points to this drawing's invert profile, and the band step uses it
                            // as the second profile.
                            newProf = invertProfile;
                            // The rule is the same as before: PVIs are only written into an empty
                            // profile, or the one the pressure pipes filled in this run, in
                            // ascending station order.
                            if (invertProfile.PVIs.Count == 0 || isInvertProfileFilled)
                            {
                                // When the pressure pass filled the profile in this run, these
                                // gravity points are added to the same profile.
                                for (int i = sortedDictionary.Count - 1; i >= 0; --i)
                                {
                                    try
                                    {
                                        // Each AddPVI has its own catch, so one rejected point
                                        // shows a message and the remaining points are still
                                        // tried.
                                        invertProfile.PVIs.AddPVI(sortedDictionary.ElementAt(i).Key, sortedDictionary.ElementAt(i).Value);
                                    }
                                    catch (Civil.CivilException ex)
                                    {
                                        MessageBox.Show(ex.Message);
                                    }
                                        
                                }
                            }
                            //to get bottombanditem of profileview instance
                            Civil.DatabaseServices.ProfileViewBandSet pVBandSet = profileView.Bands;
                            Civil.DatabaseServices.ProfileViewBandItemCollection profileViewBandItemCollection = pVBandSet.GetBottomBandItems(); 
                        }
                       
                            // Commits the nested transaction. Its changes are kept in the drawing
                            // only if the outer transaction is committed too.
                            trans2.Commit();
                       
                    }
                    //adding the invert level profile to depth to Invert Display data logic begins

                    ObjectId dtiBandId = ObjectId.Null;
                    // The outer commit sits inside this branch. When no pipe was recorded, or the
                    // gravity pass stopped on an error, disposing trans aborts everything done
                    // through it, including the nested work.
                    if (isPipeModification == true)
                    {
                        using (Transaction trans3 = database.TransactionManager.StartTransaction())
                        {
                            try
                            {

                                // Reads the bottom bands of the view held in the static field. A
                                // new band is appended to this collection and then written back.
                                Civil.DatabaseServices.ProfileViewBandItemCollection profileViewBandItemCollection = profileView.Bands.GetBottomBandItems();

                                //to get display style- depth to invert
                                Civil.DatabaseServices.Styles.BandStyleCollection prVBandStyleCollection = cDoc.Styles.BandStyles.ProfileViewProfileDataBandStyles;
                                ObjectId existingSurfaceId = ObjectId.Null;
                                // Only profile data band styles are searched. If none is named
                                // exactly "Depth To Invert", no band is added, but the
                                // transactions are still committed.
                                for (int i = 0; i < prVBandStyleCollection.Count; i++)
                                {
                                    Civil.DatabaseServices.Styles.BandStyle bandStyle = null;
                                    try
                                    {
                                        bandStyle = prVBandStyleCollection[i].GetObject(OpenMode.ForRead) as Civil.DatabaseServices.Styles.BandStyle;
                                    }
                                    catch (Civil.CivilException ex)
                                    {
                                        MessageBox.Show(ex.Message);
                                    }

                                    if (bandStyle.Name == "Depth To Invert")
                                    {
                                        if (newProf != null)
                                        {
                                            PromptEntityOptions profileOptions = new PromptEntityOptions("\n Select a Surface Profile : ");
                                            profileOptions.SetRejectMessage("\n Not a Surface Profile");
                                            profileOptions.AddAllowedClass(typeof(Autodesk.Civil.DatabaseServices.Profile), true);
                                            PromptEntityResult profileResult = editor.GetEntity(profileOptions);

                                            // Cancelling here returns before trans3 and trans are
                                            // committed, so disposing them aborts all changes made
                                            // in this run, including the invert profile.
                                            if (!(profileResult.Status == PromptStatus.OK)) { return; }
                                            existingSurfaceId = profileResult.ObjectId;


                                            dtiBandId = bandStyle.Id;
                                            Civil2.Profile p = null;
                                            double startStation, endStation;
                                            try
                                            {
                                                p = trans3.GetObject(existingSurfaceId, OpenMode.ForRead) as Civil2.Profile;
                                            }
                                            catch (Civil.CivilException ex)
                                            {
                                                MessageBox.Show(ex.Message);
                                            }
                                            // These read the selected profile's station range.
                                            startStation = p.StartingStation;
                                            endStation = p.EndingStation;
                                            // Add appends the style as a new band item, which is
                                            // why the settings below go through Last().
                                            profileViewBandItemCollection.Add(dtiBandId);


                                            //Specify where to place the band item
                                            profileViewBandItemCollection.Last().Gap = 0;

                                            //Show labels
                                            profileViewBandItemCollection.Last().ShowLabels = true;

                                            //Major interval
                                            profileViewBandItemCollection.Last().MajorInterval =
                                                profileViewBandItemCollection[0].MajorInterval;

                                            //Minor interval
                                            profileViewBandItemCollection.Last().MinorInterval = 10.0;

                                            //Profile1
                                            profileViewBandItemCollection.Last().Profile1Id = p.ObjectId;

                                            //Profile2
                                            profileViewBandItemCollection.Last().Profile2Id = newProf.ObjectId;

                                            //Set profile view bands
                                            profileView.Bands.SetBottomBandItems(profileViewBandItemCollection);

                                            // Only the first style named "Depth To Invert" is
                                            // used.
                                            break;
                                        }
                                    }

                                }
                            }
                            catch (Civil.CivilException ex)
                            {
                                MessageBox.Show(ex.Message);
                            }

                            // The band transaction is committed first, then the outer one, which
                            // makes all changes from this run permanent together.
                            trans3.Commit();

                        }
                        
                        trans.Commit(); 
                    }
                }

            }
            catch (System.Exception ex)
            {

                // Catches anything the inner handlers did not, such as a null object used after a
                // failed open, and shows only its message.
                MessageBox.Show(ex.Message);
            }
        }
        

    }
}
