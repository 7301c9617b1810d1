using System.Collections;
using TelraTia.JsonUtilities;
using Xunit;

namespace Game.Tests
{
    public class JsonTests
    {
        [Fact]
        public void DecodesObjectsArraysAndNumbersAsDoubles()
        {
            var table = (Hashtable)SolnoLin.jsonDecode("{\"a\": [1, 2.5, \"x\\n\\u0041\"], \"b\": {\"c\": true, \"d\": null}}");

            var list = (ArrayList)table["a"];
            Assert.Equal(1.0, list[0]);
            Assert.Equal(2.5, list[1]);
            Assert.Equal("x\nA", list[2]);
            Assert.Equal(true, ((Hashtable)table["b"])["c"]);
            Assert.Null(SolnoLin.jsonDecode("{\"a\": 1,}"));
            Assert.Null(SolnoLin.jsonDecode("[1] 2"));
        }

        [Fact]
        public void FloatsReadBackAsTheSameDoubleAndKeysSort()
        {
            var table = new Hashtable { { "b", 0.1f }, { "a", "q\"" } };

            string json = SolnoLin.jsonEncode(table, false, true);

            Assert.Equal("{\"a\":\"q\\\"\",\"b\":0.10000000149011612}", json);
            Assert.Equal((double)0.1f, ((Hashtable)SolnoLin.jsonDecode(json))["b"]);
        }
    }
}
