/*
 * Exercises UI kit components that no game screen sets up: a wrapping flow layout, an image-led
 * split layout, grid navigation links, a material colour ramp and a styled age gate. Each test
 * builds its objects in code, writes serialized fields by name through Build.Set, and lets frames
 * pass with InProcessGame.Run before reading positions, sizes, links or colours. Where a component
 * reads its fields when it wakes, its objects stay inactive until every field is set.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using TelraTia.AgeGates;
using TelraTia.BelnoTra;
using TelraTia.BelnoTra.Layouts;
using TelraTia.BelnoTra.Styles;
using TelraTia.Rendering.ColorRamps;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The UI kit's parts that no screen of the game holds, used as a scene maker uses them: set up
    /// inactive with their serialized values, then woken.
    /// </summary>
    public class KitTests : InProcessTest
    {
        /// <summary>
        /// Makes an empty rectangle under the parent whose only size hint is a LayoutElement; the
        /// layout groups under test are expected to size it from these preferred values, not from
        /// the zero size given to Build.Rect.
        /// </summary>
        private static RectTransform Child(Transform parent, string name, float width, float height)
        {
            RectTransform child = Build.Rect(name, parent, Vector2.zero, Vector2.zero);
            var element = child.gameObject.AddComponent<LayoutElement>();
            element.preferredWidth = width;
            element.preferredHeight = height;
            return child;
        }

        [Fact]
        public void AFlowLayoutWrapsItsChildrenIntoRows()
        {
            RectTransform group = Build.Rect("Flow", null, Vector2.zero, new Vector2(300f, 400f));
            // The spacing is written into the serialized field, as a scene would hold it, giving
            // 10 between items and 10 between rows.
            Build.Set(group.gameObject.AddComponent<FlowLayoutGroup>(), "m_Spacing", new Vector2(10f, 10f));
            // Four 100 by 50 items in a 300-wide group: two fit in a row (100 + 10 + 100 = 210),
            // and a third would end at 320, so the items wrap into two rows.
            RectTransform[] children = Enumerable.Range(0, 4).Select(i => Child(group, "Item" + i, 100f, 50f)).ToArray();

            InProcessGame.Run("wait 0.1");

            // The positions fit a centred 300 by 400 rectangle: the first centre is -150 + 50 =
            // -100 and the second -150 + 110 + 50 = 10; the top row sits at 200 - 25 = 175 and the
            // next at 200 - 50 - 10 - 25 = 115.
            Assert.Equal(new[] { new Vector3(-100f, 175f), new Vector3(10f, 175f), new Vector3(-100f, 115f), new Vector3(10f, 115f) }, children.Select(c => c.localPosition));
            // Each item is also sized to its preferred width and height.
            Assert.Equal(new Vector2(100f, 50f), children[3].sizeDelta);
        }

        [Fact]
        public void ASplitLayoutGivesTheImageSideItsRatioAndBothSidesTheImagesAspectAndASideAloneItsActiveShare()
        {
            RectTransform parent = Build.Rect("Parent", null, Vector2.zero, new Vector2(410f, 300f));
            // The parent stays inactive until every serialized reference below is set, so the
            // layout wakes with all of them in place.
            parent.gameObject.SetActive(false);
            RectTransform split = Build.Rect("Split", parent, Vector2.zero, new Vector2(410f, 300f));
            var layout = split.gameObject.AddComponent<SplitLayoutGroup>();
            layout.spacing = 10f;
            RectTransform left = Build.Rect("Left", split, Vector2.zero, Vector2.zero);
            RectTransform right = Build.Rect("Right", split, Vector2.zero, Vector2.zero);
            Image image = Child(left, "Picture", 0f, 0f).gameObject.AddComponent<Image>();
            // A 200 by 100 sprite gives the image an aspect of 2, which sets the height of both
            // sides.
            image.sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0f, 0f, 200f, 100f), Vector2.zero);
            Build.Set(layout, "m_Image", image);
            Build.Set(layout, "m_ParentRectTransform", parent);
            Build.Set(layout, "m_LeftTransform", left);
            Build.Set(layout, "m_RightTransform", right);
            Build.Set(layout, "m_LeftChildren", new List<RectTransform> { image.rectTransform });
            RectTransform caption = Child(right, "Caption", 0f, 0f);
            Build.Set(layout, "m_RightChildren", new List<RectTransform> { Child(right, "Text", 0f, 0f), caption });

            parent.gameObject.SetActive(true);
            InProcessGame.Run("wait 0.1");

            // Of the 410 width, 10 goes to spacing; the image side gets 300 of the remaining 400,
            // and its height is 300 / 2 = 150.
            Assert.Equal(new Vector2(300f, 150f), left.sizeDelta);
            // The other side gets the remaining 100 and the same 150 height.
            Assert.Equal(new Vector2(100f, 150f), right.sizeDelta);
            // The layout reports the shared height through a LayoutElement on the split object,
            // which the test itself never adds.
            Assert.Equal(150f, split.GetComponent<LayoutElement>().preferredHeight);

            // With the only left child and the caption turned off, the right side alone takes the
            // whole 410 width.
            image.gameObject.SetActive(false);
            caption.gameObject.SetActive(false);
            InProcessGame.Run("wait 0.1");
            Assert.Equal(new Vector2(410f, 100f), right.sizeDelta);
            // Turning them back on must restore the image-led split.
            image.gameObject.SetActive(true);
            caption.gameObject.SetActive(true);
            InProcessGame.Run("wait 0.1");
            Assert.Equal(new Vector2(300f, 150f), left.sizeDelta);
        }

        [Fact]
        public void NavigationLinksEachButtonOfAGridToItsNeighbours()
        {
            RectTransform grid = Build.Rect("Grid", null, Vector2.zero, new Vector2(400f, 200f));
            var group = grid.gameObject.AddComponent<NavigationGroup>();
            foreach (string name in new[] { "A", "B", "C", "D" })
            {
                // Maps A to D onto 0 to 3: even indices go to the left column at x -100 and
                // indices below 2 to the top row at y 50, giving A B above C D.
                int i = name[0] - 'A';
                Build.Rect(name, grid, new Vector2(i % 2 == 0 ? -100f : 100f, i < 2 ? 50f : -50f), new Vector2(100f, 60f)).gameObject.AddComponent<Button>();
            }

            // Links are computed on demand here, without waiting for any frames.
            group.UpdateNavigationLinks();

            // Writes each button's up, down, left and right targets in that order, with - where
            // there is none.
            string Links(Selectable s) => string.Join(",", new[] { s.navigation.selectOnUp, s.navigation.selectOnDown, s.navigation.selectOnLeft, s.navigation.selectOnRight }.Select(o => o == null ? "-" : o.name));
            // Edges get no wrap-around: A has nothing above it or to its left, and D links only up
            // to B and left to C.
            Assert.Equal(new[] { "-,C,-,B", "-,D,A,-", "A,-,-,D", "B,-,C,-" }, group.Selectables.Select(Links));
            Assert.All(group.Selectables, s => Assert.Equal(Navigation.Mode.Explicit, s.navigation.mode));
        }

        [Fact]
        public void AColorRampPutsItsTextureOnACopyOfTheMaterialAndGivesTheSourceBackWhenDisabledUntilEnabled()
        {
            GameObject go = Build.Object("Ramped");
            // The object stays inactive until the ramp's resource is set, so the ramp finds it
            // when the object wakes.
            go.SetActive(false);
            var renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            var resource = ScriptableObject.CreateInstance<ColorRampResource>();
            var texture = new Texture2D(256, 1);
            Build.Set(resource, "m_Texture", texture);
            var ramp = go.AddComponent<DynamicColorRamp>();
            Build.Set(ramp, "m_Resource", resource);

            // Taken before activation, this is the material that the ramp is expected to give
            // back.
            Material source = renderer.material;
            go.SetActive(true);
            Material ramped = renderer.material;
            // The ramp works on a different material object, so the source never carries the
            // texture.
            Assert.NotSame(source, ramped);
            Assert.Same(texture, Property(ramped, "_RampTex"));

            // Disabling restores the source, which has no _RampTex; re-enabling puts the same
            // texture back.
            ramp.enabled = false;
            Assert.Same(source, renderer.material);
            Assert.Null(Property(source, "_RampTex"));
            ramp.enabled = true;
            Assert.Same(texture, Property(renderer.material, "_RampTex"));
        }

        /// <summary>What the material holds under the property; the game only sets it, and the stand-in shows nothing of it.</summary>
        private static object Property(Material material, string name)
        {
            // Reads the non-public m_Properties dictionary by reflection; a name that was never
            // set gives null rather than an exception, which the check on the disabled ramp relies
            // on.
            var properties = (Dictionary<string, object>)typeof(Material).GetField("m_Properties", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(material);
            return properties.TryGetValue(name, out object value) ? value : null;
        }

        [Fact]
        public void AGateOpenedWithAStyleTakesItsButtonColours()
        {
            var style = ScriptableObject.CreateInstance<BUIStyleResource>();
            // A new style's button colours already differ from Unity's default block, so the
            // checks below cannot pass by accident.
            Assert.NotEqual(ColorBlock.defaultColorBlock, style.ButtonColors);

            new AgeGateBuilder { Style = style }.ShowAgeGate();
            InProcessGame.Run("wait 0.1");

            // Both a keypad key and the close button take the style's colours.
            Assert.Equal(style.ButtonColors, GameObject.Find("Key5").GetComponent<BUIButton>().colors);
            Assert.Equal(style.ButtonColors, GameObject.Find("AgeGateClose").GetComponent<BUIButton>().colors);
        }
    }
}
