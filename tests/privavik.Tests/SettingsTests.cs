/*
 * Checks that the settings panel and its controls change the window, and that choices stored in
 * Settings.Default carry over into a new window. Some tests save settings before Start, so the
 * window applies them on load. Others change controls and call Restart to show the values reach
 * the next window. Sliding panels and sounds are awaited with WaitFor and WaitForSound rather than
 * checked at once.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using privavik.Properties;
using Xunit;

namespace privavik.Tests
{
    public class SettingsTests : FormTest
    {
        [Fact]
        public void TheGearSlidesTheSettingsPanelInAndOut()
        {
            Start();
            Panel panel = Get<Panel>("infoPanel");

            // The gear starts a slide. The close button is enabled only once the panel has
            // arrived, so the test waits for it.
            Click("settings_pictureBox1");
            WaitFor(() => Get<Button>("button_infopanel_close").Enabled, 10);
            // Fully open, the panel's left edge is at 1024 - 216 = 808.
            Assert.Equal(1024 - 27 * 8, panel.Left);
            Assert.True(Get<CheckBox>("checkBox_logs").Enabled);

            // Closing takes effect at once: the panel is hidden, moved back to 1024 and its close
            // button disabled, with no wait.
            Click("settings_pictureBox1");
            Assert.False(panel.Visible);
            Assert.Equal(1024, panel.Left);
            Assert.False(Get<Button>("button_infopanel_close").Enabled);
        }

        [Fact]
        public void SettingsSavedByOneWindowAreAppliedByTheNext()
        {
            // These colours reach the window only through its load, because they are saved before
            // Start.
            Settings.Default.ButtonCustomColor = Color.FromArgb(10, 20, 30);
            Settings.Default.ButtonTextColor = Color.FromArgb(200, 100, 0);
            Settings.Default.RollTextColor = Color.FromArgb(250, 200, 100);
            Settings.Default.Save();
            Start();
            // The check boxes, text and voice speed are set through the window itself, and Restart
            // must carry them over.
            Get<CheckBox>("checkBox_logs").Checked = true;
            Get<CheckBox>("checkBox_golden").Checked = true;
            Get<CheckBox>("checkBox_garant").Checked = true;
            Get<TextBox>("textBox_garantValue").Text = "7";
            Click("pictureBox_Voice");
            Get<TrackBar>("VoiceTrackBar").Value = -4;
            // Setting Value does not raise Scroll, so OnScroll is invoked to make the form copy
            // the value into its label and field.
            Raise(Get<TrackBar>("VoiceTrackBar"), "OnScroll", System.EventArgs.Empty);
            Assert.Equal("-4", Get<Label>("VoiceLabel_speechSpeed").Text);

            Restart();

            Assert.True(Get<CheckBox>("checkBox_logs").Checked);
            Assert.True(Get<CheckBox>("checkBox_golden").Checked);
            // With the golden box checked, button_edit is shown after the restart.
            Assert.True(Get<Button>("button_edit").Visible);
            Assert.True(Get<CheckBox>("checkBox_garant").Checked);
            Assert.Equal("7", Get<TextBox>("textBox_garantValue").Text);
            Assert.True(Get<TrackBar>("VoiceTrackBar").Visible);
            Assert.Equal(-4, Get<TrackBar>("VoiceTrackBar").Value);
            // speechspeed, the form's private field, comes back as -4 along with the bar.
            Assert.Equal(-4, (int)Field("speechspeed"));
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), Get<Button>("button_nes").BackColor.ToArgb());
            Assert.Equal(Color.FromArgb(200, 100, 0).ToArgb(), Get<Button>("button_nes").ForeColor.ToArgb());
            Assert.Equal(Color.FromArgb(250, 200, 100).ToArgb(), Get<Label>("label_platform").ForeColor.ToArgb());

            // The roll's side labels take the roll colour at 60 %.
            WriteList("lists/list_nes.dat", "Contra", "Duck Tales");
            MouseUp("button_nes");
            Roll();
            Assert.Equal(Color.FromArgb(250, 200, 100).ToArgb(), Get<Label>("label2").ForeColor.ToArgb());
            // Worked numbers at 60 %: 250·0.6 = 150, 200·0.6 = 120, 100·0.6 = 60.
            Assert.Equal(Color.FromArgb(150, 120, 60).ToArgb(), Get<Label>("label1").ForeColor.ToArgb());

            // The voice picture turns speech off again and hides the bar.
            Click("pictureBox_Voice");
            Assert.False(Get<TrackBar>("VoiceTrackBar").Visible);
            // The stored setting is turned off, not just the bar hidden.
            Assert.False(Settings.Default.Voice);
        }

        [Fact]
        public void ZoomStretchAndResetActOnTheSavedBackground()
        {
            // A blank 20×20 PNG is enough to act as the saved background.
            using (Bitmap picture = new Bitmap(20, 20))
                picture.Save(Path.Combine(Dir, "bg.png"), ImageFormat.Png);
            Settings.Default.BackgroundImagePath = Path.Combine(Dir, "bg.png");
            Settings.Default.ButtonCustomColor = Color.FromArgb(10, 20, 30);
            // A custom button colour is saved too, so the reset below can be seen undoing it.
            Settings.Default.Save();
            Start();
            Assert.NotNull(Form.BackgroundImage);

            Click("settings_pictureBox1");
            // The layout buttons sit on the settings panel, so the test waits until it has opened
            // before pressing them.
            WaitFor(() => Get<Button>("button_infopanel_close").Enabled, 10);
            Get<Button>("button_zoomBG").PerformClick();
            Assert.Equal(ImageLayout.Zoom, Form.BackgroundImageLayout);
            Get<Button>("button_karmik").PerformClick();
            Assert.Equal(ImageLayout.Stretch, Form.BackgroundImageLayout);
            // Stretch is also stored in the settings, not only applied to the form.
            Assert.Equal(ImageLayout.Stretch, Settings.Default.BackgroundLayout);

            // Colour reset clears the image, layout, back colour, button colour and saved path.
            // The restart below shows the cleared values persist.
            Get<Button>("button_colorReset").PerformClick();

            Assert.Null(Form.BackgroundImage);
            Assert.Equal(ImageLayout.None, Form.BackgroundImageLayout);
            Assert.Equal(Color.FromArgb(42, 42, 42).ToArgb(), Form.BackColor.ToArgb());
            Assert.Equal(Color.FromArgb(64, 64, 64).ToArgb(), Get<Button>("button_nes").BackColor.ToArgb());
            Assert.Equal("", Settings.Default.BackgroundImagePath);
            Restart();
            Assert.Null(Form.BackgroundImage);
            Assert.Equal(Color.FromArgb(64, 64, 64).ToArgb(), Get<Button>("button_nes").BackColor.ToArgb());
        }

        [Fact]
        public void TheArrowSlidesTheSpecialButtonsUpAndBackDownAndMarioLoadsItsListWithItsSound()
        {
            WriteList("lists/mario.dat", "Super Mario Bros.", "Mario Land");
            Start();
            Panel panel = Get<Panel>("panel_specbuttons");
            PictureBox arrow = Get<PictureBox>("pictureBox_specbuttons");
            // The click goes to whatever control is topmost at the arrow's centre, so it also
            // checks that nothing covers the arrow.
            Point centre = new Point(arrow.Left + arrow.Width / 2, arrow.Top + arrow.Height / 2);

            Raise(Form.GetChildAtPoint(centre), "OnClick", EventArgs.Empty);
            Assert.True(panel.Visible);
            // After the bottom reaches the client edge, further pumping confirms the panel stops
            // flush with it.
            WaitFor(() => panel.Bottom <= Form.ClientSize.Height, 10);
            Pump(100);
            Assert.Equal(Form.ClientSize.Height, panel.Bottom);

            MouseUp("button_mario");
            // The Mario button plays its coin sound as it loads its list.
            WaitForSound("audio/mario_coin.wav");
            Assert.Equal("Mario", Get<Label>("label_platform").Text);
            Assert.Equal("2", Get<Label>("label6").Text);

            // The arrow stays above the open panel, so a second click at the same place closes it.
            Assert.Same(arrow, Form.GetChildAtPoint(centre));
            Raise(Form.GetChildAtPoint(centre), "OnClick", EventArgs.Empty);
            WaitFor(() => !panel.Visible, 10);
            // Closed, the panel rests at top 718 and no longer covers the wheel button.
            Assert.Equal(718, panel.Top);
            Assert.Same(Get<Button>("button_wheel"), Form.GetChildAtPoint(Get<Button>("button_wheel").Location + new Size(5, 5)));
        }
    }
}
