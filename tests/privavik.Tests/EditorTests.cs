/*
 * Drives Form1's list editor through its event handlers and checks the .dat files left on disk. A
 * right click on a platform button, or a left click on one whose file is missing, opens
 * panel_EditList for that list and disables the other platform buttons. OK writes the text box's
 * lines to the file and reloads it, so label6 shows the new count, while the close picture leaves
 * the file untouched. The custom list adds a title box and a combo box of the files in
 * lists/extra, and both the title and the chosen path persist in settings across a restart.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using privavik.Properties;
using Xunit;

namespace privavik.Tests
{
    public class EditorTests : FormTest
    {
        /// <summary>
        /// The FormTest base constructor runs first, so the temp folder, fresh settings and working
        /// directory already exist when this three-title NES list is written.
        /// </summary>
        public EditorTests()
        {
            WriteList("lists/list_nes.dat", "Contra", "Duck Tales", "1942");
            Start();
        }

        TextBox Text { get { return Get<TextBox>("EditListTextBox_main"); } }
        Panel Editor { get { return Get<Panel>("panel_EditList"); } }

        [Fact]
        public void ARightClickEditsTheListAndOkSavesAndReloadsIt()
        {
            MouseUp("button_nes", MouseButtons.Right);

            Assert.True(Editor.Visible);
            Assert.True(Get<Label>("label_edited_platform").Visible);
            Assert.Equal("Famicom / NES", Get<Label>("label_edited_platform").Text);
            Assert.False(Get<TextBox>("EditListTextBox_title").Visible);
            // Blank lines are dropped so the comparison holds whether or not the editor text ends
            // with an empty line.
            Assert.Equal(new[] { "Contra", "Duck Tales", "1942" }, Text.Lines.Where(l => l != "").ToArray());
            // The other platform buttons stay disabled while the editor is open. OK, the close
            // picture and delete each enable them again.
            Assert.False(Get<Button>("button_snes").Enabled);

            // Uses Windows line breaks. ReadAllLines splits on \r\n, so the file reads back as
            // exactly four titles.
            Text.Text = "Contra\r\nDuck Tales\r\n1942\r\nBattletoads";
            Get<Button>("EditListButton_OK").PerformClick();

            Assert.False(Editor.Visible);
            Assert.Equal(new[] { "Contra", "Duck Tales", "1942", "Battletoads" }, ReadList("lists/list_nes.dat"));
            // label6 counts the loaded list: it read 3 before and reads 4 after OK reloads the
            // file.
            Assert.Equal("4", Get<Label>("label6").Text);
            Assert.True(Get<Button>("button_snes").Enabled);
        }

        [Fact]
        public void ClearDeleteAndOpenWithActOnTheEditedFile()
        {
            MouseUp("button_nes", MouseButtons.Right);
            Get<Button>("EditListButton_clear").PerformClick();
            Assert.Equal("", Text.Text);

            Get<Button>("EditListButton_OpenIn").PerformClick();
            // Opened waits for the recording script's first line. The path arrives relative to the
            // current folder, which FormTest set to the temp folder.
            Assert.Equal(new[] { "xdg-open lists/list_nes.dat" }, Opened(1));

            Get<Button>("EditListButton_delete").PerformClick();
            // Delete removes the file itself, not just its text, and closes the editor.
            Assert.False(File.Exists(Path.Combine(Dir, "lists/list_nes.dat")));
            Assert.False(Editor.Visible);
            Assert.True(Get<Button>("button_nes").Enabled);
        }

        [Fact]
        public void TheClosePictureLeavesTheFileAsItWas()
        {
            MouseUp("button_nes", MouseButtons.Right);
            Text.Text = "Nothing else";

            // The text change is discarded, so the file afterwards still holds its three original
            // titles.
            Click("EditList_picture_close");

            Assert.False(Editor.Visible);
            Assert.Equal(new[] { "Contra", "Duck Tales", "1942" }, ReadList("lists/list_nes.dat"));
            Assert.True(Get<Button>("button_nes").Enabled);
        }

        [Fact]
        public void TheNorrifenHataButtonOpensItsEditorThroughItsOwnHandler()
        {
            // Cyrillic titles check the round trip through Encoding.Default, which WriteList and
            // ReadList both use.
            WriteList("lists/norrifen-hata.dat", "Дом", "Баня");

            MouseUp("button_norrifenHata", MouseButtons.Right);
            Assert.True(Editor.Visible);
            Assert.Equal("NORRIFEN-Хата", Get<Label>("label_edited_platform").Text);
            Text.Text = "Дом\r\nБаня\r\nСарай";
            Get<Button>("EditListButton_OK").PerformClick();

            // 3 because OK reloads the list it just saved, the Hata one.
            Assert.Equal("3", Get<Label>("label6").Text);
            Assert.Equal(new[] { "Дом", "Баня", "Сарай" }, ReadList("lists/norrifen-hata.dat"));
        }

        [Fact]
        public void APlatformWithoutAListOpensTheEmptyEditorAndOkCreatesIt()
        {
            // With the lists folder gone, a left click on SNES finds no file and opens an empty
            // editor instead of loading. OK then has to create both the folder and
            // lists/list_snes.dat.
            Directory.Delete(Path.Combine(Dir, "lists"), true);

            MouseUp("button_snes");
            Assert.True(Editor.Visible);
            Assert.Equal("", Text.Text);
            Text.Text = "Chrono Trigger\r\nEarthBound";
            Get<Button>("EditListButton_OK").PerformClick();

            Assert.Equal(new[] { "Chrono Trigger", "EarthBound" }, ReadList("lists/list_snes.dat"));
            Assert.False(Editor.Visible);
            Assert.Equal("2", Get<Label>("label6").Text);
            // The new list is loaded at once, so a roll lands on one of its two titles.
            Assert.Contains(Roll(), new[] { "Chrono Trigger", "EarthBound" });
        }

        [Fact]
        public void TheCustomListTakesItsTitleAndListFromItsEditor()
        {
            MouseUp("button_extra", MouseButtons.Right);
            // The title box and list picker appear only for the custom list; the NES editor keeps
            // the title box hidden.
            Assert.True(Get<TextBox>("EditListTextBox_title").Visible);
            Assert.True(Get<ComboBox>("EditListComboBox").Visible);
            Assert.Equal("<Custom>", Get<TextBox>("EditListTextBox_title").Text);

            Get<TextBox>("EditListTextBox_title").Text = "Стрим";
            Text.Text = "Quake\r\nDoom";
            Get<Button>("EditListButton_OK").PerformClick();

            Assert.Equal(new[] { "Quake", "Doom" }, ReadList("lists/extra/extra.dat"));
            Assert.Equal("Стрим", Get<Button>("button_extra").Text);
            Assert.Equal("Стрим", Get<Label>("label_platform").Text);
            Assert.Equal("2", Get<Label>("label6").Text);

            // Another list of lists/extra is picked from the combo box.
            WriteList("lists/extra/shooters.dat", "Blood", "Duke Nukem 3D", "Heretic");
            MouseUp("button_extra", MouseButtons.Right);
            ComboBox lists = Get<ComboBox>("EditListComboBox");
            // The drop-down handler fills the combo box from the files in lists/extra, so it is
            // raised before the items are read. Each item is a file name without its .dat
            // extension.
            Raise(lists, "OnDropDown", System.EventArgs.Empty);
            Assert.Contains("shooters", lists.Items.Cast<string>());
            lists.SelectedItem = "shooters";
            // Selecting an item saves the path immediately and loads that file into the editor
            // text.
            Assert.Equal("extra/shooters", Settings.Default.ExtraListPath);
            Assert.StartsWith("Blood", Text.Text);
            Get<Button>("EditListButton_OK").PerformClick();
            // 3 because the selected list is now shooters.dat, which has three titles.
            Assert.Equal("3", Get<Label>("label6").Text);

            // The title comes back when the program starts again.
            Restart();
            // Restart reloads settings from disk, so the title and the extra/shooters path both
            // survive. The left click then loads that three-title list.
            Assert.Equal("Стрим", Get<Button>("button_extra").Text);
            MouseUp("button_extra");
            Assert.Equal("Стрим", Get<Label>("label_platform").Text);
            Assert.Equal("3", Get<Label>("label6").Text);
        }

        [Fact]
        public void DeleteRemovesTheRolledTitleOnceFromTheFileAndTheList()
        {
            // Four equal titles make the roll result certain and show that delete removes one
            // line, not every match.
            WriteList("lists/extra/extra.dat", "Quake", "Quake", "Quake", "Quake");
            MouseUp("button_extra");
            Assert.Equal("4", Get<Label>("label6").Text);
            Assert.Equal("Quake", Roll());
            Assert.True(Get<Button>("button_del").Visible);

            MouseUp("button_del");

            Assert.Equal(new[] { "Quake", "Quake", "Quake" }, ReadList("lists/extra/extra.dat"));
            Assert.Equal("3", Get<Label>("label6").Text);
            // Games is the form's private games array, read by reflection, and it shrinks along
            // with the file.
            Assert.Equal(3, Games.Length);
            // Once the rolled title is gone, button_del is hidden and button_descr_del is
            // disabled.
            Assert.False(Get<Button>("button_del").Visible);
            Assert.False(Get<Button>("button_descr_del").Enabled);
        }
    }
}
