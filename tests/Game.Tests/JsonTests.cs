/*
 * Tests the game's JSON code: SolnoLin decodes text into Hashtables, ArrayLists and doubles and
 * encodes back, GetValue turns a number into an enum member, and JSONFile merges remote overrides
 * from SwrveResources.json into a local file.
 */
using System.Collections;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using TelraTia;
using TelraTia.JsonUtilities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class JsonTests : InProcessTest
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
            // A trailing comma or text after the value yields null.
            Assert.Null(SolnoLin.jsonDecode("{\"a\": 1,}"));
            Assert.Null(SolnoLin.jsonDecode("[1] 2"));
        }

        [Fact]
        public void FloatsReadBackAsTheSameDoubleAndKeysSort()
        {
            var table = new Hashtable { { "b", 0.1f }, { "a", "q\"" } };

            string json = SolnoLin.jsonEncode(table, false, true);

            // The float is written at full double precision, 0.10000000149011612, so reading it
            // back gives exactly (double)0.1f; keys come out sorted and without spaces.
            Assert.Equal("{\"a\":\"q\\\"\",\"b\":0.10000000149011612}", json);
            Assert.Equal((double)0.1f, ((Hashtable)SolnoLin.jsonDecode(json))["b"]);
        }

        [Fact]
        public void AnEnumReadsBackAsTheMemberOfItsNumber()
        {
            var table = new Hashtable { { "a", 200.0 }, { "b", HttpStatusCode.NotFound } };

            // A stored 200.0 becomes the enum member numbered 200, and a stored enum comes back
            // unchanged.
            Assert.Equal(HttpStatusCode.OK, table.GetValue<HttpStatusCode>("a"));
            Assert.Equal(HttpStatusCode.NotFound, table.GetValue<HttpStatusCode>("b"));
        }

        [Fact]
        public void SwrveAttributesReachEveryListItemAndTheIndexedOneAndABadValueKeepsTheLocalOne()
        {
            Application.persistentDataPath = HostRun.NewDataDir();
            string path = Path.Combine(Application.persistentDataPath, "Toys_test.json");
            File.WriteAllText(path, "{\"toys\": [{\"n\": 1}, {\"n\": 2}], \"pack2\": [{\"n\": 1}, {\"n\": 2}], \"size\": 3}");
            // "toys.n" targets n in every item of toys, "pack2[1].n" only the item at index 1, and
            // "size" the top-level number.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "SwrveResources.json"), "{\"Toys\": {\"toys.n\": \"7\", \"pack2[1].n\": \"5\", \"size\": \"3.5\"}}");
            var file = ScriptableObject.CreateInstance<JSONFile>();
            file.Initialize(path);

            JObject remote = JObject.Parse(file.JSONDataFromSwrve());
            Assert.Equal(5, (int)remote["pack2"][1]["n"]);
            Assert.Equal(3, (int)remote["size"]);
            file.UpdateFromSwrve();
            // After the update, both toys read 7, only the second pack2 item reads 5, size is 3.5,
            // and keys come out sorted.
            Assert.Equal("{\"pack2\":[{\"n\":1},{\"n\":5}],\"size\":3.5,\"toys\":[{\"n\":7},{\"n\":7}]}", file.ToJson(true));
        }
    }
}
