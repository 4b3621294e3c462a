/*
 * Shows a settings page for assigning model elements to floors, then records which floors each
 * element belongs to. On load, the product type decides whether the MEP or the civil settings
 * control is shown. ConfirmOperation copies the civil control's settings into RevitModel and
 * initializes the floor manager. It then fills each RevitData's FloorBelongTable, which maps a
 * floor to a set of element integer ids, while a progress form tracks the work. Errors are
 * gathered per symbol entry and reported once at the end. Clicking the hidden-image label in
 * either settings control toggles the image panel and shifts its width between the control and the
 * content panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Revit2GFCControls.Public;
using Revit2GFCModel;
using ModelCheck;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCCore.ElementTransformation;
using Revit2GFCOperation;

namespace Revit2GFCControls.NavigationPage
{
    public partial class Step3 : UserControl
    {
        private string m_stepName = "构件楼层归属";


        public Step3()
        {
            InitializeComponent();
            this.Left = 3000;
            this.Top = 1000;
            this.BackColor = System.Drawing.Color.White;
            this.contentPanel.BackColor = System.Drawing.Color.White;
            this.imgPanel.BackColor = System.Drawing.Color.White;
            // Resizing repaints both panels, and every repaint of the image panel redraws its gray
            // border.
            this.SizeChanged += new EventHandler(Step3_SizeChanged);
            this.imgPanel.Paint += new PaintEventHandler(imgPanel_Paint);
            this.Load += new EventHandler(Step3_Load);
        }

        /// <summary>
        /// Only "GQI" shows the MEP control; "DORLETOR", "GGJ" and any other value show the civil
        /// control. Both controls are docked to fill the content panel, so whichever one is visible
        /// takes the whole area.
        /// </summary>
        public void Step3_Load(object sender, EventArgs e)
        {
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    controlMEP.Visible = true;
                    controlCivil.Visible = false;
                    break;
                case "DORLETOR":
                case "GGJ":
                    controlCivil.Visible = true;
                    controlMEP.Visible = false;
                    break;
                default:
                    controlCivil.Visible = true;
                    controlMEP.Visible = false;
                    break;
            }
            this.controlCivil.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlMEP.Dock = System.Windows.Forms.DockStyle.Fill;
            // Both controls share one handler, so the image panel toggles the same way whichever
            // control is visible.
            this.controlMEP.HiddenImageClick += new EventHandler(label_Click);
            this.controlCivil.HiddenImageClick += new EventHandler(label_Click);
        }
        public void DoShow()
        {
            this.Visible = true;
        }

        public void DoHidden()
        {
            this.Visible = false;
        } 

        /// <summary>
        /// Draws a gray left edge and bottom edge on the image panel. The bottom line sits at
        /// Height - 1 because that is the last visible pixel row.
        /// </summary>
        private void imgPanel_Paint(object sender, PaintEventArgs e)
        {
            Pen p = new Pen(System.Drawing.Color.Gray, 1.0f);
            e.Graphics.DrawLine(p, new System.Drawing.Point(0, 0), new System.Drawing.Point(0, this.imgPanel.Height));
            e.Graphics.DrawLine(p, new System.Drawing.Point(0, this.imgPanel.Height - 1), new System.Drawing.Point(this.imgPanel.Width, this.imgPanel.Height - 1));
        }

        /// <summary>
        /// Must run after RevitDataCollection and each ElementTransData are populated, since both
        /// are read here. The BreakByFloor and FloorBelongValue settings come from the civil
        /// control even when the MEP control is the one shown.
        /// </summary>
        public void ConfirmOperation()
        {
            RevitModel.Current().BreakByFloor = controlCivil.GetBreakByFloor();
            RevitModel.Current().FloorBelongValue = controlCivil.GetFloorSetting();
            RevitExport.FENSALIX.GFloorManager.Instance().Init(Revit2GFCModel.Floor.FloorModel.Current().GFloors);

            // Counts symbol-table entries, one per FamilyTag rather than one per element, because
            // the progress bar steps once per entry. For example, two data sets with 3 and 5 tags
            // give Max = 8.
            int totalCount = 0;
            foreach (RevitData revitdata in RevitModel.Current().RevitDataCollection)
            {
                foreach (var Element_ in revitdata.SymbolTable)
                {
                    totalCount++;
                }
            }

            List<string> failedMessages = new List<string>();
            ProgressBarForm progress = new ProgressBarForm();
            progress.Text = "楼层转化";
            progress.Max = totalCount;
            progress.Min = 0;
            progress.StartPosition = FormStartPosition.CenterScreen;
            progress.Show();
            // Both relationship builds run once, before any element is placed on a floor.
            ParentChildShip.Current().BuildParentChildShip(RevitModel.Current().RevitDataCollection);
            RevitController.BuildGQIRelationShip();
            foreach (RevitData revitdata in RevitModel.Current().RevitDataCollection)
            {
                // Clears earlier results so that confirming again does not keep ids from a
                // previous run.
                revitdata.FloorBelongTable.Clear();
                foreach (var Element_ in revitdata.SymbolTable)
                {
                    try
                    {
                        HashSet<Element> elements = Element_.Value;
                        FamilyTag tag = Element_.Key;

                        // GQI only: for tags whose simplified type is in NoProfessionElements,
                        // only the first element is inspected. The code looks for connected pipes
                        // through connectors first and falls back to body intersection when none
                        // are found. The first pipe's category is then copied onto the whole tag's
                        // transformation info.
                        if (RevitModel.Current().ProductType == "GQI")
                        {
                            if (revitdata.ElementTransData.ContainsKey(tag) &&
                                elements.Count > 0)
                            {
                                string GldType = revitdata.ElementTransData[tag].NormerixType;
                                string SimpleGldType = ElementTransformator.GetSimpleGldTypeName(GldType);
                                if (ElementTransformator.NoProfessionElements.Contains(SimpleGldType))
                                {
                                    HashSet<MEPCurve> pipes = new HashSet<MEPCurve>(ElementComparer.Comparer);
                                    HashSet<FamilyInstance> connectWith = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                                    HashSet<FamilyInstance> belongWith = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                                    EdoCommonOperation.GetConnectedEdoByConnector(revitdata, elements.First(), ref pipes, ref connectWith, ref belongWith);
                                    if (pipes.Count == 0)
                                    {
                                        EdoCommonOperation.GetConnectedEdoByBodyIntersect(revitdata, elements.First(), ref pipes, ref belongWith);
                                    }
                                    if (pipes.Count > 0)
                                    {
                                        FamilyTag associatedTag = RevitController.ElementType(pipes.First());
                                        ElementTransInfo info = revitdata.ElementTransData[tag];
                                        if (revitdata.ElementTransData.ContainsKey(associatedTag))
                                        {
                                            info.NormerixCategory = revitdata.ElementTransData[associatedTag].NormerixCategory;
                                            // Assigning the entry back stores the updated info
                                            // under the tag.
                                            revitdata.ElementTransData[tag] = info;
                                        }
                                    }
                                }
                            }
                        }
                        
                        // A GQI element is placed on exactly one floor. Other products can place
                        // an element on several floors returned by GetRanges, so an element
                        // spanning two floors is added to both sets. Each set is a HashSet, so the
                        // same element id is stored only once per floor.
                        foreach (Element element in elements)
                        {
                            switch (RevitModel.Current().ProductType)
                            {
                                case "GQI":
                                    Revit2GFCModel.Floor.GFloor floor = GfcFloorRangeManager.GetGQIFloor(element, revitdata);
                                    if (revitdata.FloorBelongTable.ContainsKey(floor))
                                    {
                                        revitdata.FloorBelongTable[floor].Add(element.Id.IntegerValue);
                                    }
                                    else
                                    {
                                        HashSet<int> idSet = new HashSet<int>();
                                        idSet.Add(element.Id.IntegerValue);
                                        revitdata.FloorBelongTable[floor] = idSet;
                                    }
                                    break;
                                case "DORLETOR":
                                case "GGJ":
                                case "GMP":
                                default:
                                    List<Revit2GFCModel.Floor.GFloor> floors = GfcFloorRangeManager.GetRanges(
                                        element, revitdata, RevitModel.Current().FloorBelongValue);
                                    foreach (Revit2GFCModel.Floor.GFloor floor_ in floors)
                                    {
                                        if (revitdata.FloorBelongTable.ContainsKey(floor_))
                                        {
                                            revitdata.FloorBelongTable[floor_].Add(element.Id.IntegerValue);
                                        }
                                        else
                                        {
                                            HashSet<int> idSet = new HashSet<int>();
                                            idSet.Add(element.Id.IntegerValue);
                                            revitdata.FloorBelongTable[floor_] = idSet;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception abandons the remaining elements of this tag only; the loop
                        // continues and the progress bar still advances.
                        failedMessages.Add(ex.Message);
                    }
                    progress.Step(1);
                }

                // Every floor known to the floor manager gets an entry, with an empty set when no
                // element belongs to it, so the table has a key for each floor.
                foreach (Revit2GFCModel.Floor.GFloor floor in RevitExport.FENSALIX.GFloorManager.Instance().GFloors)
                {
                    if (!revitdata.FloorBelongTable.ContainsKey(floor))
                    {
                        revitdata.FloorBelongTable[floor] = new HashSet<int>();
                    }
                }
            }
            progress.Close();
            // Repeated messages are collapsed with Distinct and shown one per line, with the step
            // name as the caption.
            if (failedMessages.Count > 0)
            {
                System.Windows.Forms.MessageBox.Show("部分构件楼层归属失败：" + Environment.NewLine +
                    string.Join(Environment.NewLine, failedMessages.Distinct().ToArray()), m_stepName);
            }
        }

        /// <summary>
        /// Leaves the model unchanged.
        /// </summary>
        public void CancelOperation()
        {

        }

        /// <summary>
        /// Hiding the image panel shrinks the control by the panel's width and widens the content
        /// panel by the same amount. Showing the panel reverses both changes, so toggling twice
        /// returns to the starting widths.
        /// </summary>
        private void label_Click(object sender, EventArgs e)
        {
            bool isShow = imgPanel.Visible;
            if (isShow)
            {
                imgPanel.Visible = false;
                this.Width -= imgPanel.Width;
                this.contentPanel.Width += imgPanel.Width;
            }
            else
            {
                imgPanel.Visible = true;
                this.Width += imgPanel.Width;
                this.contentPanel.Width -= imgPanel.Width;
            }
        }

        /// <summary>
        /// Forces both panels to repaint so the border drawn in imgPanel_Paint follows the new
        /// size.
        /// </summary>
        private void Step3_SizeChanged(object sender, EventArgs e)
        {
            contentPanel.Refresh();
            imgPanel.Refresh();
        }
    }
}
