/*
 * Drives the main window through loading a platform list, narrowing it, rolling it and using the
 * result. The constructor writes a six-title list and starts the window for each test, and the
 * tests then press buttons and read back controls and private fields. Data goes from the list file
 * on disk into the shown list (read through Games), the count in label6 and the roll button's
 * enabled state. A roll then fills the reel labels and MainLabel. With one title or none, the roll
 * button stays disabled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace privavik.Tests
{
    public class RollTests : FormTest
    {
        /// <summary>
        /// Three titles start with D once the quote mark is skipped, one starts with a digit and
        /// only one starts with C, so every filter below has something to keep and something to
        /// drop.
        /// </summary>
        static readonly string[] Nes = { "Contra", "Duck Tales", "1942", "Double Dragon", "\"Dig Dug\"", "Mega Man 2" };

        /// <summary>
        /// The file is read when a platform button is pressed, not at start. Tests that write
        /// another list after Start still see it, as long as they press its button afterwards.
        /// </summary>
        public RollTests()
        {
            WriteList("lists/list_nes.dat", Nes);
            Start();
        }

        [Fact]
        public void APlatformButtonLoadsItsListAndEnablesRoll()
        {
            MouseUp("button_nes");

            Assert.Equal("Famicom / NES", Get<Label>("label_platform").Text);
            Assert.True(Get<Label>("label_platform").Visible);
            // label6 holds the number of titles in the loaded list.
            Assert.Equal("6", Get<Label>("label6").Text);
            Assert.True(Get<Button>("button1").Enabled);
            Assert.True(Get<TextBox>("textBox_letter").Enabled);
            Assert.True(Get<CheckBox>("checkBox_digits").Enabled);
            // Loading a list leaves the list editor hidden.
            Assert.False(Get<Panel>("panel_EditList").Visible);

            // The special panel's buttons and "Кот в мешке" load theirs the same way.
            WriteList("lists/cat.dat", "A", "", "B", "C");
            // The empty line between A and B is dropped on load, so four lines give a count of 3.
            MouseUp("button_cat");
            Assert.Equal("3", Get<Label>("label6").Text);
            Assert.Equal(new[] { "A", "B", "C" }, Games);
        }

        [Fact]
        public void AListOfOneTitleLeavesRollDisabled()
        {
            WriteList("lists/list_snes.dat", "Chrono Trigger");
            MouseUp("button_snes");

            Assert.Equal("1", Get<Label>("label6").Text);
            // A single title leaves nothing to choose between, so roll stays off even though the
            // count reads 1.
            Assert.False(Get<Button>("button1").Enabled);
        }

        [Fact]
        public void RollSpinsAndStopsOnATitleOfTheList()
        {
            MouseUp("button_nes");
            Stopwatch watch = Stopwatch.StartNew();

            // With ultraStop off, the roll is left to end by itself, and the one-second check
            // below relies on that.
            string result = Roll(ultraStop: false);

            Assert.True(watch.Elapsed.TotalSeconds > 1, "the fast phase runs for a while");
            Assert.Contains(result, Nes);
            // A finished roll marks the result in bold, shows the search icons, disables ultra
            // stop and re-enables roll and the platform buttons.
            Assert.True(Get<Label>("label2").Font.Bold);
            Assert.True(Get<PictureBox>("pictureBox_youtube").Visible);
            Assert.True(Get<PictureBox>("pictureBox_hltb").Visible);
            Assert.False(Get<Button>("button_flat").Enabled);
            Assert.True(Get<Button>("button1").Enabled);
            Assert.True(Get<Button>("button_nes").Enabled);
            // MainLabel is the private field that holds the chosen title, and it must equal the
            // returned result.
            Assert.Equal(result, (string)Field("MainLabel"));
        }

        [Fact]
        public void UltraStopEndsTheFastPhaseAtOnce()
        {
            MouseUp("button_nes");
            // PerformClick starts the roll and returns at once. While the wheel spins, button_flat
            // is enabled and the platform buttons are locked.
            Get<Button>("button1").PerformClick();
            Assert.True(Get<Button>("button_flat").Enabled);
            Assert.False(Get<Button>("button_nes").Enabled);
            // stopwheel counts down as the wheel turns. Waiting for a drop of five makes sure the
            // fast phase is under way before ultra stop is pressed.
            int steps = (int)Field("stopwheel");
            WaitFor(() => (int)Field("stopwheel") <= steps - 5);

            Get<Button>("button_flat").PerformClick();
            Stopwatch watch = Stopwatch.StartNew();
            WaitFor(() => !(bool)Field("rolling"));

            // After ultra stop the roll must settle within 2.5 seconds.
            Assert.True(watch.Elapsed.TotalSeconds < 2.5, "stopped in " + watch.Elapsed);
            Assert.Contains(Get<Label>("label2").Text, Nes);
        }

        [Fact]
        public void TheLetterAndDigitsNarrowTheListAndTheCount()
        {
            MouseUp("button_nes");
            TextBox letter = Get<TextBox>("textBox_letter");
            CheckBox digits = Get<CheckBox>("checkBox_digits");

            // A leading quote mark is skipped before the letter.
            letter.Text = "D";
            // Worked case for D: Duck Tales, Double Dragon and "Dig Dug" stay in list order, while
            // Contra, 1942 and Mega Man 2 drop.
            Assert.Equal(new[] { "Duck Tales", "Double Dragon", "\"Dig Dug\"" }, Games);
            Assert.Equal("3", Get<Label>("label6").Text);
            string result = Roll();
            // The quote is trimmed from the result the same way before the letter is checked.
            Assert.StartsWith("D", result.TrimStart('"'));
            // Rolling does not change the filtered list.
            Assert.Equal(3, Games.Length);

            letter.Text = "Z";
            // No title starts with Z, so the list empties, the count shows 0 and roll turns off.
            Assert.Empty(Games);
            Assert.Equal("0", Get<Label>("label6").Text);
            Assert.False(Get<Button>("button1").Enabled);

            letter.Text = "C";
            digits.Checked = true;
            // Letter and digits combine as a union in list order: Contra matches C and 1942
            // matches the digit rule.
            Assert.Equal(new[] { "Contra", "1942" }, Games);
            Assert.Equal("2", Get<Label>("label6").Text);

            letter.Text = "";
            // An empty letter with digits checked leaves only the digit titles. One title is left,
            // so roll is disabled.
            Assert.Equal(new[] { "1942" }, Games);
            Assert.False(Get<Button>("button1").Enabled);

            digits.Checked = false;
            // Unchecking digits with no letter set restores all six titles.
            Assert.Equal(6, Games.Length);
            Assert.True(Get<Button>("button1").Enabled);

            // Without a title that begins with a digit, the letter matches stay.
            WriteList("lists/list_snes.dat", "Contra III", "Chrono Trigger", "Zelda");
            MouseUp("button_snes");
            digits.Checked = true;
            letter.Text = "C";
            // Here digits is checked before the letter is set, and the outcome matches the earlier
            // order.
            Assert.Equal(new[] { "Contra III", "Chrono Trigger" }, Games);
            Assert.Equal("2", Get<Label>("label6").Text);
        }

        [Fact]
        public void SearchIconsAndReelLabelsOpenTheirSearchesAndCopyTheTitle()
        {
            MouseUp("button_nes");
            string result = Roll();

            // This icon copies the rolled title to the clipboard.
            MouseClick("pictureBox_youtube");
            Assert.Equal(result, Clipboard.GetText());
            MouseClick("pictureBox_emupara");
            MouseClick("pictureBox_hltb");
            // label_small_top searches for and copies its own text, not the rolled result.
            string top = Get<Label>("label_small_top").Text;
            MouseUp("label_small_top");
            Assert.Equal(top, Clipboard.GetText());

            // The helpers start at once and may finish in any order; the title is URL-encoded.
            string[] opened = Opened(4);
            // The video search adds the platform name to the title. The other searches use the
            // title or label text alone.
            Assert.Contains("xdg-open https://www.youtube.com/results?search_query=" + Uri.EscapeDataString(result + " Famicom / NES"), opened);
            Assert.Contains("xdg-open http://www.emuparadise.me/roms/search.php?query=" + Uri.EscapeDataString(result) + "&section=roms&sysid=13", opened);
            Assert.Contains("xdg-open https://howlongtobeat.com/?q=" + Uri.EscapeDataString(result), opened);
            Assert.Contains("xdg-open https://gamefaqs.gamespot.com/search?game=" + Uri.EscapeDataString(top), opened);
        }

        [Fact]
        public void WriteLogsAppendsEveryRollToTheLog()
        {
            MouseUp("button_nes");
            // With the log box checked, each roll appends one line to log.txt, so two rolls give
            // exactly two lines.
            Get<CheckBox>("checkBox_logs").Checked = true;

            string first = Roll();
            string second = Roll();

            string[] log = File.ReadAllLines(Path.Combine(Dir, "log.txt"));
            Assert.Equal(2, log.Length);
            // Each line ends with the platform name in parentheses, a dash and the title. The text
            // before that is not checked.
            Assert.EndsWith(" (Famicom / NES) - " + first, log[0]);
            Assert.EndsWith(" (Famicom / NES) - " + second, log[1]);
        }

        [Fact]
        public void EditEndAndResetReorderThePlatformButtons()
        {
            Button selector = Get<Button>("button_selectPlatforms");

            // Each click moves the selector on: END while buttons are being picked, Reset once the
            // picking has ended, then Edit again.
            selector.PerformClick();
            Assert.Equal("END", selector.Text);
            // In this mode a platform press marks the button red and does not open the editor.
            MouseUp("button_snes");
            MouseUp("button_zx");
            Assert.Equal(Color.Red, Get<Button>("button_snes").BackColor);
            Assert.False(Get<Panel>("panel_EditList").Visible);

            // Ending the edit puts the picked buttons on one row in the order they were picked, 79
            // pixels apart (32 then 111), and hides the others.
            selector.PerformClick();
            Assert.Equal("Reset", selector.Text);
            Assert.Equal(new Point(32, 466), Get<Button>("button_snes").Location);
            Assert.Equal(new Point(111, 466), Get<Button>("button_zx").Location);
            Assert.False(Get<Button>("button_nes").Visible);

            // Reset returns each button to its designer position and restores the default button
            // colour.
            selector.PerformClick();
            Assert.Equal("Edit", selector.Text);
            // Back at the designer's location of the twelfth button.
            Assert.Equal(new Point(901, 466), Get<Button>("button_snes").Location);
            Assert.True(Get<Button>("button_nes").Visible);
            Assert.Equal(Color.FromArgb(64, 64, 64).ToArgb(), Get<Button>("button_snes").BackColor.ToArgb());
        }
    }
}
