/*
 * Exercises the update check that runs at start and the list-update button, both against a local
 * test server whose files each test sets before Start. When the server's version text differs from
 * the program's own version, a question box appears and the update label is shown. Answering Yes
 * or clicking the label ends with updater.log appearing and the window closed or hidden. When the
 * server answers with failure, a failure box appears instead.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace privavik.Tests
{
    public class UpdateTests : FormTest
    {
        string UpdaterLog { get { return Path.Combine(Dir, "updater.log"); } }

        [Fact]
        public void TheSameVersionShowsNothing()
        {
            // The current folder holds no privavik.exe: the check reads the program's own file.
            Start();

            Assert.False(Get<Label>("label_upd_available").Visible);
            Assert.Empty(Dialogs);
        }

        [Fact]
        public void AnotherVersionIsOfferedAndTheLabelStartsTheUpdater()
        {
            Server.Files["/soft/norrifen_ver"] = Encoding.ASCII.GetBytes("9.9.9.9");
            Start();

            // With no answer set, the question is recorded but not accepted, so the window stays
            // open.
            Assert.Equal(new[] { "Version 9.9.9.9 is available, update now?" }, Dialogs);
            Assert.True(Get<Label>("label_upd_available").Visible);
            Assert.True(Form.Visible);

            MouseClick("label_upd_available");
            WaitFor(() => File.Exists(UpdaterLog), 20);
            Assert.True(Form.IsDisposed || !Form.Visible);
        }

        [Fact]
        public void YesStartsTheUpdaterAndClosesTheProgram()
        {
            Server.Files["/soft/norrifen_ver"] = Encoding.ASCII.GetBytes("9.9.9.9");
            AnswerDialogs(DialogResult.Yes);
            Start();

            WaitFor(() => File.Exists(UpdaterLog), 20);
            Assert.True(Form.IsDisposed || !Form.Visible);
        }

        [Fact]
        public void AServerThatAnswers404GivesTheFailureBox()
        {
            // Without the file the server answers 404. The failure box appears at start and again,
            // as the second recorded dialog, from the lists button.
            Server.Files.Remove("/soft/norrifen_ver");
            Start();

            Assert.Equal(new[] { "Failed to connect to update server" }, Dialogs);
            Assert.False(Get<Label>("label_upd_available").Visible);

            Get<Button>("button_UpdateLists").PerformClick();
            Assert.Equal("Failed to connect to update server", Dialogs[1]);
        }

        [Fact]
        public void UpdateListsWritesTheZipsListsAndReloadsTheShownList()
        {
            WriteList("lists/list_nes.dat", "Contra", "Duck Tales");
            // The zip holds two lists: a four-title list and one under gold/. Each is unpacked to
            // the matching path under lists/, and the message counts both.
            using (MemoryStream zip = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                {
                    using (StreamWriter entry = new StreamWriter(archive.CreateEntry("list_nes.dat").Open()))
                        entry.Write("Contra\r\nDuck Tales\r\nMega Man 2\r\nBattletoads\r\n");
                    using (StreamWriter entry = new StreamWriter(archive.CreateEntry("gold/list_nes.dat").Open()))
                        entry.Write("Zelda II\r\n");
                }
                Server.Files["/soft/lists.zip"] = zip.ToArray();
            }
            Start();
            MouseUp("button_nes");
            // Before the update, the shown list has the two titles written above.
            Assert.Equal("2", Get<Label>("label6").Text);

            Get<Button>("button_UpdateLists").PerformClick();

            Assert.Equal(new[] { "Lists updated: 2" }, Dialogs);
            Assert.Equal(4, ReadList("lists/list_nes.dat").Length);
            Assert.Equal(new[] { "Zelda II" }, ReadList("lists/gold/list_nes.dat"));
            // The shown list is reloaded, so the count goes from 2 to 4 without pressing the
            // platform button again.
            Assert.Equal("4", Get<Label>("label6").Text);
        }

        [Fact]
        public void TheCopyrightLinksOpenTheSiteAndTheCalculatorStarts()
        {
            Start();

            MouseClick("label_copyright2");
            Get<Button>("button_calc").PerformClick();

            string[] opened = Opened(2);
            Assert.Contains("xdg-open " + Server.Url, opened);
            // The calculator command is followed by a space and no arguments.
            Assert.Contains("calc ", opened);
        }
    }
}
