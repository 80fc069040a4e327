using System;
using System.IO;
using NUnit.Framework;

namespace ObdeNo.MxAppToolbox.Tests
{
    [TestFixture]
    public class UniMsgListTests
    {
        [Test]
        public void GetMsgFindsEachMessageByIdAndNullForAnUnknownId()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file,
                "<UniMsgList>" +
                "<UniMsg><MsgId>E1</MsgId><Cause>first cause</Cause><Tip>tip 1</Tip><WhatToDo>do 1</WhatToDo></UniMsg>" +
                "<UniMsg><MsgId>E2</MsgId><Cause>second cause</Cause><Tip>tip 2</Tip><WhatToDo>do 2</WhatToDo></UniMsg>" +
                "</UniMsgList>");
            UniMsgList list = new UniMsgList(file);
            File.Delete(file);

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
                new UniException("E8", UniException.Reset.AbortOp, UniException.Category.User, "{0} and {1}", "one");
            });
        }
    }
}
