using System;
using System.ComponentModel;
using Autodesk.AutoCAD.EditorInput;

namespace TrumphetInterchange 
{


    public partial class CreateTrumphetInterchange : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox LoopAlignmentStyles;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox LoopAlignmentName;
        private System.Windows.Forms.TabControl TabPages;
        private System.Windows.Forms.TabPage tabPageLoop;
        private System.Windows.Forms.TabPage tabPageDiagonal;
        private System.Windows.Forms.Button CreateDigonal;
        private System.Windows.Forms.Button CancelDiagonal;
        private System.Windows.Forms.Button CancelLoop;
        private System.Windows.Forms.Button CreateLoop;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox DiagonalAignmentName;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button SelQuadrantDiagonal;
        private System.Windows.Forms.TextBox OffsetOutDiagonal;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox OffsetInDiiagonal;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox DiagonalCurveGroupType;
        private System.Windows.Forms.TextBox CurveRadiusDiagonal;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox ConnOverlapInDiagonal;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox ConnOverlapOutDiagonal;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.ComboBox OffInDirDiagonal;
        private System.Windows.Forms.ComboBox OffOutDirDiagonal;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageDC;
        private System.Windows.Forms.TabPage tabPageParams;
        private System.Windows.Forms.Button BtnBrowseLoop;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox OffOutLoopDir;
        private System.Windows.Forms.ComboBox OffInLoopDir;
        private System.Windows.Forms.Button SelQuadrantLoop;
        private System.Windows.Forms.TextBox OffsetOut;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox OffsetIn;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox CurveGroupTypeLoop;
        private System.Windows.Forms.TextBox LoopCurveRadius;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ConnOverlapInLoop;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox ConnOverlapOutLoop;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.CheckBox LoopDC;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox designSpeedLoop;
        private System.Windows.Forms.TextBox FilePathLoop;
        private System.Windows.Forms.ComboBox LoopAlignLabelSet;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TabControl General;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox DiagonalAlignmentStyles;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.ComboBox DiagonalAlignLabelSet;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.CheckBox DiagonalDC;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox designSpeedDiagonal;
        private System.Windows.Forms.TextBox FilePathDiagonal;
        private System.Windows.Forms.Button BtnBrowseDiagonal;
        private System.Windows.Forms.GroupBox grpBoxDCFLoop;
        private System.Windows.Forms.GroupBox grpBoxDCFDiagonal;
        private System.Windows.Forms.GroupBox groupBoxSPL;
        private System.Windows.Forms.TextBox SpiralOutLoop;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox SpiralInLoop;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox SpiralTypeLoop;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBoxSPD;
        private System.Windows.Forms.TextBox SpiralOutDiagonal;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox SpiralInDiagonal;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox SpiralCurveTypeDiagoanal;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.GroupBox groupBoxArc;
        private System.Windows.Forms.TextBox MAR;
        private System.Windows.Forms.TextBox AOL;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox AOR;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox AIL;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox AIR;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox LcrSlope;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox LmrSlope;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox LProfileViewName;
        private System.Windows.Forms.Button LPromptProfileView;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button DPromptProfileView;
        private System.Windows.Forms.TextBox DcrSlope;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox DmrSlope;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TextBox DProfileViewName;
        private System.Windows.Forms.TabPage tabPageSemiDirect;
        private System.Windows.Forms.GroupBox groupBoxPVSEMI;
        private System.Windows.Forms.Button SemiDirProfView;
        private System.Windows.Forms.TextBox SRSSemi;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox MRSSemi;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.TextBox ProfileViewNameSD;
        private System.Windows.Forms.GroupBox groupBoxSemiGen;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox alignmentStyleDC;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox SemiDirectAlignmentName;
        private System.Windows.Forms.Button SemiDirectCancel;
        private System.Windows.Forms.Button CreateSemiDirect;
        private System.Windows.Forms.GroupBox groupBoxSemiPara;
        private System.Windows.Forms.TextBox NoOfCurves;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox Radius1;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox Radius2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox Radius3;
        private System.Windows.Forms.Button SemiDirectConn;

        private Autodesk.Civil.ApplicationServices.CivilDocument civildoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
        private Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        private Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
        private Autodesk.AutoCAD.DatabaseServices.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

        private System.ComponentModel.IContainer components = null;

        

        public CreateTrumphetInterchange()
        {
            InitializeComponent();
            
            if(Inputs.SelectedTab == 1)
            {
                this.TabPages.SelectedTab = this.tabPageLoop;

            }
            else if(Inputs.SelectedTab == 2)
            {
                this.TabPages.SelectedTab = tabPageDiagonal;
            }
            else if(Inputs.SelectedTab == 3)
            {
                this.TabPages.SelectedTab = tabPageSemiDirect;
            }
        }



        private void TrumphetInterchangeUI_Load(object sender, EventArgs e)
        {
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.Clothoid);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.SineHalfWave);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.JapaneseCubic);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.Bloss);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.CubicParabola);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.Sinusoidal);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.BiQuadratic);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.HalfWaveLenDimnTanCurve);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.OffsetClothoid);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.OffsetHalfWaveLenDimnTanCurve);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.OffsetHalfWaveLenDimnTanCurve2);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.OffsetInfinitySpiral);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.OffsetCubic);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.OffsetSinusoidal);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.OffsetBloss);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.OffsetSineHalfWave);
            SpiralTypeLoop.Items.Add(Autodesk.Civil.SpiralType.Invalid);
            SpiralTypeLoop.SelectedItem = Autodesk.Civil.SpiralType.Clothoid;

            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.Clothoid);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.SineHalfWave);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.JapaneseCubic);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.Bloss);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.CubicParabola);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.Sinusoidal);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.BiQuadratic);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.HalfWaveLenDimnTanCurve);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.OffsetClothoid);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.OffsetHalfWaveLenDimnTanCurve);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.OffsetHalfWaveLenDimnTanCurve2);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.OffsetInfinitySpiral);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.OffsetCubic);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.OffsetSinusoidal);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.OffsetBloss);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.OffsetSineHalfWave);
            SpiralCurveTypeDiagoanal.Items.Add(Autodesk.Civil.SpiralType.Invalid);
            SpiralCurveTypeDiagoanal.SelectedItem = Autodesk.Civil.SpiralType.Clothoid;


            using (doc.LockDocument())
            using (var tr = db.TransactionManager.StartTransaction())
            {

                Autodesk.Civil.DatabaseServices.Styles.AlignmentStyle SelStyle = null;
                foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId k in civildoc.Styles.AlignmentStyles)
                {
                    var desired = tr.GetObject(k, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.AlignmentStyle;
                    LoopAlignmentStyles.Items.Add(desired.Name);
                    DiagonalAlignmentStyles.Items.Add(desired.Name);
                    alignmentStyleDC.Items.Add(desired.Name);

                    if (desired.Name == "IND_Design")
                    {
                        SelStyle = tr.GetObject(k, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.AlignmentStyle;
                    }

                }
                if (SelStyle == null)
                {
                    SelStyle = tr.GetObject(civildoc.Styles.AlignmentStyles[0], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.AlignmentStyle;
                }
                LoopAlignmentStyles.SelectedItem = SelStyle.Name;
                DiagonalAlignmentStyles.SelectedItem = SelStyle.Name;
                alignmentStyleDC.SelectedItem = SelStyle.Name;
                Autodesk.Civil.DatabaseServices.Styles.AlignmentLabelSetStyle SelLabelStyle = null;
                foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId k in civildoc.Styles.LabelSetStyles.AlignmentLabelSetStyles)
                {
                    var desired = tr.GetObject(k, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.AlignmentLabelSetStyle;
                    LoopAlignLabelSet.Items.Add(desired.Name);
                    DiagonalAlignLabelSet.Items.Add(desired.Name);
                    if (desired.Name == "Standard")
                    {
                        SelLabelStyle = tr.GetObject(k, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.AlignmentLabelSetStyle;
                    }
                }
                if (SelLabelStyle == null)
                {
                    SelLabelStyle = tr.GetObject(civildoc.Styles.LabelSetStyles.AlignmentLabelSetStyles[0], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.AlignmentLabelSetStyle;
                }
                LoopAlignLabelSet.SelectedItem = SelLabelStyle.Name;
                DiagonalAlignLabelSet.SelectedItem = SelLabelStyle.Name;

                grpBoxDCFLoop.Enabled = false;
                grpBoxDCFDiagonal.Enabled = false;
                groupBoxSPD.Visible = true;
                groupBoxArc.Visible = false;

                groupBoxSemiGen.Enabled = false;
                groupBoxSemiPara.Enabled = false;
                groupBoxPVSEMI.Enabled = false;

                if (Inputs.DrawPathClick == true)
                {
                    groupBoxSemiGen.Enabled = true;
                    groupBoxSemiPara.Enabled = true;
                    groupBoxPVSEMI.Enabled = true;
                }
                Inputs.connectedAlignmentParams.CurveGroupType = Autodesk.Civil.CurbReturnCurveGroupType.YArc;
                DiagonalCurveGroupType.Items.Add(Inputs.Arc);

                Inputs.connectedAlignmentParams.CurveGroupType = Autodesk.Civil.CurbReturnCurveGroupType.YCCCirc;
                DiagonalCurveGroupType.Items.Add(Inputs.CCC);

                Inputs.connectedAlignmentParams.CurveGroupType = Autodesk.Civil.CurbReturnCurveGroupType.YCurve;
                CurveGroupTypeLoop.Items.Add(Inputs.SCS);
                DiagonalCurveGroupType.Items.Add(Inputs.SCS);
                CurveGroupTypeLoop.SelectedItem = Inputs.SCS;
                DiagonalCurveGroupType.SelectedItem = Inputs.SCS;

                LoopCurveRadius.Text = 50.ToString() + " m".ToString();
                CurveRadiusDiagonal.Text = 100.ToString() + " m".ToString();

                OffsetIn.Text = 3.5.ToString() + " m".ToString();
                OffsetOut.Text = 3.5.ToString() + " m".ToString();
                SpiralInLoop.Text = 75.ToString() + " m".ToString();
                SpiralOutLoop.Text = 75.ToString() + " m".ToString();
                ConnOverlapInLoop.Text = 25.ToString() + " m".ToString();
                ConnOverlapOutLoop.Text = 25.ToString() + " m".ToString();

                OffsetInDiiagonal.Text = 3.5.ToString() + " m".ToString();
                OffsetOutDiagonal.Text = 3.5.ToString() + " m".ToString();
                SpiralInDiagonal.Text = 75.ToString() + " m".ToString();
                SpiralOutDiagonal.Text = 75.ToString() + " m".ToString();
                ConnOverlapInDiagonal.Text = 25.ToString() + " m".ToString();
                ConnOverlapOutDiagonal.Text = 25.ToString() + " m".ToString();


                AIR.Text = (20).ToString() + " m".ToString();
                AIL.Text = 5.ToString() + " m".ToString();
                MAR.Text = (7.5).ToString() + " m".ToString();
                AOR.Text = (20).ToString() + " m".ToString();
                AOL.Text = 5.ToString() + " m".ToString();

                this.designSpeedDiagonal.SelectedText = 100.ToString() + " Km/hr".ToString();
                this.designSpeedLoop.SelectedText = 100.ToString() + " Km/hr".ToString();


                OffInLoopDir.Items.Add("Right");
                OffInLoopDir.Items.Add("Left");
                OffOutLoopDir.Items.Add("Right");
                OffOutLoopDir.Items.Add("Left");
                OffInLoopDir.SelectedItem = "Right";
                OffOutLoopDir.SelectedItem = "Right";

                OffInDirDiagonal.Items.Add("Right");
                OffInDirDiagonal.Items.Add("Left");
                OffOutDirDiagonal.Items.Add("Right");
                OffOutDirDiagonal.Items.Add("Left");
                OffInDirDiagonal.SelectedItem = "Right";
                OffOutDirDiagonal.SelectedItem = "Right";

                LmrSlope.Text = 2.5.ToString() + " %".ToString();
                LcrSlope.Text = 2.5.ToString() + " %".ToString();

                DmrSlope.Text = 2.5.ToString() + " %".ToString();
                DcrSlope.Text = 2.5.ToString() + " %".ToString();
                SRSSemi.Text = 2.5.ToString() + " %".ToString();
                MRSSemi.Text = 2.5.ToString() + " %".ToString();

                tr.Commit();
            }
        }
        string ExtractNumericValue(string text)
        {
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, @"[\d.,]+");
            return match.Value;
        }

        private void SelQuadrantLoop_Click(object sender, EventArgs e)
        {
            PromptPointOptions Pop = new PromptPointOptions("Select quadrant for Loop");
            Inputs.Ptper = ed.GetPoint(Pop);

            Autodesk.AutoCAD.Geometry.Point3d Pt = Inputs.Ptper.Value;

            if (Inputs.Ptper.Status != PromptStatus.OK)
            {
            }
            else
            {

                double station = 0;
                double offset = 10;
                Inputs.firstAlign.StationOffset(Pt.X, Pt.Y, ref station, ref offset);
                Inputs.connectedAlignmentParams.IncomingParentAlignmentStation = station;
                Inputs.SecdAlign.StationOffset(Pt.X, Pt.Y, ref station, ref offset);
                Inputs.connectedAlignmentParams.OutgoingParentAlignmentStation = station;
            }
        }
    }
}
