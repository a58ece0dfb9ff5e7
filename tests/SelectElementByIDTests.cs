using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HostStandIn;
using Xunit;

namespace PelnoTec.Tests
{
    public class SelectElementByIDTests
    {
        static SelectElementByIDTests()
        {
            // Load keeps the add-in only when its Run returns 0; without it, KeyIn would find no
            // key-in table and return 1.
            Host.Load(typeof(FormMain).Assembly);
        }

        /// <summary>
        /// Opens the sample design file, opens the dialog by its key-in, types text and pushes Find.
        /// Returns the titles of the forms shown (message boxes are closed) and then each line the host printed.
        /// </summary>
        private static List<string> KeyInAndFind(string text)
        {
            Host.Open("sample.design");
            List<string> seen = new List<string>();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            bool pushed = false;
            // The first time FormMain is on top, this fills textBoxID and clicks the accept
            // button. After that, every top form, FormMain included, is recorded and closed so the
            // key-in can return.
            EventHandler idle = (sender, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (top == null)
                    return;
                if (!(top is FormMain) || pushed)
                {
                    seen.Add(top.Text);
                    top.Close();
                    return;
                }
                pushed = true;
                top.Controls["textBoxID"].Text = text;
                top.AcceptButton.PerformClick();
            };
            Application.Idle += idle;
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Host.KeyIn("pelnotec selectbyid"));
            }
            finally
            {
                Application.Idle -= idle;
                // Restoring in finally means a failing assertion does not leave later output
                // captured.
                Console.SetOut(console);
            }
            // Printed lines are appended after the form titles, so the expected lists always put
            // the titles first.
            seen.AddRange(output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            return seen;
        }

        [Theory]
        [InlineData("101", "origin (-500, -1000, 0) delta (2000, 4000, 0)")]
        [InlineData("201", "origin (2000, 2000, -300) delta (4000, 8000, 1200)")] // only in the attachment
        public void FindFocusesFirstOpenViewOnElementAndSelectsIt(string id, string view)
        {
            Assert.Equal(new[] { "Select Element by ID", "view 1 redrawn: " + view, "active view group: Transient View Group",
                                 "key-in: select byelemid " + id, "key-in: update view extended" }, KeyInAndFind(id));
        }

        [Theory]
        [InlineData("999", "Element not found")] // searched past an attachment that is not loaded
        [InlineData("abc", "Invalid input")]
        [InlineData("103", "")] // not graphical: a message box with no title
        public void FindSaysWhyItSelectsNothing(string text, string messageBoxTitle)
        {
            // The message box is closed on an earlier idle than the dialog, so its title comes
            // before the dialog's.
            Assert.Equal(new[] { messageBoxTitle, "Select Element by ID" }, KeyInAndFind(text));
        }

        [Fact]
        public void FindRaisesFindButtonPushedWithTypedText()
        {
            string name = null;
            EventHandler<CustomEventArgs> handler = (sender, e) => name = e.Name;
            FormMain.FindButtonPushed += handler;
            try
            {
                KeyInAndFind("abc");
            }
            finally
            {
                FormMain.FindButtonPushed -= handler;
            }
            Assert.Equal("abc", name);
        }
    }
}
