/*
 * Drives a pract8 form through its four buttons and checks the message box each click opens, the
 * form's fields and focus, and whether the form closes. A Windows Forms timer answers each modal
 * box, because its ticks still run inside the box's own message loop; ClickAndAnswer and the start
 * test both rely on that. Shown gives a visible form so that focus can be checked, and Find looks
 * up controls by name anywhere in the form.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace jalrinia.Tests
{
    public class pract8Tests
    {
        // Clicks the button, answers the message box that the click opens, and returns that box's
        // caption and text (null when no box opened).
        static Tuple<string, string> ClickAndAnswer(Form form, string button, DialogResult answer)
        {
            string caption = null, text = null;
            // The timer must start before the click, since PerformClick does not return until the
            // modal box closes.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null)
                    return;
                timer.Stop();
                caption = box.Text;
                // The message text is read from a private field of the box by reflection, so the
                // field name must match that form type.
                text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                // Setting DialogResult closes the modal box, and the click handler receives this
                // answer.
                box.DialogResult = answer;
            };
            timer.Start();
            ((Button)Find(form, button)).PerformClick();
            timer.Dispose();
            return Tuple.Create(caption, text);
        }

        static pract8 Shown()
        {
            var form = new pract8();
            form.Show();
            return form;
        }

        static Control Find(Form form, string name)
        {
            // Takes the first match, and throws when no control has that name.
            return form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void Start_OpensThePract8Window()
        {
            string title = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<pract8>().FirstOrDefault();
                if (form == null)
                    return;
                timer.Stop();
                title = form.Text;
                form.Close();
            };
            timer.Start();
            // Runs Main, which blocks in Application.Run until the timer closes the form; Main
            // takes no arguments, hence null.
            typeof(pract8).Assembly.EntryPoint.Invoke(null, null);
            timer.Dispose();
            Assert.Equal("แบบฝึกหัดที่ 8", title);
        }

        [Fact]
        public void Edit_YesEmptiesNameAndAddress_NoFocusesSave()
        {
            using (var form = Shown())
            {
                Find(form, "TextBox1").Text = "สมชาย ใจดี";
                Find(form, "TextBox2").Text = "กรุงเทพ";
                Assert.Equal(Tuple.Create("แก้ไข", "ต้องการแก้ไขหรือไม่"), ClickAndAnswer(form, "Button1", DialogResult.Yes));
                Assert.Equal("", Find(form, "TextBox1").Text);
                Assert.Equal("", Find(form, "TextBox2").Text);

                // Only the name is refilled, so the test can show that answering No leaves it
                // untouched.
                Find(form, "TextBox1").Text = "สมชาย ใจดี";
                Assert.Equal("ต้องการแก้ไขหรือไม่", ClickAndAnswer(form, "Button1", DialogResult.No).Item2);
                Assert.Equal("สมชาย ใจดี", Find(form, "TextBox1").Text);
                Assert.True(Find(form, "Button2").Focused);
            }
        }

        [Fact]
        public void Save_YesClosesTheWindow_NoFocusesEdit()
        {
            using (var form = Shown())
            {
                Assert.Equal(Tuple.Create("บันทึก", "ต้องการบันทึกหรือไม่"), ClickAndAnswer(form, "Button2", DialogResult.No));
                // Answering No must keep the form open, and answering Yes below must dispose it.
                Assert.False(form.IsDisposed);
                Assert.True(Find(form, "Button1").Focused);

                ClickAndAnswer(form, "Button2", DialogResult.Yes);
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void Calculate_ReportsTheSalaryPlusCommission()
        {
            using (var form = Shown())
            {
                Find(form, "TextBox3").Text = "15000";
                Find(form, "TextBox4").Text = "10000";
                Assert.Equal(Tuple.Create("รวมเงิน", "เงินเดือน :15150"), ClickAndAnswer(form, "Button3", DialogResult.OK));
                // Calculating must leave both inputs as they were typed.
                Assert.Equal("15000", Find(form, "TextBox3").Text);
                Assert.Equal("10000", Find(form, "TextBox4").Text);
            }
        }

        [Fact]
        public void CloseProgram_ClosesTheWindow()
        {
            using (var form = Shown())
            {
                ((Button)Find(form, "Button4")).PerformClick();
                Assert.True(form.IsDisposed);
            }
        }
    }
}
