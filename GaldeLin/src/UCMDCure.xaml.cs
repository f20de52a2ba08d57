/*
 * Shows and edits one XMDCure visit record in text fields. SetObject stores the cure, and
 * ShowPatientCureUI fills every field from it. That method also looks up the patient by the cure's
 * ID and the doctor name by Doctor_IDX, and loads the image and video lists for the two player
 * controls. editMode decides whether the drug text appears read-only or in the AvalonEdit editor.
 * SaveFromUI reads the fields back into the same aXMDCure object and rebuilds the drug links from
 * the editor text. SaveMDCureUI then stores the cure through BPXMDCureMgr, as a new record when
 * iopt is 1.
 */
using Com.Torvilio.TCMLibrary;
using ICSharpCode.AvalonEdit;
using GaldeLin.CoreBT;
using GaldeLin.CoreVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace GaldeLin
{
    /// <summary>
    /// Interaction logic for UCMDCure.xaml
    /// </summary>
    public partial class UCMDCure : UserControl
    {
        #region Public Variables

        /// <summary>
        /// The cure being shown. SaveFromUI writes back into this same object and creates one when
        /// it is null.
        /// </summary>
        public XMDCure aXMDCure = null;

        /// <summary>
        /// Both media lists are null while no cure is shown.
        /// </summary>
        public List<XMDCureImage> aImageList = null;

        public List<XMDCureVideo> aVideoList = null;

        public XMDPatient aXMDPatient = null;

        /// <summary>
        /// When true the drug text is edited in ucAvalonEditor; when false it is shown in the
        /// clickable tbDrug.
        /// </summary>
        public bool editMode = false;

        #endregion

        #region Initialization

        public UCMDCure()
        {
            WHelper.XSupport_LogInfo("UCMDCure", "Starting");
            InitializeComponent();
            ShowStaticTextStr();
        }

        /// <summary>
        /// Clicks on tbDrug are routed to the main window's handler. This is wired in
        /// UserControl_Loaded rather than in the constructor.
        /// </summary>
        public void SetActionTextAction()
        {
            tbDrug.pActionLeftMouseUp = new ActionText.ActionLeftMouseUp(MainWindow.tp.ActionTextAction);
        }
        #endregion

        #region Action Functions

        public void SetObject(XMDCure _cure)
        {
            aXMDCure = _cure;
            ShowPatientCureUI(aXMDCure);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetActionTextAction();
        }

        #endregion

        #region UI Interface



        public void ShowPatientCureUI(XMDCure aCure)
        {
            // tbDrugT is collapsed in both modes.
            if (editMode)
            {
                tbDrug.Visibility = Visibility.Collapsed;
                tbDrugT.Visibility = Visibility.Collapsed;
                ucAvalonEditor.Visibility = Visibility.Visible;
            }
            else
            {
                tbDrugT.Visibility = Visibility.Collapsed;
                ucAvalonEditor.Visibility = Visibility.Collapsed;
                tbDrug.Visibility = Visibility.Visible;
            }
            // The cure's ID is the key passed to the patient lookup.
            aXMDPatient = aCure != null ? BPXMDPatientMgr.FindByID(aCure.ID) : null;
            if (aCure == null)
            {
                tbIDXCure.Text = "";
                tbPatient.Text = "";
                tbIDCure.Text = "";
                tbVisitDate.Text = "";
                tbSeq.Text = "";
                tbMainApply.Text = "";
                tbHistory.Text = "";
                tbPhysicalExam.Text = "";
                tbTongue.Text = "";
                tbPulse.Text = "";
                tbAllergy.Text = "";
                tbChemCheck.Text = "";
                tbSymptom.Text = "";
                tbCurePlan.Text = "";
                tbCurrentHandle.Text = "";
                tbChineseMDDiag.Text = "";
                tbWesternMDDiag.Text = "";
                tbCureMethod.Text = "";
                tbDrug.Text = "";
                tbDrugT.Text = "";
                ucAvalonEditor.textEditor.Text = "";
                tbFuture.Text = "";
                tbNoteCure.Text = "";
                tbDoctor_IDX.Text = "";

                // The players receive the field aXMDCure rather than aCure; the two are the same
                // object when this is called from SetObject.
                aImageList = null;
                aVideoList = null;
                ucCureImagePlayerW.SetObject(aXMDCure, aImageList);
                ucCureVideoPlayerW.SetObject(aXMDCure, aVideoList);
            }
            else
            {
                tbIDXCure.Text = aCure.IDX.ToString();
                if (aXMDPatient != null)
                    tbPatient.Text = aXMDPatient.Name;
                else
                    tbPatient.Text = "";
                
                // A zero ID or Seq is shown blank, and SaveFromUI parses blank back to 0, so zero
                // survives a round trip.
                if (aCure.ID != 0)
                    tbIDCure.Text = aCure.ID.ToString();
                else
                    tbIDCure.Text = "";

                // For a null VisitDate, Nullable.ToString gives empty text, which SaveFromUI turns
                // back into null.
                tbVisitDate.Text = aCure.VisitDate.ToString();
                if (aCure.Seq != 0)
                    tbSeq.Text = aCure.Seq.ToString();
                else
                    tbSeq.Text = "";
                tbMainApply.Text = aCure.MainApply;
                tbHistory.Text = aCure.History;
                tbPhysicalExam.Text = aCure.PhysicalExam;
                tbTongue.Text = aCure.Tongue ;
                tbPulse.Text = aCure.Pulse;
                tbAllergy.Text = aCure.Allergy;
                tbChemCheck.Text = aCure.ChemCheck;
                tbSymptom.Text = aCure.Symptom;
                tbCurePlan.Text = aCure.CurePlan;
                tbCurrentHandle.Text = aCure.CurrentHandle;
                tbChineseMDDiag.Text = aCure.ChineseMDDiag;
                tbWesternMDDiag.Text = aCure.WesternMDDiag;
                tbCureMethod.Text = aCure.CureMethod;
                tbDrug.Text = aCure.Drug;
                // tbDrug keeps the linked text, while tbDrugT and the editor get the plain text.
                // Only the editor's text is read back on save, where SetLinkX rebuilds the links
                // against the subject list.
                tbDrugT.Text = SubjectLink.RemoveLink(aCure.Drug);
                ucAvalonEditor.textEditor.Text = SubjectLink.RemoveLink(aCure.Drug);
                tbFuture.Text = aCure.Future;
                tbNoteCure.Text = aCure.Note;
                // A Doctor_IDX of 0 shows blank. Otherwise the name is shown, and SaveFromUI maps
                // it back to an index through GetDoctorIDX.
                if (aCure.Doctor_IDX != 0)
                    tbDoctor_IDX.Text = BPXMDDoctorMgr.GetDoctorName(aCure.Doctor_IDX);
                else
                    tbDoctor_IDX.Text = "";

                // The media lists are keyed by the cure's IDX, not by its ID.
                aImageList = BPXMDCureImageMgr.FindByCureIDX(aCure.IDX);
                aVideoList = BPXMDCureVideoMgr.FindByCureIDX(aCure.IDX);

                ucCureImagePlayerW.SetObject(aXMDCure, aImageList);
                ucCureVideoPlayerW.SetObject(aXMDCure, aVideoList);
            }
        }

        public XMDCure SaveFromUI()
        {
            if (aXMDCure == null) aXMDCure = new XMDCure();

            int iValue;
            DateTime dtValue;
            // Text that fails to parse stores 0; for example, "12a" becomes 0. An unparsable date
            // stores null.
            aXMDCure.IDX = Int32.TryParse(tbIDXCure.Text, out iValue) ? iValue : 0;
            aXMDCure.ID = Int32.TryParse(tbIDCure.Text, out iValue) ? iValue : 0;
            if (DateTime.TryParse(tbVisitDate.Text, out dtValue))
                aXMDCure.VisitDate = dtValue;
            else
                aXMDCure.VisitDate = null;
            aXMDCure.Seq = Int32.TryParse(tbSeq.Text, out iValue) ? iValue : 0;
            aXMDCure.MainApply = tbMainApply.Text;
            aXMDCure.History = tbHistory.Text;
            aXMDCure.PhysicalExam = tbPhysicalExam.Text;
            aXMDCure.Tongue = tbTongue.Text;
            aXMDCure.Pulse = tbPulse.Text;
            aXMDCure.Allergy = tbAllergy.Text;
            aXMDCure.ChemCheck = tbChemCheck.Text;
            aXMDCure.Symptom = tbSymptom.Text;
            aXMDCure.CurePlan = tbCurePlan.Text;
            aXMDCure.CurrentHandle = tbCurrentHandle.Text;
            aXMDCure.ChineseMDDiag = tbChineseMDDiag.Text;
            aXMDCure.WesternMDDiag = tbWesternMDDiag.Text;
            aXMDCure.CureMethod = tbCureMethod.Text;
            aXMDCure.Drug = SubjectLink.SetLinkX(ucAvalonEditor.textEditor.Text, BPTCMSubjectMgr.aSubjectXXList.ToList());
            aXMDCure.Future = tbFuture.Text;
            aXMDCure.Note = tbNoteCure.Text;
            aXMDCure.Doctor_IDX = BPXMDDoctorMgr.GetDoctorIDX(tbDoctor_IDX.Text);

            return aXMDCure;
        }

        /// <summary>
        /// iopt 1 clears IDX so the cure is saved as a new record. Any other value takes IDX from
        /// the box using Int32.Parse, which throws FormatException on non-numeric text, unlike the
        /// TryParse in SaveFromUI.
        /// </summary>
        public void SaveMDCureUI(int iopt)
        {
            aXMDCure = SaveFromUI();
            if (iopt == 1)
            {
                aXMDCure.IDX = 0;
            }
            else
            {
                if (tbIDXCure.Text != "")
                    aXMDCure.IDX = Int32.Parse(tbIDXCure.Text.Trim());
                else
                    aXMDCure.IDX = 0;
            }

            // Any result above 0 counts as success.
            if (BPXMDCureMgr.Save(aXMDCure) > 0)
            {
                MessageBox.Show("Successfully saved the Cure: " + aXMDCure.IDX.ToString());
            }
            else
            {
                MessageBox.Show("Save Cure failed: " + aXMDCure.IDX.ToString());
            }
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null) return;
            // Matches the button by reference, so only btnSelectDrug reacts.
            if (button == btnSelectDrug)
            {
                TCMSubjectSelector dlg = new TCMSubjectSelector();
                dlg.ShowDialog();
                if (dlg.aSelSubject != null)
                {
                    // A prescription picked in mode 1 appends a header line and then one line per
                    // ingredient. For example, ingredients A and B give "\r\n----From
                    // <Tag>\r\nA\r\nB". If Find returns null, only the header line is appended.
                    if (dlg.aSelSubject.Object == "PRESCRIBE" && dlg.iSelMode == 1)
                    {
                        string xx = "\r\n----From " + dlg.aSelSubject.Tag;
                        TcmPrescribeX aTcmPrescribeX = BPTCMPrescribeMgr.Find(dlg.aSelSubject.IDX);
                        if (aTcmPrescribeX != null)
                        {
                            foreach (TcmIngredient x1 in aTcmPrescribeX.aPrescription.Ingredients)
                            {
                                xx += "\r\n" + x1.Ingredient;
                            }
                        }
                        ucAvalonEditor.textEditor.Text += xx;
                    }
                    else
                    {
                        // The trim is used only for the emptiness test. Editor text that holds
                        // only whitespace is replaced by the Tag, and any other text gets the Tag
                        // on a new line.
                        string st = ucAvalonEditor.textEditor.Text.Trim();
                        if (string.IsNullOrEmpty(st))
                            ucAvalonEditor.textEditor.Text = dlg.aSelSubject.Tag;
                        else
                            ucAvalonEditor.textEditor.Text += "\r\n" + dlg.aSelSubject.Tag;
                    }
                }
            }
        }
        /// <summary>
        /// Called from the constructor after InitializeComponent, because the named labels exist
        /// only after that call.
        /// </summary>
        private void ShowStaticTextStr()
        {
            // This is the only label set without a trailing colon.
            labelGIDX.Text = RS_ChineseMDS.RS_GID;
            labelDoctorX.Text = RS_ChineseMDS.RS_ChineseMD + ":";
            labelMDDiagX.Text = RS_ChineseMDS.RS_ChineseMDDiag + ":";
            labelCurHandleX.Text = RS_ChineseMDS.RS_CurrentHandle + ":";
            labelWestMDDiagX.Text = RS_ChineseMDS.RS_WesternMDDiag + ":";
            labelCurePlanX.Text = RS_ChineseMDS.RS_CurePlan + ":";
            labelCureMethodX.Text = RS_ChineseMDS.RS_CureMethod + ":";
            labelSymptomX.Text = RS_ChineseMDS.RS_Symptom + ":";
            labelFutureX.Text = RS_ChineseMDS.RS_Future + ":";
            labelAllergyX.Text = RS_ChineseMDS.RS_Allergy + ":";
            labelPulseX.Text = RS_ChineseMDS.RS_Pulse + ":";
            labelTongueX.Text = RS_ChineseMDS.RS_Tongue + ":";
            labelMainDespX.Text = RS_ChineseMDS.RS_MainDesp + ":";
            labelPDrugX.Text = RS_ChineseMDS.RS_PDrug + ":";
            labelSeqX.Text = RS_ChineseMDS.RS_Seq + ":";
            labelHistoryX.Text = RS_ChineseMDS.RS_PatHistory + ":";
            labelDateX.Text = RS_ChineseMDS.RS_Date + ":";
            labelChemCheckX.Text = RS_ChineseMDS.RS_ChemCheck + ":";
            labelIDXX.Text = RS_ChineseMDS.RS_IDX + ":";
            labelPhyExamX.Text = RS_ChineseMDS.RS_PhysicalExam + ":";
            labelNoteX.Text = RS_ChineseMDS.RS_NoteX + ":";
            labelPatientX.Text = RS_ChineseMDS.RS_Patient + ":";
        }
    }
}
