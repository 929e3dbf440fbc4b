using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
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

        private void InitializeComponent()
        {
            this.components = new Container();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.TabPages = new TabControl { Name = "TabPages", Location = new Point(6, 6), Size = new Size(488, 500) };
            this.tabPageLoop = new TabPage { Name = "tabPageLoop", Text = "Loop" };
            this.tabPageDiagonal = new TabPage { Name = "tabPageDiagonal", Text = "Diagonal" };
            this.tabPageSemiDirect = new TabPage { Name = "tabPageSemiDirect", Text = "Semi-direct" };
            this.tabControl1 = new TabControl { Name = "tabControl1", Location = new Point(6, 6), Size = new Size(468, 420) };
            this.tabPageGeneral = new TabPage { Name = "tabPageGeneral", Text = "General" };
            this.tabPageDC = new TabPage { Name = "tabPageDC", Text = "Design criteria" };
            this.tabPageParams = new TabPage { Name = "tabPageParams", Text = "Parameters" };
            this.groupBox2 = new GroupBox { Name = "groupBox2", Text = "Alignment", Location = new Point(6, 6), Size = new Size(446, 110) };
            this.groupBox5 = new GroupBox { Name = "groupBox5", Text = "Profile view", Location = new Point(6, 122), Size = new Size(446, 140) };
            this.LPromptProfileView = new Button { Name = "LPromptProfileView", Text = "Pick view point", Location = new Point(190, 48), Size = new Size(200, 24) };
            this.LoopDC = new CheckBox { Name = "LoopDC", Text = "Use a design criteria file", Location = new Point(10, 42), Size = new Size(250, 24) };
            this.grpBoxDCFLoop = new GroupBox { Name = "grpBoxDCFLoop", Text = "Design criteria file", Location = new Point(6, 70), Size = new Size(446, 60) };
            this.FilePathLoop = new TextBox { Name = "FilePathLoop", Location = new Point(10, 24), Width = 320 };
            this.BtnBrowseLoop = new Button { Name = "BtnBrowseLoop", Text = "Browse...", Location = new Point(340, 22), Size = new Size(90, 24) };
            this.groupBox1 = new GroupBox { Name = "groupBox1", Text = "Loop", Location = new Point(6, 6), Size = new Size(446, 250) };
            this.SelQuadrantLoop = new Button { Name = "SelQuadrantLoop", Text = "Select quadrant", Location = new Point(190, 20), Size = new Size(200, 24) };
            this.OffInLoopDir = new ComboBox { Name = "OffInLoopDir", Location = new Point(300, 106), Width = 90, DropDownStyle = ComboBoxStyle.DropDownList };
            this.OffOutLoopDir = new ComboBox { Name = "OffOutLoopDir", Location = new Point(300, 134), Width = 90, DropDownStyle = ComboBoxStyle.DropDownList };
            this.radioButton1 = new RadioButton { Name = "radioButton1", Text = "With spirals", Location = new Point(10, 218), Size = new Size(180, 24) };
            this.radioButton2 = new RadioButton { Name = "radioButton2", Text = "Without spirals", Location = new Point(190, 218), Size = new Size(180, 24) };
            this.groupBoxSPL = new GroupBox { Name = "groupBoxSPL", Text = "Spirals", Location = new Point(6, 262), Size = new Size(446, 110) };
            this.CreateLoop = new Button { Name = "CreateLoop", Text = "Create", Location = new Point(300, 436), Size = new Size(80, 26) };
            this.CancelLoop = new Button { Name = "CancelLoop", Text = "Cancel", Location = new Point(390, 436), Size = new Size(80, 26) };
            this.General = new TabControl { Name = "General", Location = new Point(6, 6), Size = new Size(468, 420) };
            this.tabPage1 = new TabPage { Name = "tabPage1", Text = "General" };
            this.tabPage2 = new TabPage { Name = "tabPage2", Text = "Design criteria" };
            this.tabPage3 = new TabPage { Name = "tabPage3", Text = "Parameters" };
            this.tabPage4 = new TabPage { Name = "tabPage4", Text = "Spirals and arcs" };
            this.tabPage5 = new TabPage { Name = "tabPage5", Text = "Profile views" };
            this.groupBox3 = new GroupBox { Name = "groupBox3", Text = "Alignment", Location = new Point(6, 6), Size = new Size(446, 110) };
            this.DiagonalDC = new CheckBox { Name = "DiagonalDC", Text = "Use a design criteria file", Location = new Point(10, 42), Size = new Size(250, 24) };
            this.grpBoxDCFDiagonal = new GroupBox { Name = "grpBoxDCFDiagonal", Text = "Design criteria file", Location = new Point(6, 70), Size = new Size(446, 60) };
            this.FilePathDiagonal = new TextBox { Name = "FilePathDiagonal", Location = new Point(10, 24), Width = 320 };
            this.BtnBrowseDiagonal = new Button { Name = "BtnBrowseDiagonal", Text = "Browse...", Location = new Point(340, 22), Size = new Size(90, 24) };
            this.groupBox4 = new GroupBox { Name = "groupBox4", Text = "Diagonals", Location = new Point(6, 6), Size = new Size(446, 250) };
            this.SelQuadrantDiagonal = new Button { Name = "SelQuadrantDiagonal", Text = "Select quadrants", Location = new Point(190, 20), Size = new Size(200, 24) };
            this.OffInDirDiagonal = new ComboBox { Name = "OffInDirDiagonal", Location = new Point(300, 106), Width = 90, DropDownStyle = ComboBoxStyle.DropDownList };
            this.OffOutDirDiagonal = new ComboBox { Name = "OffOutDirDiagonal", Location = new Point(300, 134), Width = 90, DropDownStyle = ComboBoxStyle.DropDownList };
            this.radioButton3 = new RadioButton { Name = "radioButton3", Text = "With spirals", Location = new Point(10, 218), Size = new Size(180, 24) };
            this.radioButton4 = new RadioButton { Name = "radioButton4", Text = "Without spirals", Location = new Point(190, 218), Size = new Size(180, 24) };
            this.groupBoxSPD = new GroupBox { Name = "groupBoxSPD", Text = "Spirals", Location = new Point(6, 6), Size = new Size(446, 110) };
            this.groupBoxArc = new GroupBox { Name = "groupBoxArc", Text = "Arcs", Location = new Point(6, 6), Size = new Size(446, 166) };
            this.groupBox6 = new GroupBox { Name = "groupBox6", Text = "Profile views", Location = new Point(6, 6), Size = new Size(446, 140) };
            this.DPromptProfileView = new Button { Name = "DPromptProfileView", Text = "Pick view points", Location = new Point(190, 48), Size = new Size(200, 24) };
            this.CreateDigonal = new Button { Name = "CreateDigonal", Text = "Create", Location = new Point(300, 436), Size = new Size(80, 26) };
            this.CancelDiagonal = new Button { Name = "CancelDiagonal", Text = "Cancel", Location = new Point(390, 436), Size = new Size(80, 26) };
            this.SemiDirectConn = new Button { Name = "SemiDirectConn", Text = "Draw path", Location = new Point(16, 10), Size = new Size(120, 26) };
            this.groupBoxSemiGen = new GroupBox { Name = "groupBoxSemiGen", Text = "Alignment", Location = new Point(6, 44), Size = new Size(466, 84) };
            this.groupBoxSemiPara = new GroupBox { Name = "groupBoxSemiPara", Text = "Curves", Location = new Point(6, 134), Size = new Size(466, 140) };
            this.groupBoxPVSEMI = new GroupBox { Name = "groupBoxPVSEMI", Text = "Profile view", Location = new Point(6, 280), Size = new Size(466, 140) };
            this.SemiDirProfView = new Button { Name = "SemiDirProfView", Text = "Pick view point", Location = new Point(190, 48), Size = new Size(200, 24) };
            this.CreateSemiDirect = new Button { Name = "CreateSemiDirect", Text = "Create", Location = new Point(300, 436), Size = new Size(80, 26) };
            this.SemiDirectCancel = new Button { Name = "SemiDirectCancel", Text = "Cancel", Location = new Point(390, 436), Size = new Size(80, 26) };
            this.label1 = new Label { Name = "label1", Text = "Alignment name", Location = new Point(10, 25), AutoSize = true };
            this.LoopAlignmentName = new TextBox { Name = "LoopAlignmentName", Location = new Point(190, 22), Width = 200 };
            this.label8 = new Label { Name = "label8", Text = "Alignment style", Location = new Point(10, 53), AutoSize = true };
            this.LoopAlignmentStyles = new ComboBox { Name = "LoopAlignmentStyles", Location = new Point(190, 50), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label30 = new Label { Name = "label30", Text = "Alignment label set", Location = new Point(10, 81), AutoSize = true };
            this.LoopAlignLabelSet = new ComboBox { Name = "LoopAlignLabelSet", Location = new Point(190, 78), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label42 = new Label { Name = "label42", Text = "Profile view name", Location = new Point(10, 25), AutoSize = true };
            this.LProfileViewName = new TextBox { Name = "LProfileViewName", Location = new Point(190, 22), Width = 200 };
            this.label44 = new Label { Name = "label44", Text = "Main road cross slope (%)", Location = new Point(10, 81), AutoSize = true };
            this.LmrSlope = new TextBox { Name = "LmrSlope", Location = new Point(190, 78), Width = 200 };
            this.label43 = new Label { Name = "label43", Text = "Connected road cross slope (%)", Location = new Point(10, 109), AutoSize = true };
            this.LcrSlope = new TextBox { Name = "LcrSlope", Location = new Point(190, 106), Width = 200 };
            this.label31 = new Label { Name = "label31", Text = "Design speed", Location = new Point(10, 17), AutoSize = true };
            this.designSpeedLoop = new TextBox { Name = "designSpeedLoop", Location = new Point(190, 14), Width = 200 };
            this.label3 = new Label { Name = "label3", Text = "Curve group", Location = new Point(10, 53), AutoSize = true };
            this.CurveGroupTypeLoop = new ComboBox { Name = "CurveGroupTypeLoop", Location = new Point(190, 50), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label2 = new Label { Name = "label2", Text = "Curve radius", Location = new Point(10, 81), AutoSize = true };
            this.LoopCurveRadius = new TextBox { Name = "LoopCurveRadius", Location = new Point(190, 78), Width = 200 };
            this.label11 = new Label { Name = "label11", Text = "Offset in", Location = new Point(10, 109), AutoSize = true };
            this.OffsetIn = new TextBox { Name = "OffsetIn", Location = new Point(190, 106), Width = 100 };
            this.label12 = new Label { Name = "label12", Text = "Offset out", Location = new Point(10, 137), AutoSize = true };
            this.OffsetOut = new TextBox { Name = "OffsetOut", Location = new Point(190, 134), Width = 100 };
            this.label6 = new Label { Name = "label6", Text = "Connection overlap in", Location = new Point(10, 165), AutoSize = true };
            this.ConnOverlapInLoop = new TextBox { Name = "ConnOverlapInLoop", Location = new Point(190, 162), Width = 200 };
            this.label5 = new Label { Name = "label5", Text = "Connection overlap out", Location = new Point(10, 193), AutoSize = true };
            this.ConnOverlapOutLoop = new TextBox { Name = "ConnOverlapOutLoop", Location = new Point(190, 190), Width = 200 };
            this.label7 = new Label { Name = "label7", Text = "Spiral type", Location = new Point(10, 25), AutoSize = true };
            this.SpiralTypeLoop = new ComboBox { Name = "SpiralTypeLoop", Location = new Point(190, 22), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label9 = new Label { Name = "label9", Text = "Spiral in length", Location = new Point(10, 53), AutoSize = true };
            this.SpiralInLoop = new TextBox { Name = "SpiralInLoop", Location = new Point(190, 50), Width = 200 };
            this.label10 = new Label { Name = "label10", Text = "Spiral out length", Location = new Point(10, 81), AutoSize = true };
            this.SpiralOutLoop = new TextBox { Name = "SpiralOutLoop", Location = new Point(190, 78), Width = 200 };
            this.label15 = new Label { Name = "label15", Text = "Alignment name", Location = new Point(10, 25), AutoSize = true };
            this.DiagonalAignmentName = new TextBox { Name = "DiagonalAignmentName", Location = new Point(190, 22), Width = 200 };
            this.label14 = new Label { Name = "label14", Text = "Alignment style", Location = new Point(10, 53), AutoSize = true };
            this.DiagonalAlignmentStyles = new ComboBox { Name = "DiagonalAlignmentStyles", Location = new Point(190, 50), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label32 = new Label { Name = "label32", Text = "Alignment label set", Location = new Point(10, 81), AutoSize = true };
            this.DiagonalAlignLabelSet = new ComboBox { Name = "DiagonalAlignLabelSet", Location = new Point(190, 78), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label33 = new Label { Name = "label33", Text = "Design speed", Location = new Point(10, 17), AutoSize = true };
            this.designSpeedDiagonal = new TextBox { Name = "designSpeedDiagonal", Location = new Point(190, 14), Width = 200 };
            this.label21 = new Label { Name = "label21", Text = "Curve group", Location = new Point(10, 53), AutoSize = true };
            this.DiagonalCurveGroupType = new ComboBox { Name = "DiagonalCurveGroupType", Location = new Point(190, 50), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label22 = new Label { Name = "label22", Text = "Curve radius", Location = new Point(10, 81), AutoSize = true };
            this.CurveRadiusDiagonal = new TextBox { Name = "CurveRadiusDiagonal", Location = new Point(190, 78), Width = 200 };
            this.label18 = new Label { Name = "label18", Text = "Offset in", Location = new Point(10, 109), AutoSize = true };
            this.OffsetInDiiagonal = new TextBox { Name = "OffsetInDiiagonal", Location = new Point(190, 106), Width = 100 };
            this.label17 = new Label { Name = "label17", Text = "Offset out", Location = new Point(10, 137), AutoSize = true };
            this.OffsetOutDiagonal = new TextBox { Name = "OffsetOutDiagonal", Location = new Point(190, 134), Width = 100 };
            this.label23 = new Label { Name = "label23", Text = "Connection overlap in", Location = new Point(10, 165), AutoSize = true };
            this.ConnOverlapInDiagonal = new TextBox { Name = "ConnOverlapInDiagonal", Location = new Point(190, 162), Width = 200 };
            this.label25 = new Label { Name = "label25", Text = "Connection overlap out", Location = new Point(10, 193), AutoSize = true };
            this.ConnOverlapOutDiagonal = new TextBox { Name = "ConnOverlapOutDiagonal", Location = new Point(190, 190), Width = 200 };
            this.label24 = new Label { Name = "label24", Text = "Spiral type", Location = new Point(10, 25), AutoSize = true };
            this.SpiralCurveTypeDiagoanal = new ComboBox { Name = "SpiralCurveTypeDiagoanal", Location = new Point(190, 22), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label20 = new Label { Name = "label20", Text = "Spiral in length", Location = new Point(10, 53), AutoSize = true };
            this.SpiralInDiagonal = new TextBox { Name = "SpiralInDiagonal", Location = new Point(190, 50), Width = 200 };
            this.label19 = new Label { Name = "label19", Text = "Spiral out length", Location = new Point(10, 81), AutoSize = true };
            this.SpiralOutDiagonal = new TextBox { Name = "SpiralOutDiagonal", Location = new Point(190, 78), Width = 200 };
            this.label41 = new Label { Name = "label41", Text = "Arc in radius", Location = new Point(10, 25), AutoSize = true };
            this.AIR = new TextBox { Name = "AIR", Location = new Point(190, 22), Width = 200 };
            this.label40 = new Label { Name = "label40", Text = "Arc in length", Location = new Point(10, 53), AutoSize = true };
            this.AIL = new TextBox { Name = "AIL", Location = new Point(190, 50), Width = 200 };
            this.label39 = new Label { Name = "label39", Text = "Middle arc radius", Location = new Point(10, 81), AutoSize = true };
            this.MAR = new TextBox { Name = "MAR", Location = new Point(190, 78), Width = 200 };
            this.label38 = new Label { Name = "label38", Text = "Arc out radius", Location = new Point(10, 109), AutoSize = true };
            this.AOR = new TextBox { Name = "AOR", Location = new Point(190, 106), Width = 200 };
            this.label37 = new Label { Name = "label37", Text = "Arc out length", Location = new Point(10, 137), AutoSize = true };
            this.AOL = new TextBox { Name = "AOL", Location = new Point(190, 134), Width = 200 };
            this.label47 = new Label { Name = "label47", Text = "Profile view name", Location = new Point(10, 25), AutoSize = true };
            this.DProfileViewName = new TextBox { Name = "DProfileViewName", Location = new Point(190, 22), Width = 200 };
            this.label46 = new Label { Name = "label46", Text = "Main road cross slope (%)", Location = new Point(10, 81), AutoSize = true };
            this.DmrSlope = new TextBox { Name = "DmrSlope", Location = new Point(190, 78), Width = 200 };
            this.label45 = new Label { Name = "label45", Text = "Connected road cross slope (%)", Location = new Point(10, 109), AutoSize = true };
            this.DcrSlope = new TextBox { Name = "DcrSlope", Location = new Point(190, 106), Width = 200 };
            this.label29 = new Label { Name = "label29", Text = "Alignment name", Location = new Point(10, 25), AutoSize = true };
            this.SemiDirectAlignmentName = new TextBox { Name = "SemiDirectAlignmentName", Location = new Point(190, 22), Width = 200 };
            this.label34 = new Label { Name = "label34", Text = "Alignment style", Location = new Point(10, 53), AutoSize = true };
            this.alignmentStyleDC = new ComboBox { Name = "alignmentStyleDC", Location = new Point(190, 50), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.label28 = new Label { Name = "label28", Text = "Number of curves", Location = new Point(10, 25), AutoSize = true };
            this.NoOfCurves = new TextBox { Name = "NoOfCurves", Location = new Point(190, 22), Width = 200 };
            this.label27 = new Label { Name = "label27", Text = "Radius 1", Location = new Point(10, 53), AutoSize = true };
            this.Radius1 = new TextBox { Name = "Radius1", Location = new Point(190, 50), Width = 200 };
            this.label26 = new Label { Name = "label26", Text = "Radius 2", Location = new Point(10, 81), AutoSize = true };
            this.Radius2 = new TextBox { Name = "Radius2", Location = new Point(190, 78), Width = 200 };
            this.label4 = new Label { Name = "label4", Text = "Radius 3", Location = new Point(10, 109), AutoSize = true };
            this.Radius3 = new TextBox { Name = "Radius3", Location = new Point(190, 106), Width = 200 };
            this.label50 = new Label { Name = "label50", Text = "Profile view name", Location = new Point(10, 25), AutoSize = true };
            this.ProfileViewNameSD = new TextBox { Name = "ProfileViewNameSD", Location = new Point(190, 22), Width = 200 };
            this.label49 = new Label { Name = "label49", Text = "Main road cross slope (%)", Location = new Point(10, 81), AutoSize = true };
            this.MRSSemi = new TextBox { Name = "MRSSemi", Location = new Point(190, 78), Width = 200 };
            this.label48 = new Label { Name = "label48", Text = "Connected road cross slope (%)", Location = new Point(10, 109), AutoSize = true };
            this.SRSSemi = new TextBox { Name = "SRSSemi", Location = new Point(190, 106), Width = 200 };
            this.Controls.AddRange(new Control[] { TabPages });
            this.TabPages.Controls.AddRange(new Control[] { tabPageLoop, tabPageDiagonal, tabPageSemiDirect });
            this.tabPageLoop.Controls.AddRange(new Control[] { tabControl1, CreateLoop, CancelLoop });
            this.tabControl1.Controls.AddRange(new Control[] { tabPageGeneral, tabPageDC, tabPageParams });
            this.tabPageGeneral.Controls.AddRange(new Control[] { groupBox2, groupBox5 });
            this.groupBox5.Controls.AddRange(new Control[] { LPromptProfileView, label42, LProfileViewName, label44, LmrSlope, label43, LcrSlope });
            this.tabPageDC.Controls.AddRange(new Control[] { LoopDC, grpBoxDCFLoop, label31, designSpeedLoop });
            this.grpBoxDCFLoop.Controls.AddRange(new Control[] { FilePathLoop, BtnBrowseLoop });
            this.tabPageParams.Controls.AddRange(new Control[] { groupBox1, groupBoxSPL });
            this.groupBox1.Controls.AddRange(new Control[] { SelQuadrantLoop, OffInLoopDir, OffOutLoopDir, radioButton1, radioButton2, label3, CurveGroupTypeLoop, label2, LoopCurveRadius, label11, OffsetIn, label12, OffsetOut, label6, ConnOverlapInLoop, label5, ConnOverlapOutLoop });
            this.tabPageDiagonal.Controls.AddRange(new Control[] { General, CreateDigonal, CancelDiagonal });
            this.General.Controls.AddRange(new Control[] { tabPage1, tabPage2, tabPage3, tabPage4, tabPage5 });
            this.tabPage1.Controls.AddRange(new Control[] { groupBox3 });
            this.tabPage2.Controls.AddRange(new Control[] { DiagonalDC, grpBoxDCFDiagonal, label33, designSpeedDiagonal });
            this.grpBoxDCFDiagonal.Controls.AddRange(new Control[] { FilePathDiagonal, BtnBrowseDiagonal });
            this.tabPage3.Controls.AddRange(new Control[] { groupBox4 });
            this.groupBox4.Controls.AddRange(new Control[] { SelQuadrantDiagonal, OffInDirDiagonal, OffOutDirDiagonal, radioButton3, radioButton4, label21, DiagonalCurveGroupType, label22, CurveRadiusDiagonal, label18, OffsetInDiiagonal, label17, OffsetOutDiagonal, label23, ConnOverlapInDiagonal, label25, ConnOverlapOutDiagonal });
            this.tabPage4.Controls.AddRange(new Control[] { groupBoxSPD, groupBoxArc });
            this.tabPage5.Controls.AddRange(new Control[] { groupBox6 });
            this.groupBox6.Controls.AddRange(new Control[] { DPromptProfileView, label47, DProfileViewName, label46, DmrSlope, label45, DcrSlope });
            this.tabPageSemiDirect.Controls.AddRange(new Control[] { SemiDirectConn, groupBoxSemiGen, groupBoxSemiPara, groupBoxPVSEMI, CreateSemiDirect, SemiDirectCancel });
            this.groupBoxPVSEMI.Controls.AddRange(new Control[] { SemiDirProfView, label50, ProfileViewNameSD, label49, MRSSemi, label48, SRSSemi });
            this.groupBox2.Controls.AddRange(new Control[] { label1, LoopAlignmentName, label8, LoopAlignmentStyles, label30, LoopAlignLabelSet });
            this.groupBoxSPL.Controls.AddRange(new Control[] { label7, SpiralTypeLoop, label9, SpiralInLoop, label10, SpiralOutLoop });
            this.groupBox3.Controls.AddRange(new Control[] { label15, DiagonalAignmentName, label14, DiagonalAlignmentStyles, label32, DiagonalAlignLabelSet });
            this.groupBoxSPD.Controls.AddRange(new Control[] { label24, SpiralCurveTypeDiagoanal, label20, SpiralInDiagonal, label19, SpiralOutDiagonal });
            this.groupBoxArc.Controls.AddRange(new Control[] { label41, AIR, label40, AIL, label39, MAR, label38, AOR, label37, AOL });
            this.groupBoxSemiGen.Controls.AddRange(new Control[] { label29, SemiDirectAlignmentName, label34, alignmentStyleDC });
            this.groupBoxSemiPara.Controls.AddRange(new Control[] { label28, NoOfCurves, label27, Radius1, label26, Radius2, label4, Radius3 });
            this.Load += this.TrumphetInterchangeUI_Load;
            this.TabPages.SelectedIndexChanged += this.TabPages_SelectedIndexChanged;
            this.CreateLoop.Click += this.CreateLoop_Click;
            this.CancelLoop.Click += this.button2_Click;
            this.SelQuadrantLoop.Click += this.SelQuadrantLoop_Click;
            this.LPromptProfileView.Click += this.LPromptProfileView_Click;
            this.BtnBrowseLoop.Click += this.BtnBrowseLoop_Click;
            this.LoopDC.CheckedChanged += this.LoopDC_CheckedChanged;
            this.CurveGroupTypeLoop.SelectedIndexChanged += this.CurveGroupTypeLoop_SelectedIndexChanged;
            this.designSpeedLoop.TextChanged += this.designSpeedLoop_TextChanged;
            this.CreateDigonal.Click += this.CreateDigonal_Click_1;
            this.CancelDiagonal.Click += this.button5_Click;
            this.SelQuadrantDiagonal.Click += this.button6_Click;
            this.DPromptProfileView.Click += this.DPromptProfileView_Click;
            this.BtnBrowseDiagonal.Click += this.BtnBrowseDiagonal_Click;
            this.DiagonalDC.CheckedChanged += this.DiagonalDC_CheckedChanged;
            this.DiagonalCurveGroupType.SelectedIndexChanged += this.DiagonalCurveGroupType_SelectedIndexChanged;
            this.SemiDirectConn.Click += this.SemiDirectConn_Click;
            this.CreateSemiDirect.Click += this.CreateSemiDirect_Click;
            this.SemiDirectCancel.Click += this.button8_Click;
            this.SemiDirProfView.Click += this.SemiDirProfView_Click;
            this.groupBoxSemiGen.Enter += this.groupBoxSemiGen_Enter;
            this.groupBoxSemiPara.Enter += this.groupBoxSemiPara_Enter;
            this.groupBoxPVSEMI.Enter += this.groupBoxPVSEMI_Enter;
            this.Radius2.TextChanged += this.Radius2_TextChanged;
            this.LoopCurveRadius.KeyPress += this.LoopCurveRadius_KeyPress;
            this.OffsetOut.KeyPress += this.OffsetOut_KeyPress;
            this.OffsetIn.KeyPress += this.OffsetIn_KeyPress;
            this.ConnOverlapInLoop.KeyPress += this.ConnOverlapInLoop_KeyPress;
            this.ConnOverlapOutLoop.KeyPress += this.ConnOverlapOutLoop_KeyPress;
            this.SpiralInLoop.KeyPress += this.SpiralInLoop_KeyPress;
            this.SpiralOutLoop.KeyPress += this.SpiralOutLoop_KeyPress;
            this.CurveRadiusDiagonal.KeyPress += this.CurveRadiusDiagonal_KeyPress;
            this.OffsetInDiiagonal.KeyPress += this.OffsetInDiiagonal_KeyPress;
            this.OffsetOutDiagonal.KeyPress += this.OffsetOutDiagonal_KeyPress;
            this.ConnOverlapInDiagonal.KeyPress += this.ConnOverlapInDiagonal_KeyPress;
            this.ConnOverlapOutDiagonal.KeyPress += this.ConnOverlapOutDiagonal_KeyPress;
            this.SpiralInDiagonal.KeyPress += this.SpiralInDiagonal_KeyPress;
            this.SpiralOutDiagonal.KeyPress += this.SpiralOutDiagonal_KeyPress;
            this.NoOfCurves.KeyPress += this.NoOfCurves_KeyPress;
            this.Radius1.KeyPress += this.Radius1_KeyPress;
            this.Radius2.KeyPress += this.Radius2_KeyPress;
            this.Radius3.KeyPress += this.Radius3_KeyPress;
            this.designSpeedLoop.KeyPress += this.designSpeedLoop_KeyPress;
            this.designSpeedDiagonal.KeyPress += this.designSpeedDiagonal_KeyPress;
            this.AIR.KeyPress += this.AIR_KeyPress;
            this.AIL.KeyPress += this.AIL_KeyPress;
            this.MAR.KeyPress += this.MAR_KeyPress;
            this.AOR.KeyPress += this.AOR_KeyPress;
            this.AOL.KeyPress += this.AOL_KeyPress;
            this.DmrSlope.KeyPress += this.DmrSlope_KeyPress;
            this.DcrSlope.KeyPress += this.DcrSlope_KeyPress;
            this.LmrSlope.KeyPress += this.LmrSlope_KeyPress;
            this.LcrSlope.KeyPress += this.LcrSlope_KeyPress;
            this.MRSSemi.KeyPress += this.MRSSemi_KeyPress;
            this.SRSSemi.KeyPress += this.SRSSemi_KeyPress;
            this.Name = "CreateTrumphetInterchange";
            this.Text = "Trumpet Interchange";
            this.ClientSize = new Size(500, 512);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private Autodesk.Civil.ApplicationServices.CivilDocument civildoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
        private Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        private Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
        private Autodesk.AutoCAD.DatabaseServices.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
        private DiagonalQuadrants di = new DiagonalQuadrants(Inputs.firstAlign, Inputs.SecdAlign);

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
                // The alignments the command opened closed with its transaction, so they are
                // opened again by their ids.
                using Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction();
                Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Alignment;
                Inputs.firstAlign.StationOffset(Pt.X, Pt.Y, ref station, ref offset);
                Inputs.connectedAlignmentParams.IncomingParentAlignmentStation = station;
                Inputs.SecdAlign.StationOffset(Pt.X, Pt.Y, ref station, ref offset);
                Inputs.connectedAlignmentParams.OutgoingParentAlignmentStation = station;
            }
        }
    }
}
