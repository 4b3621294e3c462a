/*
 * Runs a four-page export wizard: project overview, floor conversion, element conversion and
 * element-to-floor assignment, each a user control stacked at the same spot in contentPanel and
 * shown one at a time. The field index holds the current page (0 to 3). The Previous and Next
 * buttons move it by one, and the navigation radio buttons jump to a page through ChangeStep; each
 * move sets control visibility and then calls step0–step3, which set the title, radio highlight
 * and button state. RevitModel.Current().ProductType picks which page-0 and page-2 controls are
 * used: the GQI pair for "GQI", the GMP pair for any other value. Page-0 InfoValidation and page-1
 * FirstFloorValidation block forward moves, closeSubFrm closes forms opened from page 2 before
 * leaving it, and Finish saves the settings and closes the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Revit2GFCModel;
using Revit2GFCControls.ElementVisibility;
using Revit2GFCCore;

namespace Revit2GFCControls.NavigationPage
{
    public partial class WizardFrom : System.Windows.Forms.Form
    {
        /// <summary>
        /// Current page, 0 to 3. step0 disables preBtn and step3 disables m_nextBtn, so the two
        /// buttons cannot move index below 0 or above 3. ChangeStep sets it directly after a radio
        /// click.
        /// </summary>
        int index = 0;
       /// <summary>
       /// InitializeComponent must run first because it creates the step controls that init() and
       /// step0 show and hide. The form therefore opens on the overview page with index 0.
       /// </summary>
       public WizardFrom()
        {
            InitializeComponent();
            // Keeps the wizard from getting its own taskbar entry.
            this.ShowInTaskbar = false;
            this.FormClosed+=new FormClosedEventHandler(WizardFrom_FormClosed);
            init();
            // The navigation background image is loaded from the Image folder under
            // Global.Current().WorkPath. Image.FromFile throws if the file is missing, which makes
            // the constructor fail.
            string imgPath = Global.Current().WorkPath
                  + "\\Image\\导航图片.jpg";
            m_navigationPanel.BackgroundImage = Image.FromFile(imgPath); 
            m_navigationPanel.BackgroundImageLayout = ImageLayout.Zoom;
        }

        /// <summary>
        /// step0工程概况
        /// </summary>
        private void step0()
        {
            // Only the product type "GGJ" gets the GSM title prefix; every other type gets GFC.
            // The same rule is repeated in step1–step3.
            if (RevitModel.Current().ProductType.Equals("GGJ"))
            {
                this.Text = "导出GSM-工程概况";
            }
            else
            {
                this.Text = "导出GFC-工程概况";
            }
            // "GQI" uses its own page-0 and page-2 controls. "DORLETOR", "GGJ", "GMP" and any
            // unlisted value fall through to the GMP controls, so each product only touches one
            // pair.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    controlStep0_GQI.DoShow();
                    controlStep2_GQI.DoHidden();
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    controlStep0_GMP.DoShow();
                    controlStep2_GMP.DoHidden();
                    break;
            }
            // The floor page and the assignment page are single controls shared by all product
            // types.
            controlStep1.DoHidden();
            controlStep3.DoHidden();
            // Setting Checked from code selects the radio without raising its Click event, so this
            // does not re-enter the radio handlers.
            m_projectAtrriRB.Checked = true;
            SetRadioColor("工程概况");
            // Page 0 is the first page, so Previous is disabled here and enabled again by every
            // other step method.
            preBtn.Enabled = false;
            m_nextBtn.Enabled = true;
        }

        /// <summary>
        /// Colors the radio whose text matches with the darker selected blue (15,49,110) and the
        /// other three with (25,67,92). Text that matches no case leaves all four colors unchanged.
        /// The cases must match the Text values set in the designer.
        /// </summary>
        private void SetRadioColor(string text)
        {
            Color orColor = Color.FromArgb(25, 67, 92);
            Color seColor = Color.FromArgb(15, 49, 110);
            
            switch (text)
            {
                case "工程概况":
                   m_projectAtrriRB.ForeColor = seColor;
                   m_floorTransRB.ForeColor = orColor;
                   m_elementTransRB.ForeColor = orColor;
                   m_elementFloorSetRB.ForeColor = orColor;
                    break;
                case "楼层转化":
                    m_projectAtrriRB.ForeColor =orColor;
                    m_floorTransRB.ForeColor =seColor;
                    m_elementTransRB.ForeColor = orColor;
                    m_elementFloorSetRB.ForeColor = orColor;
                    break;
                case "构件转化":
                    m_projectAtrriRB.ForeColor = orColor;
                    m_floorTransRB.ForeColor = orColor;
                    m_elementTransRB.ForeColor = seColor;
                    m_elementFloorSetRB.ForeColor = orColor;
                    break;
                case "构件楼层归属":
                    m_projectAtrriRB.ForeColor = orColor;
                    m_floorTransRB.ForeColor = orColor;
                    m_elementTransRB.ForeColor = orColor;
                    m_elementFloorSetRB.ForeColor = seColor;
                    break;
            }
        }

        /// <summary>
        /// step1楼层转化
        /// </summary>
        private void step1()
        {
            // Hides both page-0 and page-2 controls of the active product and shows the shared
            // floor page. Both navigation buttons are enabled because there is a page before and
            // after.
            if (RevitModel.Current().ProductType.Equals("GGJ"))
            {
                this.Text = "导出GSM-楼层转化";
            }
            else
            {
                this.Text = "导出GFC-楼层转化";
            }
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    controlStep0_GQI.DoHidden();
                    controlStep2_GQI.DoHidden();
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    controlStep0_GMP.DoHidden();
                    controlStep2_GMP.DoHidden();
                    break;
            }
            
            controlStep1.DoShow();
            controlStep3.DoHidden();
            m_floorTransRB.Checked = true;
            SetRadioColor("楼层转化");
            preBtn.Enabled = true;
            m_nextBtn.Enabled = true;
        }

        /// <summary>
        /// step2构件转化
        /// </summary>
        private void step2()
        {
            // Shows the active product's element-conversion control. The forms it may open are
            // closed by closeSubFrm whenever the user leaves this page.
            if (RevitModel.Current().ProductType.Equals("GGJ"))
            {
                this.Text = "导出GSM-构件转化";
            }
            else
            {
                this.Text = "导出GFC-构件转化";
            }
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    controlStep0_GQI.DoHidden();
                    controlStep2_GQI.DoShow();
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    controlStep0_GMP.DoHidden();
                    controlStep2_GMP.DoShow();
                    break;
            }

            controlStep1.DoHidden();
            controlStep3.DoHidden();
            SetRadioColor("构件转化");
            m_elementTransRB.Checked = true;
            preBtn.Enabled = true;
            m_nextBtn.Enabled = true;
        }

        /// <summary>
        /// step3构件楼层归属
        /// </summary>
        private void step3()
        {
            // This is the last page, so Next is disabled; the wizard can only finish from here
            // through exportBtn.
            if (RevitModel.Current().ProductType.Equals("GGJ"))
            {
                this.Text = "导出GSM-构件楼层归属";
            }
            else
            {
                this.Text = "导出GFC-构件楼层归属";
            }
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    controlStep0_GQI.DoHidden();
                    controlStep2_GQI.DoHidden();
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    controlStep0_GMP.DoHidden();
                    controlStep2_GMP.DoHidden();
                    break;
            }
            controlStep1.DoHidden();
            controlStep3.DoShow();
            
            m_elementFloorSetRB.Checked = true;
            SetRadioColor("构件楼层归属");
            preBtn.Enabled = true;
            m_nextBtn.Enabled = false;
        }

        /// <summary>
        /// Works in two passes. For any target except the overview, it first commits the page-0
        /// input with ProjectInfoSetting. It then sets visibility for the target, calls the
        /// matching step method and updates index. For example, clicking the floor radio from page
        /// 0 runs ProjectInfoSetting, then IsSelectionChanged, shows controlStep1, calls step1 and
        /// sets index to 1.
        /// </summary>
        public void ChangeStep(RadioButton rbtn)
        {
            // A radio text with no case still reaches this default branch and runs
            // ProjectInfoSetting, but it matches nothing in the second switch, so index and
            // visibility stay as they were.
            switch (rbtn.Text)
            {
                case "工程概况":
                    break;
                default:
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.ProjectInfoSetting();
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.ProjectInfoSetting();
                            break;               
                    }
                    break;
            }
            // Visibility is set directly here, and the step method called afterwards also runs
            // DoShow/DoHidden on the same controls.
            switch (rbtn.Text)
            {
                case "工程概况":                 
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.Visible = true;
                            controlStep2_GQI.Visible = false;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.Visible = true;
                            controlStep2_GMP.Visible = false;
                            break;               
                    }
                    controlStep1.Visible = false;
                    controlStep3.Visible = false;
                    step0();
                    // index is assigned only after the step method runs, so it always names the
                    // page now on screen.
                    index = 0;
                    break;
                case "楼层转化":
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            // IsSelectionChanged is called on the page-0 control when moving to
                            // the floor or element pages, but not when moving to the assignment
                            // page.
                            controlStep0_GQI.IsSelectionChanged();
                            controlStep0_GQI.Visible = false;
                            controlStep2_GQI.Visible = false;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.IsSelectionChanged();
                            controlStep0_GMP.Visible = false;
                            controlStep2_GMP.Visible = false;
                            break;               
                    }
                    controlStep1.Visible = true;
                    controlStep3.Visible = false;
                    step1();
                    index = 1;
                    break;
                case "构件转化":
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.IsSelectionChanged();
                            controlStep0_GQI.Visible = false;
                            controlStep2_GQI.Visible = true;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.IsSelectionChanged();
                            controlStep0_GMP.Visible = false;
                            controlStep2_GMP.Visible = true;
                            break;               
                    }
                    controlStep1.Visible = false;
                    controlStep3.Visible = false;
                    step2();
                    index = 2;
                    break;
                case "构件楼层归属":
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.Visible = false;
                            controlStep2_GQI.Visible = false;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.Visible = false;
                            controlStep2_GMP.Visible = false;
                            break;               
                    }
                    controlStep1.Visible = false;
                    controlStep3.Visible = true;
                    step3();
                    index = 3;
                    break;
            }

        }


        /// <summary>
        /// 初始化
        /// </summary>
        private void init()
        {
            // The form opens on the overview page; index already starts at 0 to match.
            step0();  
        }

        /// <summary>
        /// 关闭转化跟踪和构件消隐页面
        /// </summary>
        private void closeSubFrm()
        {
            // Closes the TFForm and BMForm of the active product's page-2 control, but only those
            // that are not null. The outer test only skips the work when both are null. This runs
            // before leaving page 2, on Finish, on Cancel and in FormClosing.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    if (controlStep2_GQI.TFForm != null || controlStep2_GQI.BMForm != null)
                    {
                        if (controlStep2_GQI.TFForm != null)
                            controlStep2_GQI.TFForm.Close();
                        if (controlStep2_GQI.BMForm != null)
                            controlStep2_GQI.BMForm.Close();
                    }
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":                  
                default:
                    if (controlStep2_GMP.TFForm != null || controlStep2_GMP.BMForm != null)
                    {
                        if (controlStep2_GMP.TFForm != null)
                            controlStep2_GMP.TFForm.Close();
                        if (controlStep2_GMP.BMForm != null)
                            controlStep2_GMP.BMForm.Close();
                    }
                    break;
            }
          
        }

        private void preBtn_Click(object sender, EventArgs e)
        {
            // Leaving page 2 closes its sub-forms before the page is hidden.
            if (index == 2)
            {
                closeSubFrm();
            }
            // Going back needs no validation. For example, index 3 becomes 2, the page-2 control
            // of the product is shown and step2 runs. There is no case for -1 because step0
            // disables this button at index 0.
            index--;
           switch (index)
            {
                case 0:
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.Visible = true;
                            controlStep2_GQI.Visible = false;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.Visible = true;
                            controlStep2_GMP.Visible = false;
                            break;           
                    }
                    controlStep1.Visible = false;
                    controlStep3.Visible = false;
                    step0();
                    break;
                case 1:
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.Visible = false;
                            controlStep2_GQI.Visible = false;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.Visible = false;
                            controlStep2_GMP.Visible = false;
                            break;           
                    }
                    controlStep1.Visible = true;
                    controlStep3.Visible = false;
                    step1();
                    break;
                case 2:
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.Visible = false;
                            controlStep2_GQI.Visible = true;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.Visible = false;
                            controlStep2_GMP.Visible = true;
                            break;            
                    }
                    controlStep1.Visible = false;
                    controlStep3.Visible = false;
                    step2();
                    break;
            }
        }

        private void nextBtn_Click(object sender, EventArgs e)
        {
            // The page-0 input is checked on every Next press, whatever the current page. A
            // failure returns before index changes. ProjectInfoSetting only commits the input when
            // leaving page 0.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                  if( !controlStep0_GQI.InfoValidation())
                  {
                      return;
                  }
                    if (index == 0)
                    {
                        controlStep0_GQI.ProjectInfoSetting();
                    }
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                  if( !controlStep0_GMP.InfoValidation())
                  {
                      return;
                  }
                    if (index == 0)
                    {
                        controlStep0_GMP.ProjectInfoSetting();
                    }
                    break;
            }
            // Leaving the floor page requires FirstFloorValidation to pass; otherwise the wizard
            // stays on page 1.
            if (index == 1 && !controlStep1.FirstFloorValidation())
            {
                return;
            }
            if (index == 2)
            {
                closeSubFrm();
            }
            // For example, from index 1 with valid input, index becomes 2, the product's page-2
            // control is shown and step2 runs. Index 3 has no case because step3 disables this
            // button.
            index++;
            switch (index)
            {
                case 1:
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            // Only the move from page 0 to page 1 calls IsSelectionChanged on the
                            // page-0 control.
                            controlStep0_GQI.IsSelectionChanged();
                            controlStep0_GQI.Visible = false;
                            controlStep2_GQI.Visible = false;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.IsSelectionChanged();
                            controlStep0_GMP.Visible = false;
                            controlStep2_GMP.Visible = false;
                            break;             
                    }
                    controlStep1.Visible = true;
                    controlStep3.Visible = false;
                    step1();
                    break;
                case 2:
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.Visible = false;
                            controlStep2_GQI.Visible = true;
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.Visible = false;
                            controlStep2_GMP.Visible = true;
                            break;          
                    }
                    controlStep1.Visible = false;
                    controlStep3.Visible = false;
                    step2();
                    break;
                case 3:
                    switch (RevitModel.Current().ProductType)
                    {
                        case "GQI":
                            controlStep0_GQI.Visible = false;
                            controlStep2_GQI.Visible = false;                            
                            break;
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                        default:
                            controlStep0_GMP.Visible = false;
                            controlStep2_GMP.Visible = false;            
                            break;
                    }
                    controlStep1.Visible = false;
                    controlStep3.Visible = true;
                    step3();
                    break;
            }
        }

        private void exportBtn_Click(object sender, EventArgs e)
        {
            // Sub-forms are closed before validation, so they are closed even if a failed check
            // below keeps the wizard open.
            closeSubFrm();
            // Finish repeats the page-0 check whatever page is showing. A failure returns with the
            // form still open and index unchanged.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    if (!controlStep0_GQI.InfoValidation())
                    {
                        return;
                    }
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                   if( !controlStep0_GMP.InfoValidation())
                   {
                       return;
                   } 
                   break;
            }
            // The page-0 input is committed before the floor check, so a failed floor check leaves
            // the new project settings applied but stops before the element export data is
            // gathered.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    controlStep0_GQI.ProjectInfoSetting();
                    if (!controlStep1.FirstFloorValidation())
                    {
                        return;
                    }
                    // Gathers the elements to export from the page-2 control, then clears its
                    // changed-element list.
                    controlStep2_GQI.ObtainExportElement();
                    controlStep2_GQI.ClearChangedElements();
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    controlStep0_GMP.ProjectInfoSetting();
                    if (!controlStep1.FirstFloorValidation())
                    {
                        return;
                    }
                    controlStep2_GMP.ObtainExportElement();
                    controlStep2_GMP.ClearChangedElements();
                    break;
            }
            
            // Only after every check has passed are the assignment page confirmed, the project
            // flags reset and the project information written to the document's extension storage.
            controlStep3.ConfirmOperation();  
            RevitModel.Current().IsFirstSetProject = false;//设置项目信息已经不是首次了
              //完成导出之后，更改文档中有项目信息被修改的存储为已修改
            RevitModel.Current().DocumentChanged = false;

            //更改项目信息，写入扩展存储中
            RevitModel.Current().DocStorager.WriteUniversalExtendData();
            // The pair of code strings sent to GetTransTrackingInfo depends on the page the user
            // finished from. For example, finishing from page 3 sends "20703" and "20705".
            bool isUserTracking = true;
            if (isUserTracking)
            {
                switch (index)
                {
                    case 0:
                        controlStep2_GMP.GetTransTrackingInfo("20208", "20210");
                        break;
                    case 1:
                        controlStep2_GMP.GetTransTrackingInfo("20307", "20309");
                        break;
                    case 2:
                        controlStep2_GMP.GetTransTrackingInfo("20410", "20412");
                        break;
                    case 3:
                        controlStep2_GMP.GetTransTrackingInfo("20703", "20705");
                        break;
                }
            }

            // Close raises FormClosing and FormClosed, which close the sub-forms and delete the
            // preview view. The statements after Close still run once it returns.
            this.DialogResult = DialogResult.OK;
            this.Close();

            // After a successful finish, the export, model-check and element-visibility menu items
            // are enabled and marked as set, and the element visibility page reloads its data.
            MenuData.ExportBtn.Item.Enabled = true;
            MenuData.ExportBtn.IsSetted = true;
            MenuData.ModelCheckBtn.Item.Enabled = true;
            MenuData.ModelCheckBtn.IsSetted = true;
            MenuData.ElementVisibilityBtn.Item.Enabled = true;
            MenuData.ElementVisibilityBtn.IsSetted = true;
            ElementVisibilityPage.Current().UpLoad(true);
            ElementVisibilityPage.Current().LoadData();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // The current page index is sent with the cancel tracking call before the form closes.
            UserTrackingAction.GetInstance().SendNavigationTracking(index);
            closeSubFrm();
            // Cancel skips every validation and saves nothing; the caller sees
            // DialogResult.Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void WizardFrom_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close path (Finish, Cancel or the title-bar button) and removes the
            // preview view held by the active product's page-2 control.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    controlStep2_GQI.DeletePreviewView();
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    controlStep2_GMP.DeletePreviewView();
                    break;
            }
        }

        private void m_projectAtrriRB_Click(object sender, EventArgs e)
        {
            // Going back to the overview from page 1 still requires a valid first floor. On
            // failure the floor radio is checked again so the selection matches the page still
            // showing.
            if (index == 1 && !controlStep1.FirstFloorValidation())
            {
                m_floorTransRB.Checked = true;
                return;
            }
            closeSubFrm();
            RadioButton rb = sender as RadioButton;
            ChangeStep(rb);
            SetRadioColor("工程概况");
        }
        /// <summary>
        /// 楼层转化按钮被点击时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_floorTransRB_Click(object sender, EventArgs e)
        {
            // The floor page can only be reached after page-0 input passes InfoValidation. On
            // failure the overview radio is checked again and nothing else changes.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    if (!controlStep0_GQI.InfoValidation())
                    {
                        //第一页未完成时，返回首页
                        m_projectAtrriRB.Checked = true;
                        return;
                    }
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    if (!controlStep0_GMP.InfoValidation())
                    {
                        //第一页未完成时，返回首页
                        m_projectAtrriRB.Checked = true;
                        return;
                    }
                    break;
            }
            // There is no floor validation here because the target is the floor page itself.
            closeSubFrm();
            RadioButton rb = sender as RadioButton;
            ChangeStep(rb);
            SetRadioColor("楼层转化");
        }
        /// <summary>
        /// 构件转化按钮被点击时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_elementTransRB_Click(object sender, EventArgs e)
        {
            // The element page needs valid page-0 input and, when coming from page 1, a valid
            // first floor. Each failure re-checks the radio of the page whose input failed.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    if (!controlStep0_GQI.InfoValidation())
                    {
                        //第一页未完成时，返回首页
                        m_projectAtrriRB.Checked = true;
                        return;
                    }
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    if (!controlStep0_GMP.InfoValidation())
                    {
                        //第一页未完成时，返回首页
                        m_projectAtrriRB.Checked = true;
                        return;
                    }
                    break;
            }
            if (index == 1 && !controlStep1.FirstFloorValidation())
            {
                m_floorTransRB.Checked = true;
                return;
            }
            // This handler does not call closeSubFrm, so clicking this radio while already on page
            // 2 leaves that page's sub-forms open.
            RadioButton rb = sender as RadioButton;
            ChangeStep(rb);
            SetRadioColor("构件转化");
        }
        /// <summary>
        /// 构件楼层划分按钮被点击时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_elementFloorSetRB_Click(object sender, EventArgs e)
        {
            // Same gates as the element-conversion radio. Sub-forms from page 2 are then closed
            // before the wizard switches to the assignment page.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    if (!controlStep0_GQI.InfoValidation())
                    {
                        //第一页未完成时，返回首页
                        m_projectAtrriRB.Checked = true;
                        return;
                    }
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    if (!controlStep0_GMP.InfoValidation())
                    {
                        //第一页未完成时，返回首页
                        m_projectAtrriRB.Checked = true;
                        return;
                    }
                    break;
            }
            if (index == 1 && !controlStep1.FirstFloorValidation())
            {
                m_floorTransRB.Checked = true;
                return;
            }
            closeSubFrm();
            RadioButton rb = sender as RadioButton;
            ChangeStep(rb);
            SetRadioColor("构件楼层归属");
        }
        /// <summary>
        /// Closes the page-2 sub-forms on every close path, including the title-bar button, before
        /// FormClosed deletes the preview view.
        /// </summary>
        private void WizardFrom_FormClosing(object sender, FormClosingEventArgs e)
        {
            closeSubFrm();
        }


    }
}
