using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;

using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.Civil.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;

using OpenMode = Autodesk.AutoCAD.DatabaseServices.OpenMode;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Geometry;
using Exception = System.Exception;

namespace DORROVAN
{
    public partial class Utilities : IExtensionApplication
    {
        [CommandMethod("InsertBand")]
        public static void InsertBand()
        {
            //the command to insert a band to the pv
            CivilDocument civDoc = CivilApplication.ActiveDocument;
            Database db
                = AcadApp.DocumentManager.MdiActiveDocument.Database;
            Editor ed
                = AcadApp.DocumentManager.MdiActiveDocument.Editor;

            // create a Transaction and start it
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // select a ProfileView
                PromptEntityOptions peO_ProfileView = new PromptEntityOptions("\n Select a ProfileView : ");
                peO_ProfileView.SetRejectMessage("\n Not a ProfileView");
                peO_ProfileView.AddAllowedClass(typeof(ProfileView), true);

                PromptEntityResult perProfileView = ed.GetEntity(peO_ProfileView);

                // Returning inside the using block disposes the transaction without a commit, so
                // nothing done in it is kept.
                if (perProfileView.Status != PromptStatus.OK) return;
                ObjectId idProfileView = perProfileView.ObjectId;

               
                try
                {
                    
                    // This sets the shared profileView field, which UpdateProfile later reads.
                    // InsertBand therefore has to run first in the session.
                    profileView
                            = trans.GetObject(idProfileView, OpenMode.ForWrite)
                                    as ProfileView;
                }
                catch (Autodesk.Civil.CivilException e)
                {
                    System.Windows.Forms.MessageBox.Show(e.Message);

                }

                //collection of objects in the bestingband
                ProfileViewBandItemCollection bottomPV = profileView.Bands.GetBottomBandItems();
                BandStyleCollection bandPvCollection = civDoc.Styles.BandStyles.ProfileViewProfileDataBandStyles;
                for (int i = 0; i < bandPvCollection.Count; i++)
                {

                    BandStyle bandPV = null;

                    try
                    {
                        //array of band styles
                        bandPV
                        = bandPvCollection[i].GetObject(OpenMode.ForRead)
                                as BandStyle;


                    }

                    catch (Autodesk.Civil.CivilException e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.Message);

                    }

                    // "Depth to Invert" band style is added to the bestingband
                    if (bandPV.Name == "Depth To Invert")
                    {
                        //the ID of the bestingband
                        ObjectId idBestingBand = bandPV.Id;
                        
                        //Selecting the profile at the location of the created pipe
                        PromptEntityOptions peO_is = new PromptEntityOptions("\n Select a Surface Profile : ");
                        peO_is.SetRejectMessage("\n Not a Surface Profile");
                        peO_is.AddAllowedClass(typeof(Profile), true);

                        
                        PromptEntityResult perProfile = ed.GetEntity(peO_is);

                        if (perProfile.Status != PromptStatus.OK) return;
                        ObjectId idProfile = perProfile.ObjectId;

                        Profile profSurface = null;
                        try
                        {
                            profSurface
                                    = trans.GetObject(idProfile, OpenMode.ForRead)
                                            as Profile;
                        }
                        catch (Autodesk.Civil.CivilException e)
                        {
                            System.Windows.Forms.MessageBox.Show(e.Message);

                        }
                        //the station where the surface profile starts
                        double proStart = profSurface.StartingStation;
                        //the station where the surface profile ends
                        double proEnd = profSurface.EndingStation;

                      

                        // Select the created profile in plan
                        PromptEntityOptions peO_cp = new PromptEntityOptions("\n Select a Created Profile : ");
                        peO_cp.SetRejectMessage("\n Not a Created Profile");
                        peO_cp.AddAllowedClass(typeof(Profile), true);

                      
                        PromptEntityResult perProfilecr = ed.GetEntity(peO_cp);

                        if (perProfilecr.Status != PromptStatus.OK) return;
                        ObjectId idProfileCr = perProfilecr.ObjectId;



                        //Adding the bestingband, adjusting its settings and the profiles whose elevations it would read
                        bottomPV.Add(idBestingBand);
                        // Last() is the band item that was just added, so these settings apply
                        // only to the new band.
                        bottomPV.Last().Gap = 0.0;
                        bottomPV.Last().ShowLabels = true;
                        bottomPV.Last().MajorInterval = 100;
                        bottomPV.Last().MinorInterval = 10;

                        //Setting the existing profile as the 1st profile of the best bestingband
                        bottomPV.Last().Profile1Id = idProfile;

                        //Setting the selected Created Profile as the 2nd profile of the best bestingband
                        bottomPV.Last().Profile2Id = idProfileCr;

                        // The edited item list is handed back to the view. Items added to bottomPV
                        // alone are not applied until this call.
                        profileView.Bands.SetBottomBandItems(bottomPV);

                    }
                }
                // The commit comes before the regen so that the regen draws the committed band.
                trans.Commit();

                //objects in the profile view are regenerated
                Autodesk.AutoCAD.Internal.Utils.RegenEntity(idProfileView);



            }
        }
      

        [CommandMethod("UpdateProfile")]
        public void UpdateProfile()
        {
            try
            {
                CivilDocument civDoc = CivilApplication.ActiveDocument;
                Database db
                    = AcadApp.DocumentManager.MdiActiveDocument.Database;
                Editor ed
                    = AcadApp.DocumentManager.MdiActiveDocument.Editor;

               
                ProfileView pv = null;

                //Updating the profile associated with pressure pipe
                try
                {
                    using (Transaction tran = db.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            // The view is opened again in this transaction because the object from
                            // InsertBand's transaction is no longer usable after that transaction
                            // ended.
                            pv = tran.GetObject(profileView.Id, OpenMode.ForWrite) as ProfileView;
                            profileView = pv;
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception e)
                        {
                            System.Windows.Forms.MessageBox.Show(e.Message);

                        }
                        
                        //Objects in the profile view are gotten
                        ObjectIdCollection pvObjects = pv.GetPressureNetworkPartsInGraph();
                        if (pvObjects.Count != 0)
                        {
                            //Empty dictionary to store invert ranges
                            Dictionary<double, double> InvertRanges = new Dictionary<double, double>();
                            for (int i = 0; i < pvObjects.Count; i++)
                            {
                                ProfileViewPressurePart pppart = null;
                                try
                                {
                                    pppart
                                 = tran.GetObject(pvObjects[i], OpenMode.ForRead)
                                        as ProfileViewPressurePart;
                                }
                                catch (Autodesk.AutoCAD.Runtime.Exception e)
                                {
                                    System.Windows.Forms.MessageBox.Show(e.Message);

                                }
                               
                                PressurePipe ppPressurePipe = null;

                                try
                                {
                                    ppPressurePipe
                                            = tran.GetObject(pppart.ModelPartId, OpenMode.ForRead)
                                                    as PressurePipe;
                                }
                                catch (Autodesk.AutoCAD.Runtime.Exception e)
                                {
                                    System.Windows.Forms.MessageBox.Show(e.Message);

                                }

                               

                                // A part that is not a pressure pipe, such as a fitting or an
                                // appurtenance, gives null from the "as" cast and adds no entries.
                                if (ppPressurePipe == null) continue;

                                //Atributes of the pressure pipe are gotten

                                string pName = ppPressurePipe.Name;
                                double pStartStation = ppPressurePipe.StartStation;
                                double pEndStation = ppPressurePipe.EndStation;
                                double pStartInvert = ppPressurePipe.StartElevation;
                                double pEndInvert = ppPressurePipe.EndElevation;

                                //Start and end stations and invert ranges are added to dictionary

                                InvertRanges[ppPressurePipe.StartStation] = ppPressurePipe.StartElevation - ppPressurePipe.InnerDiameter / 2;
                                // The invert is the given elevation minus half the inner diameter.
                                // For example, 100.0 with a 0.6 diameter gives 99.7.
                                // A station already in the dictionary, for example where one pipe
                                // ends at the station where the next one starts, keeps one entry:
                                // the value set last.
                                InvertRanges[ppPressurePipe.EndStation] = ppPressurePipe.EndElevation - ppPressurePipe.InnerDiameter / 2;

                            }

                            //Sorting of the Dictionary by station, descending.

                            var Ranges = new Dictionary<double, double>();

                            // After this, index 0 holds the highest station and index Count-1
                            // holds the lowest.
                            foreach (var item in InvertRanges.OrderByDescending(x => x.Key)) Ranges.Add(item.Key, item.Value);

                            try
                            {
                                // newProf is a field and must refer to a profile before this
                                // command runs. The profile is opened for write so that the PVI
                                // elevations below can be changed.
                                newProf
                                    = tran.GetObject(newProf.Id, OpenMode.ForWrite)
                                            as Profile;
                            }
                            catch (Autodesk.AutoCAD.Runtime.Exception e)
                            {
                                System.Windows.Forms.MessageBox.Show(e.Message);

                            }
                             //Collection of the pvis of the new profile       
              var profilePviCol = newProf.PVIs;
                            // With Ranges empty, rangeCount starts at 0 and no PVI is changed.
                            int rangeCount = Ranges.Count;
                            // PVIs are matched by position, not by station. The first PVI takes
                            // the entry at index Count-1, which has the lowest station, and each
                            // later PVI takes the next higher one, down to entry 0, which has the
                            // highest station.
                            foreach (ProfilePVI pvi in profilePviCol)
                            {
                                double currPVIsta = pvi.Station;
                                double currPVIelev = pvi.Elevation;
                                rangeCount = rangeCount-1;

                                // The break makes this loop run at most once, so it acts as an if.
                                // It is skipped once rangeCount has fallen below zero.
                                while (rangeCount >= 0)
                                {
                                    double InvertStation = Ranges.Keys.ElementAt(rangeCount);
                                    pvi.Elevation = Ranges.Values.ElementAt(rangeCount);
                                    break;
                                }

                            }


                            // The pressure results are committed in their own transaction before
                            // the gravity pass starts. A failure in the gravity pass therefore
                            // does not undo them.
                            tran.Commit();
                        }
                    }

                }
                catch (Autodesk.AutoCAD.Runtime.Exception e)
                {
                    MessageBox.Show(e.Message);
                }

                // The regen redraws the view with the pressure-pipe elevations before the gravity
                // pass reads and writes the same profile again.
                ed.Regen();

                //Same process but for gravity pipes

                try
                {
                    using (Transaction tran = db.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            profileView = tran.GetObject(profileView.Id, OpenMode.ForWrite) as ProfileView;
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception e)
                        {
                            System.Windows.Forms.MessageBox.Show(e.Message);

                        }
                       
                        ObjectIdCollection pvPartsCol = new ObjectIdCollection();
                        // This pass reads every pipe network in the drawing; only the pipes shown
                        // in this view add entries, filtered below.
                        ObjectIdCollection pipeNetIds = civDoc.GetPipeNetworkIds();
                        if (pipeNetIds.Count != 0)
                        {
                            Dictionary<double, double> InvertRanges = new Dictionary<double, double>();
                            for (int i = 0; i < pipeNetIds.Count; i++)
                            {
                                Network pipeNet = tran.GetObject(pipeNetIds[i], OpenMode.ForRead) as Network;
                                ObjectIdCollection pipeIds = pipeNet.GetPipeIds();
                                Pipe p = null;
                                for (int j = 0; j < pipeIds.Count; j++)
                                {
                                    p = tran.GetObject(pipeIds[j], OpenMode.ForRead) as Pipe;
                                    ObjectIdCollection pvIds = p.GetProfileViewsDisplayingMe();
                                    // The entries are added only when this profile view displays
                                    // the pipe.
                                    if (pvIds.Contains(profileView.Id))
                                    {
                                        string pName = p.Name;
                                        double pStartStation = p.StartStation;
                                        double pEndStation = p.EndStation;
                                        double pStartInvert = p.StartPoint.Z;
                                        double pEndInvert = p.EndPoint.Z;

                                        // The gravity invert uses the end point Z minus half of
                                        // InnerDiameterOrWidth. For example, Z 50.0 with a width
                                        // of 1.2 gives 49.4.
                                        InvertRanges[p.StartStation] = p.StartPoint.Z - p.InnerDiameterOrWidth / 2;
                                        InvertRanges[p.EndStation] = p.EndPoint.Z - p.InnerDiameterOrWidth / 2;

                                    }
                                }

                            }
                            //Sorting of the Dictionary by station, descending.
                            var Ranges = new Dictionary<double, double>();

                            foreach (var item in InvertRanges.OrderByDescending(x => x.Key)) Ranges.Add(item.Key, item.Value);

                            try
                            {
                                newProf
                                    = tran.GetObject(newProf.Id, OpenMode.ForWrite)
                                            as Profile;
                            }
                            catch (Autodesk.AutoCAD.Runtime.Exception e)
                            {
                                System.Windows.Forms.MessageBox.Show(e.Message);

                            }
                          
                            // The gravity values overwrite the PVIs set by the pressure pass,
                            // using the same positional matching.
                            var profilePviCol = newProf.PVIs;
                            int rangeCount = Ranges.Count;
                            foreach (ProfilePVI pvi in profilePviCol)
                            {
                                double currPVIsta = pvi.Station;
                                double currPVIelev = pvi.Elevation;
                                rangeCount = rangeCount - 1;

                                while (rangeCount >= 0)
                                {
                                    double InvertStation = Ranges.Keys.ElementAt(rangeCount);
                                    pvi.Elevation = Ranges.Values.ElementAt(rangeCount);

                                    break;
                                }
                            }
                        }



                        // The commit runs even when the drawing has no pipe networks, and in that
                        // case the profile is left as it was.
                        tran.Commit();
                    }

                }
                catch (Autodesk.AutoCAD.Runtime.Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(e.Message);

                }
                // The regen shows the final gravity-based elevations.
                ed.Regen();
            }
          
            catch (Autodesk.AutoCAD.Runtime.Exception e)
            {
                // Only AutoCAD runtime exceptions reach this handler. Other exception types, such
                // as a null reference after a failed cast, are not caught here.
                System.Windows.Forms.MessageBox.Show(e.Message);

            }
        }
    }
}
