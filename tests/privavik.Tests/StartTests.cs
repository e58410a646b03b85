/*
 * Starts the window with no list written and checks its idle state: the platform buttons are
 * shown, the special panel has 34 buttons, the platform and count labels are hidden, the reel
 * shows its placeholder, roll is disabled and no message box has appeared.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace privavik.Tests
{
    public class StartTests : FormTest
    {
        [Fact]
        public void TheMainWindowShowsItsButtonsWithNoListLoadedAndRollDisabled()
        {
            Start();

            Assert.True(Form.Visible);
            string[] platforms = { "button_zx", "button_nes", "button_snes", "button_psx", "button_ds", "button_peka", "button_cat", "button_wheel", "button_extra" };
            Assert.All(platforms, name => Assert.True(Get<Button>(name).Visible));
            Assert.Equal(34, Get<Panel>("panel_specbuttons").Controls.OfType<Button>().Count());
            Assert.False(Get<Label>("label_platform").Visible);
            Assert.False(Get<Label>("label6").Visible);
            Assert.Equal("-----", Get<Label>("label2").Text);
            Assert.False(Get<Button>("button1").Enabled);
            Assert.Empty(Dialogs);
        }
    }
}
