/*
 * Wraps one Civil 3D pipe and derives its trench quantities from it. The constructor copies the
 * name, the diameters (scaled by 1000), the 2D inside length and the slope into settable
 * properties. Area, trench width, depths and volumes are instead recomputed from the live pipe on
 * every read. Changing the copied properties therefore does not change any volume.
 */
using Autodesk.Civil.DatabaseServices;
using System;

namespace C3D_PipeReport.Models
{
    public class PipeDetails
    {
        private Pipe pipe;

        public PipeDetails(Pipe _pipe)
        {
            this.pipe = _pipe;
            this.Initilise();
        }

        /// <summary>
        /// Public, so calling it again refreshes the copied values from the pipe.
        /// </summary>
        public void Initilise()
        {
            this.Name = this.pipe.Name;
            this.OD = pipe.OuterDiameterOrWidth * 1000;
            this.ID = pipe.InnerDiameterOrWidth * 1000;
            this.Length = pipe.Length2DToInsideEdge;
            this.Slope = pipe.Slope;
        }

        public string Name { get; set; }
        public double OD { get; set; }
        public double ID { get; set; }
        public double Length { get; set; }
        public double Area
        {
            get
            {
                double area = 0;
                double r = OD / 2;
                // The radius comes from the unscaled outer width. For example, 0.3 gives r = 0.15
                // and an area of about 0.0707.
                r = pipe.OuterDiameterOrWidth / 2;
                area = r * r * Math.PI;
                return area;
            }
        }
        public double Slope { get; set; }
        public double BeddingDepth { get { return 0.2; } }
        public double TrenchWidth
        {
            get {
                double tw = 0;
                // 0.3 of clearance on each side of the pipe. For example, an outer width of 0.3
                // gives a trench width of 0.9.
                tw = 0.3 + pipe.OuterDiameterOrWidth + 0.3;
                return tw;
            }
            
        }
        public double AverageDepth
        {
            get {
                double d = 0;
                // Each end depth is cover + wall + inner width. For example, (1.25 + 1.65) / 2 =
                // 1.45.
                d = (USNodeDepth + DSNodeDepth) / 2;
                return d;
            }
        }
        public double TrenchExcavationVol
        {
            get {
                double d = 0;
                // For example, 0.9 wide × 10 long × 1.45 deep = 13.05.
                d = TrenchWidth * pipe.Length2DToInsideEdge * AverageDepth;
                return d;
            }
        }

        private double USNodeDepth
        {
            get
            {
                double val = 0;
                val = pipe.CoverOfStartPoint + pipe.WallThickness + pipe.InnerDiameterOrWidth;
                return val;
            }
        }

        private double USMHCL
        {
            get
            {
                double val = 0;
                return val;
            }
        }
        private double DSNodeDepth
        {
            get
            {
                double val = 0;
                val = pipe.CoverOfEndpoint + pipe.WallThickness + pipe.InnerDiameterOrWidth;
                return val;
            }
        }

        public double PipeVolume
        {
            get
            {
                double val = 0;
                val = Area * pipe.Length2DToInsideEdge;
                return val;
            }
        }

        public double Beddingvolume
        {
            get
            {
                double val = 0;
                val = BeddingDepth * TrenchWidth * pipe.Length2DToInsideEdge;
                return val;
            }
        }

        public double TrenchBackfillVol
        {
            get 
            {
                double vol = 0;
                // Whatever the pipe and bedding do not fill. With the figures above: 13.05 −
                // (0.707 + 1.8) = 10.543.
                vol =TrenchExcavationVol - (PipeVolume + Beddingvolume);
                return vol; 
            }
        }
    }
}
