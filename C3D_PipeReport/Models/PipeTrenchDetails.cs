/*
 * Collects the PipeDetails of one pipe network, together with the report metadata set in the
 * constructor. It exposes five totals, one each for pipe length, pipe volume, bedding volume,
 * trench excavation volume and backfill volume. Each total sums the matching per-pipe property at
 * the moment it is read and rounds the sum to two decimals. Because of this, later changes to the
 * list are reflected in the totals, and a null list totals 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace C3D_PipeReport.Models
{
    public class PipeTrenchDetails
    {
        public PipeTrenchDetails(string projectFilePath) 
        {
            this.ProjectFilePath = projectFilePath;
            // Fixed when the object is created, in the current culture's long date and time
            // formats.
            this.ReportDateTime = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
            this.PojectDescp = "";
            this.Client = "Client Company";
            this.PreparedBy = "Preparer";
        }
        public string PipeNetworkName { get; set; }
        public string ProjectFilePath { get; set; }
        public string ReportDateTime { get; set; }
        public string PojectDescp { get; set; }
        public string Client { get; set; }
        public string PreparedBy { get; set; }
        public List<PipeDetails> PipeDetails {get;set;}
        /// <summary>
        /// Sums the copied Length values, not the live pipe length that the volumes use. Rounding
        /// happens only after summing, so 1.004 + 1.004 gives 2.01.
        /// </summary>
        public double TotalPipeLength
        {
            get {
                double total = 0;
                if (this.PipeDetails != null)
                {
                    var pipeLength = this.PipeDetails.Select(n => n.Length).ToList();
                    foreach (double item in pipeLength)
                    {
                        total += item;
                    }
                }
                double val = Math.Round(total, 2);
                return val;
            }
        }

        public double TotalPipeExcavationVol
        {
            get
            {
                double total = 0;
                if (this.PipeDetails != null)
                {
                    var pipeVolume = this.PipeDetails.Select(n => n.PipeVolume).ToList();
                    foreach (double item in pipeVolume)
                    {
                        total += item;
                    }
                }
                double val = Math.Round(total, 2);
                return val;
            }
        }

        public double TotalPipeBeddingVol
        {
            get
            {
                double total = 0;
                if (this.PipeDetails != null)
                {
                    var beddingVolume = this.PipeDetails.Select(n => n.Beddingvolume).ToList();
                    foreach (double item in beddingVolume)
                    {
                        total += item;
                    }
                }
                double val = Math.Round(total,2);
                return val;
            }
        }
        /// <summary>
        /// Every volume read here recomputes from the pipe objects, so each total costs one pass
        /// over the list plus one full property evaluation per pipe.
        /// </summary>
        public double TotalTrenchExcavatioVol
        {
            get
            {
                double total = 0;
                if (this.PipeDetails != null)
                {
                    var trenchExcavationVol = this.PipeDetails.Select(n => n.TrenchExcavationVol).ToList();
                    foreach (double item in trenchExcavationVol)
                    {
                        total += item;
                    }
                }
                double val = Math.Round(total, 2);
                return val;
            }
        }

        public double TotalTrenchBackfillVol
        {
            get {
                double total = 0;
                if (this.PipeDetails!=null)
                {
                    var trenchBackfillVol = this.PipeDetails.Select(n => n.TrenchBackfillVol).ToList();
                    foreach (double item in trenchBackfillVol)
                    {
                        total += item;
                    }
                }
                double val = Math.Round(total,2);
                return val;
            }
        }
    }
}
