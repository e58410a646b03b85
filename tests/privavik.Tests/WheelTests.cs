/*
 * Covers wheel-style lists, whose entries carry descriptions, links, timers and pictures. Rolled
 * names come from a short list such as wheel.dat. Descriptions are looked up by name in a file
 * whose lines are name|text, with optional lnk= and timer= parts, and ## in the text becomes a
 * line break. Clicking a reel label after a roll opens a description panel that disables the reel
 * label and the wheel button until OK is pressed. Event mode adds pictures, a timer label and the
 * anti-twist box.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace privavik.Tests
{
    public class WheelTests : FormTest
    {
        /// <summary>
        /// This description file is shared by the tests. Most tests then write wheel.dat itself
        /// before pressing the wheel button.
        /// </summary>
        public WheelTests()
        {
            WriteList("lists/wheel_list.dat",
                "Extra life|One more try##for everyone|lnk=https://example.org/life",
                "Skip a game|The next game is skipped",
                "Wait|Wait a little|timer=0:02");
            Start();
        }

        Panel Description { get { return Get<Panel>("panel_descr"); } }

        [Fact]
        public void TheWheelLoadsAndRollsAndARightClickOrAMissingFileOpensItsEditor()
        {
            // No wheel.dat exists yet, so the press opens the editor. OK then saves its lines as
            // the wheel list.
            MouseUp("button_wheel");
            Assert.True(Get<Panel>("panel_EditList").Visible);
            Get<TextBox>("EditListTextBox_main").Text = "Extra life\r\nSkip a game";
            Get<Button>("EditListButton_OK").PerformClick();
            Assert.Equal(new[] { "Extra life", "Skip a game" }, ReadList("lists/wheel.dat"));

            MouseUp("button_wheel");
            // The platform name may appear in either language.
            Assert.Contains(Get<Label>("label_platform").Text, new[] { "Wheel of fortune", "Колесо добра" });
            Assert.Equal("2", Get<Label>("label6").Text);
            Assert.Contains(Roll(), new[] { "Extra life", "Skip a game" });
            // button_del appears after a wheel roll.
            Assert.True(Get<Button>("button_del").Visible);

            // A right-button release opens the editor with the current list, even though the file
            // now exists.
            MouseUp("button_wheel", MouseButtons.Right);
            Assert.True(Get<Panel>("panel_EditList").Visible);
            Assert.StartsWith("Extra life", Get<TextBox>("EditListTextBox_main").Text);
        }

        [Fact]
        public void AClickOnARolledEntryShowsItsDescriptionAndLink()
        {
            WriteList("lists/wheel.dat", "Extra life", "Skip a game");
            MouseUp("button_wheel");
            Roll();

            // Two entries alternate on the reel, so label1 shows the one label2 doesn't.
            foreach (string label in new[] { "label2", "label1" })
            {
                string entry = Get<Label>(label).Text;
                MouseUp(label);
                Assert.True(Description.Visible);
                Assert.Equal(entry, Get<Label>("label_descr_title").Text);
                // Only Extra life has a link and a two-line text, so each pass checks the panel
                // for whichever entry that label holds.
                bool link = entry == "Extra life";
                Assert.Equal(link ? "One more try\nfor everyone" : "The next game is skipped", Get<RichTextBox>("richTextBox_descr_text").Text);
                Assert.Equal(link, Get<Button>("button_descr_link").Visible);
                Assert.False(Get<Label>("label1").Enabled);
                Assert.False(Get<Button>("button_wheel").Enabled);
                if (link)
                {
                    Get<Button>("button_descr_link").PerformClick();
                    // The link button opens the lnk= address.
                    Assert.Equal(new[] { "xdg-open https://example.org/life" }, Opened(1));
                }

                Get<Button>("button_panel_descr_OK").PerformClick();
                Assert.False(Description.Visible);
                Assert.True(Get<Label>("label1").Enabled);
                Assert.True(Get<Button>("button_wheel").Enabled);
            }
        }

        [Fact]
        public void AnEntryWithoutADescriptionShowsNoPanel()
        {
            // This name has no description line, so clicking it opens no panel and disables
            // nothing.
            WriteList("lists/wheel.dat", "Nothing here", "Nothing here");
            MouseUp("button_wheel");
            Roll();

            MouseUp("label2");

            Assert.False(Description.Visible);
            Assert.True(Get<Label>("label1").Enabled);
        }

        [Fact]
        public void ATimerEntryCountsDownInTheMiddleLabelAndEndsOnItsName()
        {
            // Wait carries timer=0:02. Clicking it plays the start sound, counts down in label2,
            // puts the name back and plays the end sound.
            WriteList("lists/wheel.dat", "Wait", "Wait");
            MouseUp("button_wheel");
            Roll();

            MouseUp("label2");
            Assert.True(Description.Visible);
            WaitForSound("audio/timer/timer_main.wav");
            WaitFor(() => Get<Label>("label2").Text == "00:01", 5);
            WaitFor(() => Get<Label>("label2").Text == "Wait", 5);
            WaitForSound("audio/timer/timer_end.wav");
        }

        [Fact]
        public void TheCustomListReadsItsOwnDescriptions()
        {
            // The extra button takes names from extra.dat and descriptions from extra_list.dat,
            // both under lists/extra.
            WriteList("lists/extra/extra.dat", "Quake", "Quake");
            WriteList("lists/extra/extra_list.dat", "Quake|Fast shooter");
            MouseUp("button_extra");
            Roll();

            MouseUp("label2");

            Assert.True(Description.Visible);
            Assert.Equal("Fast shooter", Get<RichTextBox>("richTextBox_descr_text").Text);
        }

        [Fact]
        public void EventModeShowsPicturesStartsTheCountdownAndTheAntiTwistBox()
        {
            WriteList("lists/norrifen-hata.dat", "Дом", "Баня");
            MouseUp("button_norrifenHata");
            Assert.False(Get<CheckBox>("antipodkrutka").Visible);

            // The hidden spot of the button, while its list is shown.
            MouseUp("button_norrifenHata", MouseButtons.Right, 35, 30);
            // hataevent is the private event-mode flag, and the anti-twist box is shown only while
            // it is set.
            Assert.True((bool)Field("hataevent"));
            Assert.True(Get<CheckBox>("antipodkrutka").Visible);
            Assert.False(Get<Panel>("panel_EditList").Visible);

            Directory.CreateDirectory(Path.Combine(Dir, "pics"));
            using (Bitmap picture = new Bitmap(8, 8))
                picture.Save(Path.Combine(Dir, "pics/ab.png"), ImageFormat.Png);
            // In event mode, img= before a name makes the reel label show that picture with empty
            // text.
            WriteList("lists/wheel.dat", "img=pics/ab.png Star", "img=pics/ab.png Star");
            MouseUp("button_wheel");
            Roll();
            Assert.NotNull(Get<Label>("label2").Image);
            Assert.Equal("", Get<Label>("label2").Text);

            // Rolling this entry in event mode hides label2 and shows the timer label.
            WriteList("lists/wheel.dat", "Штиль", "Штиль");
            MouseUp("button_wheel");
            Roll();
            Assert.True(Get<Label>("labelHatatimer").Visible);
            Assert.False(Get<Label>("label2").Visible);

            // While the box is checked no roll ends through the final twist.
            Get<CheckBox>("antipodkrutka").Checked = true;
            WriteList("lists/wheel.dat", "Extra life", "Skip a game");
            MouseUp("button_wheel");
            // Eight start-and-stop rounds. rollnext is read right after each start and must not be
            // 3 in any of them.
            for (int i = 0; i < 8; i++)
            {
                Get<Button>("button1").PerformClick();
                Assert.NotEqual(3, (int)Field("rollnext"));
                Get<Button>("button_flat").PerformClick();
                WaitFor(() => !(bool)Field("rolling"));
            }

            // Loading the list again and repeating the right-click turns event mode off and hides
            // the box.
            MouseUp("button_norrifenHata");
            MouseUp("button_norrifenHata", MouseButtons.Right, 35, 30);
            Assert.False((bool)Field("hataevent"));
            Assert.False(Get<CheckBox>("antipodkrutka").Visible);
        }
    }
}
