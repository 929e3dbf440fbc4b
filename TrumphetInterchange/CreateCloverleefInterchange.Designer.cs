using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.EditorInput;

namespace TrumphetInterchange
{
    public partial class CreateCloverleefInterchange : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl TabPages;
        private System.Windows.Forms.TabPage tabPageLoops;
        private System.Windows.Forms.TabPage tabPageOuter;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox LoopAlignmentName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox LoopCurveRadius;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox OffsetIn;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox OffsetOut;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox designSpeedLoop;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button SelQuadrant1;
        private System.Windows.Forms.Button SelQuadrant2;
        private System.Windows.Forms.Button SelQuadrant3;
        private System.Windows.Forms.Button SelQuadrant4;
        private System.Windows.Forms.Button CreateLoops;
        private System.Windows.Forms.Button CancelLoops;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox OC1;
        private System.Windows.Forms.CheckBox OC2;
        private System.Windows.Forms.CheckBox OC3;
        private System.Windows.Forms.CheckBox OC4;
        private System.Windows.Forms.Button OuterConnection;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox OCAlignmentName;
        private System.Windows.Forms.Button CreateOC;
        private System.Windows.Forms.Button CancelOC;

        private Autodesk.Civil.ApplicationServices.CivilDocument civildoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
        private Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        private Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
        private Autodesk.AutoCAD.DatabaseServices.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

        private System.ComponentModel.IContainer components = null;

        public CreateCloverleefInterchange()
        {
            InitializeComponent();

            if (Inputs.SelectedTab == 1)
            {
                this.TabPages.SelectedTab = this.tabPageLoops;
            }
            else if (Inputs.SelectedTab == 2)
            {
                this.TabPages.SelectedTab = this.tabPageOuter;
            }
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.TabPages = new TabControl { Name = "TabPages", Location = new Point(6, 6), Size = new Size(448, 400) };
            this.tabPageLoops = new TabPage { Name = "tabPageLoops", Text = "Loops" };
            this.tabPageOuter = new TabPage { Name = "tabPageOuter", Text = "Outer connection" };
            this.groupBox1 = new GroupBox { Name = "groupBox1", Text = "Loop", Location = new Point(6, 6), Size = new Size(426, 166) };
            this.label1 = new Label { Name = "label1", Text = "Alignment name", Location = new Point(10, 25), AutoSize = true };
            this.LoopAlignmentName = new TextBox { Name = "LoopAlignmentName", Location = new Point(190, 22), Width = 200 };
            this.label2 = new Label { Name = "label2", Text = "Curve radius", Location = new Point(10, 53), AutoSize = true };
            this.LoopCurveRadius = new TextBox { Name = "LoopCurveRadius", Location = new Point(190, 50), Width = 200 };
            this.label3 = new Label { Name = "label3", Text = "Offset in", Location = new Point(10, 81), AutoSize = true };
            this.OffsetIn = new TextBox { Name = "OffsetIn", Location = new Point(190, 78), Width = 200 };
            this.label4 = new Label { Name = "label4", Text = "Offset out", Location = new Point(10, 109), AutoSize = true };
            this.OffsetOut = new TextBox { Name = "OffsetOut", Location = new Point(190, 106), Width = 200 };
            this.label5 = new Label { Name = "label5", Text = "Design speed", Location = new Point(10, 137), AutoSize = true };
            this.designSpeedLoop = new TextBox { Name = "designSpeedLoop", Location = new Point(190, 134), Width = 200 };
            this.groupBox2 = new GroupBox { Name = "groupBox2", Text = "Quadrants", Location = new Point(6, 178), Size = new Size(426, 56) };
            this.SelQuadrant1 = new Button { Name = "SelQuadrant1", Text = "Quadrant 1", Location = new Point(10, 20), Size = new Size(96, 26) };
            this.SelQuadrant2 = new Button { Name = "SelQuadrant2", Text = "Quadrant 2", Location = new Point(112, 20), Size = new Size(96, 26) };
            this.SelQuadrant3 = new Button { Name = "SelQuadrant3", Text = "Quadrant 3", Location = new Point(214, 20), Size = new Size(96, 26) };
            this.SelQuadrant4 = new Button { Name = "SelQuadrant4", Text = "Quadrant 4", Location = new Point(316, 20), Size = new Size(96, 26) };
            this.CreateLoops = new Button { Name = "CreateLoops", Text = "Create", Location = new Point(262, 240), Size = new Size(80, 26) };
            this.CancelLoops = new Button { Name = "CancelLoops", Text = "Cancel", Location = new Point(352, 240), Size = new Size(80, 26) };
            this.groupBox3 = new GroupBox { Name = "groupBox3", Text = "Outer connections", Location = new Point(6, 276), Size = new Size(426, 86) };
            this.OC1 = new CheckBox { Name = "OC1", Text = "Quadrant 1", Location = new Point(10, 20), Size = new Size(96, 24) };
            this.OC2 = new CheckBox { Name = "OC2", Text = "Quadrant 2", Location = new Point(112, 20), Size = new Size(96, 24) };
            this.OC3 = new CheckBox { Name = "OC3", Text = "Quadrant 3", Location = new Point(214, 20), Size = new Size(96, 24) };
            this.OC4 = new CheckBox { Name = "OC4", Text = "Quadrant 4", Location = new Point(316, 20), Size = new Size(96, 24) };
            this.OuterConnection = new Button { Name = "OuterConnection", Text = "Draw outer connections", Location = new Point(232, 50), Size = new Size(180, 26) };
            this.label6 = new Label { Name = "label6", Text = "Alignment name", Location = new Point(10, 17), AutoSize = true };
            this.OCAlignmentName = new TextBox { Name = "OCAlignmentName", Location = new Point(190, 14), Width = 200 };
            this.CreateOC = new Button { Name = "CreateOC", Text = "Create", Location = new Point(262, 50), Size = new Size(80, 26) };
            this.CancelOC = new Button { Name = "CancelOC", Text = "Cancel", Location = new Point(352, 50), Size = new Size(80, 26) };
            this.TabPages.Controls.AddRange(new Control[] { tabPageLoops, tabPageOuter });
            this.tabPageLoops.Controls.AddRange(new Control[] { groupBox1, groupBox2, CreateLoops, CancelLoops, groupBox3 });
            this.groupBox1.Controls.AddRange(new Control[] { label1, LoopAlignmentName, label2, LoopCurveRadius, label3, OffsetIn, label4, OffsetOut, label5, designSpeedLoop });
            this.groupBox2.Controls.AddRange(new Control[] { SelQuadrant1, SelQuadrant2, SelQuadrant3, SelQuadrant4 });
            this.groupBox3.Controls.AddRange(new Control[] { OC1, OC2, OC3, OC4, OuterConnection });
            this.tabPageOuter.Controls.AddRange(new Control[] { label6, OCAlignmentName, CreateOC, CancelOC });
            this.Controls.Add(this.TabPages);
            this.Load += this.CloverleefInterchangeUI_Load;
            this.SelQuadrant1.Click += this.SelQuadrant1_Click;
            this.SelQuadrant2.Click += this.SelQuadrant2_Click;
            this.SelQuadrant3.Click += this.SelQuadrant3_Click;
            this.SelQuadrant4.Click += this.SelQuadrant4_Click;
            this.CreateLoops.Click += this.CreateLoops_Click;
            this.CancelLoops.Click += this.CancelLoops_Click;
            this.OuterConnection.Click += this.OuterConnection_Click;
            this.CreateOC.Click += this.CreateOC_Click;
            this.CancelOC.Click += this.CancelOC_Click;
            foreach (TextBox box in new[] { LoopCurveRadius, OffsetIn, OffsetOut, designSpeedLoop })
                box.KeyPress += TrumphetDesign.AllowOnlyNumDeci;
            this.Name = "CreateCloverleefInterchange";
            this.Text = "Cloverleaf Interchange";
            this.ClientSize = new Size(460, 412);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
