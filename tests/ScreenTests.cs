/*
 * Drives two property-screen plug-ins as real Windows Forms. Open has the host build a screen's
 * detail form for a model's property and shows it, and keeps that property in m_csProp, so Open
 * must come before any Value read or property assert. Tests type into controls found by name and
 * press buttons through Click. Click answers any file dialog and closes message boxes from a timer
 * while the click runs. Each test then checks the form's DialogResult and what the property holds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.CoreOptions.McViewer.DotNetViewer;
using Example;
using Xunit;
using static Tests.HostRun;

namespace Tests
{
    /// <summary>McQuasi2DSteadyFlowModelPropertyScreen (screen of 004) and StorageFunctionBasinProperty (screen of 007), driven under Xvfb.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// Set by each Open and read by Value and the asserts; a second Open in a test replaces it,
        /// so later reads see the reopened form's property.
        /// </summary>
        private McCellModelPropertyInfo m_csProp;

        /// <summary>Opens a screen plug-in's detail form for its model, as the example's --screen does.</summary>
        private McDotNetModelCellPropertyDetailBaseForm Open(string screen, string model, params string[] args)
        {
            Host h = new Host();
            // The screen plug-in comes first and the model follows --screen; any further arguments
            // set properties as in a normal run.
            string p = h.Parse(new[] { Path.Combine(Dir, screen), "--screen", Path.Combine(Dir, model) }.Concat(args).ToArray());
            // OpenScreen also gives the initial info, which these tests do not use.
            McDotNetModelCellPropertyDetailBaseForm form = h.OpenScreen(p, out m_csProp, out McPropertyInfo init);
            // Show rather than ShowDialog, so control returns here and buttons can be pressed from
            // code.
            form.Show();
            return form;
        }

        /// <summary>
        /// Searches nested controls too; Single throws if the name is missing or repeated.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Clicks a button; returns the captions of the message boxes it showed, each closed at once.
        /// A file dialog that it opens picks PICK.</summary>
        private static List<string> Click(Form form, string button, string pick = null)
        {
            List<string> shown = new List<string>();
            // A Windows Forms timer ticks on this thread, so its handler runs only while a message
            // loop pumps, such as the modal loop of a dialog the click opens; without it
            // PerformClick would not return until that dialog closed.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // Forms whose type name is DialogForm are taken as file dialogs: PICK goes into
                // the editable combo box and Open is pressed; both lists are copied with ToList
                // because accepting or closing a form changes OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
                {
                    f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = pick;
                    f.Controls.OfType<Button>().First(c => c.Text == "Open").PerformClick();
                }
                // Each message box's caption is recorded before it is closed, so callers can count
                // the boxes or compare captions.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    shown.Add(f.Text);
                    f.Close();
                }
            };
            t.Start();
            Find<Button>(form, button).PerformClick();
            // Stopped once the click's handler returns, so later dialogs are not answered.
            t.Stop();
            return shown;
        }

        /// <summary>
        /// The same paths and step as a normal run of 004, so the form opens on them.
        /// </summary>
        private static string[] Paths4(string g) => new[] { "--group", g, "--set", "WorkingDir=work", "--set", "InputFile1=cross.csv",
            "--set", "InputFile2=through.csv", "--set", "InputFile3=signpost.csv", "--set", "OutputFile=result.csv", "--step", "3600" };

        private string Value(string key)
        {
            string v = null;
            // Reads the value stored in the property, not the text in the form's box.
            m_csProp.GetInfo(key, ref v);
            return v;
        }

        [Fact]
        public void Quasi2DScreenSavesAnEditedStepAndOutputFile()
        {
            string g = Group("004_tiny");
            File.Copy(Path.Combine(g, "through.csv"), Path.Combine(g, "through2.csv"));
            Form form = Open("McQuasi2DSteadyFlowModelPropertyScreen.dll", "McQuasi2DSteadyFlowModel.dll", Paths4(g));
            // The boxes open on the stored values, with paths relative to the group folder.
            Assert.Equal("3600", Find<TextBox>(form, "m_tbStepTime").Text);
            Assert.Equal(new[] { "work", "cross.csv", "through.csv", "signpost.csv", "result.csv" },
                new[] { "m_tbWorkingFolder", "m_tbInputFile1", "m_tbInputFile2", "m_tbInputFile3", "m_tbOutputFile" }.Select(n => Find<TextBox>(form, n).Text));
            Find<TextBox>(form, "m_tbInputFile2").Text = "through2.csv";
            Find<TextBox>(form, "m_tbOutputFile").Text = "result2.csv";
            Find<TextBox>(form, "m_tbStepTime").Text = "600";
            // No message box appears, and the edits reach the property once Decide is pressed.
            Assert.Empty(Click(form, "DecideButton"));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("through2.csv", Value("InputFile2"));
            Assert.Equal("result2.csv", Value("OutputFile"));
            // The step typed as text is saved as a number.
            Assert.Equal(600, m_csProp.GetStepTime());
        }

        [Fact]
        public void Quasi2DScreenUnchangedIsCancel()
        {
            Form form = Open("McQuasi2DSteadyFlowModelPropertyScreen.dll", "McQuasi2DSteadyFlowModel.dll", Paths4(Group("004_tiny")));
            // Decide with nothing changed gives Cancel, not OK.
            Assert.Empty(Click(form, "DecideButton"));
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
        }

        [Fact]
        public void Quasi2DScreenSavesABrowsedFileOnlyOnConfirm()
        {
            string g = Group("004_tiny"), through2 = Path.Combine(g, "through2.csv");
            File.Copy(Path.Combine(g, "through.csv"), through2);
            Form form = Open("McQuasi2DSteadyFlowModelPropertyScreen.dll", "McQuasi2DSteadyFlowModel.dll", Paths4(g));
            // The full path picked in the dialog shows as a name relative to the group folder.
            Click(form, "m_btInputFile2", through2);
            Assert.Equal("through2.csv", Find<TextBox>(form, "m_tbInputFile2").Text);
            // Abort discards the browsed file, so the property still names through.csv.
            Click(form, "AbortButton");
            Assert.Equal("through.csv", Value("InputFile2"));
            // A fresh form on the same group; m_csProp now holds this form's property.
            form = Open("McQuasi2DSteadyFlowModelPropertyScreen.dll", "McQuasi2DSteadyFlowModel.dll", Paths4(g));
            Click(form, "m_btInputFile2", through2);
            Assert.Empty(Click(form, "DecideButton"));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("through2.csv", Value("InputFile2"));
        }

        [Fact]
        public void Quasi2DScreenStaysOpenForAMissingStoredOrTypedInputFile()
        {
            // The stored InputFile2 names a file the group lacks: one message box appears, the
            // form stays open and even the step edit is not saved.
            Form form = Open("McQuasi2DSteadyFlowModelPropertyScreen.dll", "McQuasi2DSteadyFlowModel.dll", Concat(Paths4(Group("004_tiny")), "--set", "InputFile2=missing.csv"));
            Find<TextBox>(form, "m_tbStepTime").Text = "600";
            Assert.Single(Click(form, "DecideButton"));
            Assert.True(form.Visible);
            Assert.Equal(3600, m_csProp.GetStepTime());
            form.Close();
            form = Open("McQuasi2DSteadyFlowModelPropertyScreen.dll", "McQuasi2DSteadyFlowModel.dll", Paths4(Group("004_tiny")));
            // A typed missing name is refused the same way and the stored cross.csv remains.
            Find<TextBox>(form, "m_tbInputFile1").Text = "missing.csv";
            Assert.Single(Click(form, "DecideButton"));
            Assert.True(form.Visible);
            Assert.Equal("cross.csv", Value("InputFile1"));
            form.Close();
        }

        [Fact]
        public void BasinScreenShowsAndSavesTheParameters()
        {
            Form form = Open("StorageFunctionBasinProperty.dll", "StorageFunctionBasin.dll");
            string[] boxes = { "txtSec", "txtA", "txtK", "txtP", "txtTl", "txtF1", "txtRsa", "txtQb" };
            // Default text of the eight parameter boxes, in the order of the names above.
            Assert.Equal(new[] { "360", "10", "30", "0.6", "0.5", "0.5", "50", "1" }, boxes.Select(n => Find<TextBox>(form, n).Text));
            Find<TextBox>(form, "txtK").Text = "25";
            Assert.Empty(Click(form, "btnOK"));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            double k = 0;
            // GetInfo reports whether the key was found, and the saved K is read back as a double.
            Assert.True(m_csProp.GetInfo("m_dK", ref k));
            Assert.Equal(25, k);
        }

        [Fact]
        public void BasinScreenKeepsAnEmptyBoxOpenAndCancelChangesNothing()
        {
            Form form = Open("StorageFunctionBasinProperty.dll", "StorageFunctionBasin.dll");
            Find<TextBox>(form, "txtK").Text = "";
            // An empty box gives one message box captioned input error and keeps the form open.
            Assert.Equal(new[] { "input error" }, Click(form, "btnOK"));
            Assert.True(form.Visible);
            Find<TextBox>(form, "txtP").Text = "0.7";
            // Cancel after the refused OK leaves K and P at their defaults, so neither the refused
            // OK nor the P edit was saved.
            Click(form, "btnCancel");
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            double k = 0, p = 0;
            m_csProp.GetInfo("m_dK", ref k);
            m_csProp.GetInfo("m_dP", ref p);
            Assert.Equal(new[] { 30, 0.6 }, new[] { k, p });
        }
    }
}
