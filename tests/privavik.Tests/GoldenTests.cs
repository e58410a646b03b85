/*
 * Checks Form1's golden mode, in which a platform list lists/list_X.dat can have a golden list at
 * lists/gold/list_X.dat; label6 shows the golden count in brackets. With checkBox_gold checked,
 * lists/Gold.dat is counted instead. Garant keeps a count of plain rolls in GarantCount, makes a
 * roll golden after at most GarantValue plain ones, shows that result in gold and resets the count
 * to 0. The tests also cover the garant value box's input rules, editing the golden list through
 * button_edit, and the settings surviving a restart.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using privavik.Properties;
using Xunit;

namespace privavik.Tests
{
    public class GoldenTests : FormTest
    {
        /// <summary>
        /// Nes and Gold share no title, so any result shows which list it came from.
        /// </summary>
        static readonly string[] Nes = { "Contra", "Duck Tales", "1942", "Double Dragon", "Mega Man 2", "Battletoads" };
        static readonly string[] Gold = { "Zelda II", "Zanac", "Metroid" };

        public GoldenTests()
        {
            WriteList("lists/list_nes.dat", Nes);
            WriteList("lists/gold/list_nes.dat", Gold);
            Start();
        }

        [Fact]
        public void GoldenGamesLoadTheGoldenListOfTheLoadedList()
        {
            MouseUp("button_nes");
            Assert.False(Get<Button>("button_edit").Visible);

            // Checking golden shows button_edit and checkBox_gold and counts the golden list of
            // the NES list already loaded, giving 6 plain and 3 golden.
            Get<CheckBox>("checkBox_golden").Checked = true;
            Assert.True(Get<Button>("button_edit").Visible);
            Assert.True(Get<CheckBox>("checkBox_gold").Visible);
            Assert.Equal("6 (3)", Get<Label>("label6").Text);

            WriteList("lists/Gold.dat", "Kirby", "Gimmick!");
            Get<CheckBox>("checkBox_gold").Checked = true;
            // The NES list is reloaded with checkBox_gold on, so the bracket now counts Gold.dat's
            // two titles.
            MouseUp("button_nes");
            Assert.Equal("6 (2)", Get<Label>("label6").Text);

            // The letter narrows the golden list too.
            Get<CheckBox>("checkBox_gold").Checked = false;
            MouseUp("button_nes");
            // With gold off again, the golden list is gold/list_nes.dat. Z matches none of the six
            // plain titles but does match Zelda II and Zanac of the three golden ones, giving 0
            // (2).
            Get<TextBox>("textBox_letter").Text = "Z";
            Assert.Equal("0 (2)", Get<Label>("label6").Text);
        }

        [Fact]
        public void GarantMakesTheRollAfterVPlainOnesGoldenAndKeepsTheCount()
        {
            Get<CheckBox>("checkBox_golden").Checked = true;
            Get<CheckBox>("checkBox_garant").Checked = true;
            Assert.True(Get<TextBox>("textBox_garantValue").Enabled);
            // With a value of 2, at most two plain rolls come before a golden one, so the loop
            // below ends within three rolls.
            Get<TextBox>("textBox_garantValue").Text = "2";
            MouseUp("button_nes");

            int rolls = 0;
            string result;
            do
            {
                result = Roll();
                rolls++;
            } while (Nes.Contains(result));
            Assert.True(rolls <= 3, rolls + " rolls");
            Assert.Contains(result, Gold);
            Assert.Equal(Color.Gold, Get<Label>("label2").ForeColor);
            Assert.Equal(0, Settings.Default.GarantCount);

            // The next roll starts from the list again: only a golden roll gives a golden title.
            result = Roll();
            // Either outcome is allowed: a plain roll raises the count to 1, while a golden one
            // leaves it at 0.
            Assert.True(Nes.Contains(result) && Settings.Default.GarantCount == 1 || Gold.Contains(result) && Settings.Default.GarantCount == 0);

            int count = Settings.Default.GarantCount;
            // Restart reloads settings from disk, and the count, the checkbox and the value must
            // all come back unchanged.
            Restart();
            Assert.Equal(count, Settings.Default.GarantCount);
            Assert.True(Get<CheckBox>("checkBox_garant").Checked);
            Assert.Equal("2", Get<TextBox>("textBox_garantValue").Text);
        }

        [Fact]
        public void TheLastTitleOfTheGoldenListIsShownGoldAndRollKeepsRollingAfterIt()
        {
            WriteList("lists/gold/list_nes.dat", "Zelda II");
            Get<CheckBox>("checkBox_golden").Checked = true;
            Get<CheckBox>("checkBox_garant").Checked = true;
            Get<TextBox>("textBox_garantValue").Text = "1";
            // With the value at 1 and the count already at 1, the very first roll is golden.
            Settings.Default.GarantCount = 1;
            MouseUp("button_nes");

            Assert.Equal("Zelda II", Roll());
            Assert.Equal(Color.Gold, Get<Label>("label2").ForeColor);

            // After a golden roll on a golden list of one title, Roll rolls the loaded list again.
            string[] results = { Roll(), Roll(), Roll() };
            // At least one of the next three rolls must come from the plain list, which shows Roll
            // carries on after the lone golden title.
            Assert.Contains(results, result => Nes.Contains(result));
        }

        [Fact]
        public void TheGarantValueTakesOnlyNumbersFromOneTo99()
        {
            TextBox value = Get<TextBox>("textBox_garantValue");
            value.Text = "0";
            value.Text = "abc";
            value.Text = "100";
            // 0, abc and 100 are each rejected and the setting keeps its default of 10, while 25
            // is accepted.
            Assert.Equal(10, Settings.Default.GarantValue);
            value.Text = "25";
            Assert.Equal(25, Settings.Default.GarantValue);

            KeyPressEventArgs letter = new KeyPressEventArgs('a'), digit = new KeyPressEventArgs('7'), back = new KeyPressEventArgs('\b');
            Raise(value, "OnKeyPress", letter);
            Raise(value, "OnKeyPress", digit);
            Raise(value, "OnKeyPress", back);
            // The KeyPress handler swallows letters, but digits and backspace pass so the box can
            // still be edited.
            Assert.True(letter.Handled);
            Assert.False(digit.Handled);
            Assert.False(back.Handled);
        }

        [Fact]
        public void EditGoldEditsTheGoldenListOfTheLoadedList()
        {
            Get<CheckBox>("checkBox_golden").Checked = true;
            MouseUp("button_nes");

            // Opens the editor on the loaded platform's golden list rather than on
            // lists/list_nes.dat, and label_editGold_title marks that mode.
            Get<Button>("button_edit").PerformClick();
            Assert.True(Get<Panel>("panel_EditList").Visible);
            Assert.True(Get<Label>("label_editGold_title").Visible);
            Assert.StartsWith("Zelda II", Get<TextBox>("EditListTextBox_main").Text);
            Get<TextBox>("EditListTextBox_main").Text = "Zelda II\r\nZanac\r\nMetroid\r\nKid Icarus";
            Get<Button>("EditListButton_OK").PerformClick();

            Assert.Equal(new[] { "Zelda II", "Zanac", "Metroid", "Kid Icarus" }, ReadList("lists/gold/list_nes.dat"));
            // The plain count stays at 6, and the bracket shows the four golden titles just saved.
            Assert.Equal("6 (4)", Get<Label>("label6").Text);
            Assert.False(Get<Panel>("panel_EditList").Visible);
        }
    }
}
