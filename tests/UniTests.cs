/*
 * Tests catalog lookup, UniException message formatting and the UniMsgDlg button layout for each
 * reset kind. The catalog comes from TestRun's two-message file. The dialog is built from a
 * hand-filled UniMsg and shown without being modal, so its named controls can be read and the
 * dialog closed afterwards.
 */
using System;
using System.Windows.Forms;
using NUnit.Framework;

namespace ObdeNo.MxAppToolbox.Tests
{
    [TestFixture]
    public class UniMsgListTests
    {
        [Test]
        public void GetMsgFindsEachMessageByIdAndNullForAnUnknownId()
        {
            // The TestRun catalog holds E1 and E2, so E3 must give null.
            UniMsgList list = new UniMsgList(TestRun.Catalog);

            Assert.AreEqual("first cause", list.GetMsg("E1").Cause);
            Assert.AreEqual("do 2", list.GetMsg("E2").WhatToDo);
            Assert.IsNull(list.GetMsg("E3"));
        }
    }

    [TestFixture]
    public class UniExceptionTests
    {
        [Test]
        public void ToStringHoldsIdFormattedMessageAndNumberedInnerException()
        {
            // "file {0} has {1} lines" with "a.txt" and 3 gives "file a.txt has 3 lines"; ToString
            // puts "E7: " in front and numbers inner exceptions from 1.
            UniException uex = new UniException("E7", UniException.Reset.Reinit, UniException.Category.Data,
                new InvalidOperationException("inner trouble"), "file {0} has {1} lines", "a.txt", 3);

            string text = uex.ToString();
            StringAssert.StartsWith("E7: file a.txt has 3 lines", text);
            StringAssert.Contains("Inner Exception-1:", text);
            StringAssert.Contains("Msg: inner trouble", text);
        }

        [Test]
        public void FormatArgsThatDoNotMatchThrowFormatException()
        {
            Assert.Throws<FormatException>(delegate
            {
                // Two placeholders and one argument make the constructor itself throw, so
                // formatting happens when the exception is built.
                new UniException("E8", UniException.Reset.AbortOp, UniException.Category.User, "{0} and {1}", "one");
            });
        }
    }

    [TestFixture]
    public class UniMsgDlgTests
    {
        private static UniMsgDlg ShowDlg(UniException.Reset reset)
        {
            UniMsg msg = new UniMsg();
            msg.MsgId = "E9";
            msg.Cause = "the cause";
            msg.Tip = "the tip";
            msg.WhatToDo = "what to do";
            // Show, rather than ShowDialog, returns at once, letting the test read the controls.
            UniMsgDlg dlg = new UniMsgDlg(msg, reset, UniException.Category.Program, "unused");
            dlg.Show();
            return dlg;
        }

        [Test]
        public void AbortOpShowsOkAndTheMessageTexts()
        {
            UniMsgDlg dlg = ShowDlg(UniException.Reset.AbortOp);
            // AbortOp shows only OK, while TermApp shows Yes and No; each message field fills its
            // own control.
            Assert.IsTrue(dlg.Controls["buttonOK"].Visible);
            Assert.IsFalse(dlg.Controls["buttonYes"].Visible);
            Assert.IsFalse(dlg.Controls["buttonNo"].Visible);
            Assert.AreEqual("E9", dlg.Controls["labelMsgId"].Text);
            Assert.AreEqual("the cause", dlg.Controls["labelCause"].Text);
            Assert.AreEqual("the tip", dlg.Controls["textBoxTip"].Text);
            Assert.AreEqual("what to do", dlg.Controls["labelWhatToDo"].Text);
            Assert.IsNotNull(((PictureBox)dlg.Controls["picBoxMsgCat"]).Image);
            dlg.Close();
        }

        [Test]
        public void TermAppShowsYesAndNo()
        {
            UniMsgDlg dlg = ShowDlg(UniException.Reset.TermApp);
            Assert.IsFalse(dlg.Controls["buttonOK"].Visible);
            Assert.IsTrue(dlg.Controls["buttonYes"].Visible);
            Assert.IsTrue(dlg.Controls["buttonNo"].Visible);
            dlg.Close();
        }
    }
}
