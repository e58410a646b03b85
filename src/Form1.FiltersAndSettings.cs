/*
 * Filters the loaded title list for the roll, runs the reel animation and what follows a stop, and
 * handles the form's appearance, side panels and stored settings. A letter in textBox_letter and
 * the digits check box rebuild games, and gamesGacha in gacha mode, from the unfiltered
 * nosortgames lists with count-then-fill passes; the two handlers end by enabling the Roll button
 * only when at least two entries remain. timer3 drives roll_step, which shifts five labels one
 * slot per tick while reading games backward through mas_i. roll_stopped then builds search links,
 * appends to the log, starts sound or voice on a Task and marks gacha hits in gold. Colour, layout
 * and option choices are applied to the controls at once and stored through set, which Form1_Load
 * reads back at start.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Media;
using System.Speech.Synthesis;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Drawing;
using privavik.Properties;
using System.IO.Compression;
using System.Net;

namespace privavik
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Opens a page or a file with the system's program for it. Mono's shell-execute finds
        /// xdg-open but returns before running it, so off Windows the target goes to xdg-open.
        /// </summary>
        private static void openInShell(string target)
        {
            // The target is wrapped in double quotes so that a path or URL containing spaces
            // reaches xdg-open as a single argument.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + target + "\"");
            else
                Process.Start(target);
        }

		/// <summary>
		/// Starts Updater.exe and closes this form; any exception from the start is shown in a
		/// message box instead of being thrown.
		/// </summary>
		private void openUpdater()
        {
			try{ 
                Process updateprocess = new Process();
                // The path is built from the application's base directory, not the current working
                // directory, so the updater is found wherever the program was launched from.
                updateprocess.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater.exe");
                
                // The form closes only after the updater process has started. If the start fails,
                // the error is shown and the form stays open.
                updateprocess.Start();
                this.Close();
			}catch (Exception ex) { MessageBox.Show(ex.Message); }
		}
		//////////////////////СОРТИРОВКА ЦИФР///////////////////////
		private void digits_selected()
        {
            // Builds digitgames from nosortgames, keeping a title when its first character is a
            // digit, or when a leading run of characters matched by otherChars is directly
            // followed by a digit. A first pass counts matches so the array can be allocated at
            // its exact size; a second pass fills it. Both passes must apply the same rule, or the
            // fill overruns the array or leaves null slots.
            try
            {
                int sortlist_Dstep1 = 0;
                int sortlist_Dstep2 = 0;

                // Counting pass: sortlist_Dstep2 ends as the number of titles the rule accepts.
                for (int i = 0; i < nosortgames.Length; i++)
                {
                    if (char.IsDigit(Convert.ToChar(nosortgames[i].Substring(0, 1))))
                        sortlist_Dstep2++;
                    else
                    {
                        // Walks the leading characters: each otherChars match lets the next
                        // character be tested for a digit; the first character that otherChars
                        // does not match ends the walk. For a title of two otherChars characters
                        // and then a digit, j = 0 tests position 1 (no digit), j = 1 tests
                        // position 2 (a digit) and the title is counted.
                        for (int j = 0; j < nosortgames[i].Length; j++)
                        {
                            if (otherChars.IsMatch(nosortgames[i].Substring(j, 1)))
                            {
                                // When the matched character is the title's last one, Substring(j
                                // + 1, 1) throws ArgumentOutOfRangeException; the empty catch
                                // leaves that title uncounted and the loop ends on its own.
                                try
                                {
                                    if (char.IsDigit(Convert.ToChar(nosortgames[i].Substring(j + 1, 1))))
                                    {
                                        sortlist_Dstep2++;
                                        // The break stops the walk after the first hit, so each
                                        // title is counted at most once.
                                        break;
                                    }
                                }
                                catch { }
                            }
                            else
                                break;
                        }
                    }
                }

                // Sized from the counting pass; sortlist_Dstep1 below is the write index and
                // reaches exactly this length.
                digitgames = new string[sortlist_Dstep2];

                // Filling pass, identical in its tests to the counting pass, writing accepted
                // titles in their original list order.
                for (int i = 0; i < nosortgames.Length; i++)
                {
                    if (char.IsDigit(Convert.ToChar(nosortgames[i].Substring(0, 1))))
                    {
                        digitgames[sortlist_Dstep1] = nosortgames[i];
                        sortlist_Dstep1++;
                    }
                    else
                    {
                        for (int j = 0; j < nosortgames[i].Length; j++)
                        {
                            if (otherChars.IsMatch(nosortgames[i].Substring(j, 1)))
                            {
                                try
                                {
                                    if (char.IsDigit(Convert.ToChar(nosortgames[i].Substring(j + 1, 1))))
                                    {
                                        digitgames[sortlist_Dstep1] = nosortgames[i];
                                        sortlist_Dstep1++;
                                        break;
                                    }
                                }
                                catch { }
                            }
                            else
                                break;
                        }
                    }
                }
                // The Roll button needs at least two entries in games; this reads games, which the
                // caller may replace after this method returns.
                if (games.Length <= 1)
                    button1.Enabled = false;
                else
                    button1.Enabled = true;
            }
            catch { }
            ////////////////GACHA
            if (gacha && nosortgamesGacha.Length != 0)
            {
                // The same count-then-fill over the gacha list, producing digitgamesGacha; it runs
                // only in gacha mode with a non-empty gacha list, so digitgamesGacha keeps its
                // previous contents otherwise.
                try
                {
                    
                    int sortlist_Dstep1 = 0;
                    int sortlist_Dstep2 = 0;

                    for (int i = 0; i < nosortgamesGacha.Length; i++)
                    {
                        if (char.IsDigit(Convert.ToChar(nosortgamesGacha[i].Substring(0, 1))))
                            sortlist_Dstep2++;
                        else
                        {
                            for (int j = 0; j < nosortgamesGacha[i].Length; j++)
                            {
                                if (otherChars.IsMatch(nosortgamesGacha[i].Substring(j, 1)))
                                {
                                    try
                                    {
                                        if (char.IsDigit(Convert.ToChar(nosortgamesGacha[i].Substring(j + 1, 1))))
                                        {
                                            sortlist_Dstep2++;
                                            break;
                                        }
                                    }
                                    catch { }
                                }
                                else
                                    break;
                            }
                        }
                    }

                    digitgamesGacha = new string[sortlist_Dstep2];

                    for (int i = 0; i < nosortgamesGacha.Length; i++)
                    {
                        if (char.IsDigit(Convert.ToChar(nosortgamesGacha[i].Substring(0, 1))))
                        {
                            digitgamesGacha[sortlist_Dstep1] = nosortgamesGacha[i];
                            sortlist_Dstep1++;
                        }
                        else
                        {
                            for (int j = 0; j < nosortgamesGacha[i].Length; j++)
                            {
                                if (otherChars.IsMatch(nosortgamesGacha[i].Substring(j, 1)))
                                {
                                    try
                                    {
                                        if (char.IsDigit(Convert.ToChar(nosortgamesGacha[i].Substring(j + 1, 1))))
                                        {
                                            digitgamesGacha[sortlist_Dstep1] = nosortgamesGacha[i];
                                            sortlist_Dstep1++;
                                            break;
                                        }
                                    }
                                    catch { }
                                }
                                else
                                    break;
                            }
                        }
                    }
                    if (games.Length <= 1)
                        button1.Enabled = false;
                    else
                        button1.Enabled = true;
                
                }
                catch { }
            }
            /////////////////
        }
        
            /// <summary>
            /// Combines the digit matches with the current letter filter: with a letter set, games
            /// becomes the letter matches followed by the digit matches; with no letter, games is
            /// the digit matches alone.
            /// </summary>
            private void sortgames_withdigits()
        {
            // Refreshes digitgames and digitgamesGacha first, because both concatenations below
            // read them.
            digits_selected();

            try
            {
                // sortgames is only valid after letter_selected has run for the current letter, so
                // callers run letter_selected before this method whenever a letter is set.
                if (textBox_letter.Text.Length == 1)
                {
                    // The letter matches come first and the digit matches are appended after them,
                    // e.g. 3 letter titles and 2 digit titles give a 5-entry array with the digit
                    // titles at indexes 3 and 4.
                    sortwithdigitgames = new string[sortgames.Length + digitgames.Length];
                    sortgames.CopyTo(sortwithdigitgames, 0);
                    digitgames.CopyTo(sortwithdigitgames, sortgames.Length);
                    games = sortwithdigitgames;
                }
                else
                {
                    games = digitgames;
                }
            }
            catch { }

            // label6 shows the size of the filtered list; in gacha mode the gacha count is
            // appended in parentheses, e.g. "5 (2)".
            label6.Text = games.Length.ToString();

            // The gacha list is combined in the same way, using sortgamesGacha and
            // digitgamesGacha.
            if (gacha) //GACHA
            {
                try
                {
                    if (textBox_letter.Text.Length == 1)
                    {
                        string[] sortwithdigitgamesGacha = new string[sortgamesGacha.Length + digitgamesGacha.Length];
                        sortgamesGacha.CopyTo(sortwithdigitgamesGacha, 0);
                        digitgamesGacha.CopyTo(sortwithdigitgamesGacha, sortgamesGacha.Length);
                        gamesGacha = sortwithdigitgamesGacha;
                    }
                    else
                    {
                        gamesGacha = digitgamesGacha;
                    }
                }
                catch { }

                label6.Text += " (" + gamesGacha.Length.ToString() + ")";
            }
        }

        

        
// ------------------ СОРТИРОВКА ПО БУКВАМ ------------------
        private void letter_selected()
        {
            // Keeps titles from nosortgames that start with the text in textBox_letter, or whose
            // leading run of otherChars characters is followed by a character starting with it,
            // storing them in sortgames and games. The loops run to games.Length while reading
            // nosortgames, so callers set games = nosortgames first to make the two lengths equal.
            int sortlist_step1 = 0;
            int sortlist_step2 = 0;

            for (int i = 0; i < games.Length; i++)
            {
                // String.StartsWith(string) compares with the current culture and is
                // case-sensitive, so "a" does not select titles starting with "A".
                if (nosortgames[i].StartsWith(textBox_letter.Text))
                    sortlist_step2++;
                else
                {
                    // The same leading-character walk as in digits_selected: each otherChars match
                    // lets the following character be compared with the letter, and the first
                    // non-matching character ends the walk.
                    for (int j = 0; j < nosortgames[i].Length; j++)
                    {
                        if (otherChars.IsMatch(nosortgames[i].Substring(j, 1)))
                        {
                            try
                            {
                                if (nosortgames[i].Substring(j + 1, 1).StartsWith(textBox_letter.Text))
                                {
                                    sortlist_step2++;
                                    break;
                                }
                            }
                            catch { }
                        }
                        else
                            break;
                    }
                }
            }

            // Exact size from the counting pass; the fill pass below must use the same tests.
            sortgames = new string[sortlist_step2];

            for (int i = 0; i < games.Length; i++)
            {
                if (nosortgames[i].StartsWith(textBox_letter.Text))
                {
                    sortgames[sortlist_step1] = nosortgames[i];
                    sortlist_step1++;
                }
                else
                {
                    for (int j = 0; j < nosortgames[i].Length; j++)
                    {
                        if (otherChars.IsMatch(nosortgames[i].Substring(j, 1)))
                        {
                            try
                            {
                                if (nosortgames[i].Substring(j + 1, 1).StartsWith(textBox_letter.Text))
                                {
                                    sortgames[sortlist_step1] = nosortgames[i];
                                    sortlist_step1++;
                                    break;
                                }
                            }
                            catch { }
                        }
                        else
                            break;
                    }
                }
            }
            // games now refers to the filtered array, which the roll reads from.
            games = sortgames;
            /////////////
            if (games.Length <= 1)
                button1.Enabled = false;
            else
                button1.Enabled = true;
            ////////////
            label6.Text = games.Length.ToString();
            /////////////////////////GACHA
            if (gacha && gamesGacha.Length != 0)
            {
                // The gacha list is filtered the same way, but only when gacha mode is on and
                // gamesGacha is not empty.
                int sortlist_step1_Gacha = 0;
                int sortlist_step2_Gacha = 0;

                for (int i = 0; i < gamesGacha.Length; i++)
                {
                    if (nosortgamesGacha[i].StartsWith(textBox_letter.Text))
                        sortlist_step2_Gacha++;
                    else
                    {
                        for (int j = 0; j < nosortgamesGacha[i].Length; j++)
                        {
                            if (otherChars.IsMatch(nosortgamesGacha[i].Substring(j, 1)))
                            {
                                try
                                {
                                    if (nosortgamesGacha[i].Substring(j + 1, 1).StartsWith(textBox_letter.Text))
                                    {
                                        sortlist_step2_Gacha++;
                                        break;
                                    }
                                }
                                catch { }
                            }
                            else
                                break;
                        }
                    }
                }

                // Sized by the gacha counting pass above, filled by the pass below with the same
                // tests.
                sortgamesGacha = new string[sortlist_step2_Gacha];

                for (int i = 0; i < gamesGacha.Length; i++)
                {
                    if (nosortgamesGacha[i].StartsWith(textBox_letter.Text))
                    {
                        sortgamesGacha[sortlist_step1_Gacha] = nosortgamesGacha[i];
                        sortlist_step1_Gacha++;
                    }
                    else
                    {
                        for (int j = 0; j < nosortgamesGacha[i].Length; j++)
                        {
                            if (otherChars.IsMatch(nosortgamesGacha[i].Substring(j, 1)))
                            {
                                try
                                {
                                    if (nosortgamesGacha[i].Substring(j + 1, 1).StartsWith(textBox_letter.Text))
                                    {
                                        sortgamesGacha[sortlist_step1_Gacha] = nosortgamesGacha[i];
                                        sortlist_step1_Gacha++;
                                        break;
                                    }
                                }
                                catch { }
                            }
                            else
                                break;
                        }
                    }
                }
                
                // Fewer than two gacha matches fall back to the whole gacha list, e.g. a letter
                // that matches one gacha title leaves all of nosortgamesGacha in gamesGacha.
                if (sortgamesGacha.Length > 1)
                    gamesGacha = sortgamesGacha;
                else
                    gamesGacha = nosortgamesGacha;

                // Appends the gacha count to the main count written above, e.g. "12 (3)".
                label6.Text += " (" + gamesGacha.Length.ToString() + ")";
            }
        }
        
        /// <summary>
        /// Re-filters whenever the letter changes. With one character, games is reset to the full
        /// list and filtered by that letter, then by digits when the box is checked; with an empty
        /// box both lists return to the full lists.
        /// </summary>
        private void textBox_letter_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The KeyPress handler keeps the box at no more than one character, so the only
                // other case is an empty box.
                if (textBox_letter.Text.Length == 1)
                {
                    // A digit as the letter makes the digits filter redundant, so the check box is
                    // cleared and disabled. Changing Checked raises
                    // checkBox_digits_CheckedChanged, which filters once more before this handler
                    // continues.
                    if (char.IsDigit(Convert.ToChar(textBox_letter.Text)))
                    {
                        checkBox_digits.Checked = false;
                        checkBox_digits.Enabled = false;
                    }
                    else
                        checkBox_digits.Enabled = true;

                    // Reset before filtering, because letter_selected indexes nosortgames up to
                    // games.Length.
                    games = nosortgames;
                    gamesGacha = nosortgamesGacha;

                    // Sets sortgames and games; sortgames_withdigits below reuses sortgames.
                    letter_selected();

                    // With digits checked, titles starting with a digit are appended after the
                    // letter matches.
                    if (checkBox_digits.Checked)
                        sortgames_withdigits();

                    // An early switch-off; the check after the try settles the final state of the
                    // Roll button.
                    if (games.Length <= 1)
                        button1.Enabled = false;

                    // Fewer than two gacha entries restore the whole gacha list, and label6 is
                    // rewritten to show both counts.
                    if (gacha && gamesGacha.Length <= 1) {
                        gamesGacha = nosortgamesGacha;
                        label6.Text = games.Length.ToString() + " (" + gamesGacha.Length.ToString() + ")";
                    }
                }
                else
                {
                    // No letter: both lists go back to their full, unfiltered form before any
                    // digits filter is applied.
                    games = nosortgames;
                    gamesGacha = nosortgamesGacha;
                    // sortgames_withdigits with an empty box sets games to the digit matches
                    // alone.
                    if (checkBox_digits.Checked)
                        sortgames_withdigits();
                    else
                    {
                        label6.Text = games.Length.ToString();
                        if (gacha && gamesGacha.Length != 0)
                            label6.Text += " (" + gamesGacha.Length.ToString() + ")";
                    }
                    // Enabled here, then corrected by the size check below when fewer than two
                    // titles remain.
                    button1.Enabled = true;
                    checkBox_digits.Enabled = true;
                }
            }
            catch { }
			// The Roll button needs at least two entries; this check also runs when the try block
			// above ended early in an exception.
			if (games.Length <= 1)
			{
				button1.Enabled = false;
			}
			else
				button1.Enabled = true;
		}
		
        /// <summary>
        /// Re-filters when the digits box changes, in four cases: checked with a letter, checked
        /// without one, unchecked with a letter, unchecked without one. It is also called directly
        /// with null arguments by checkBox_golden_CheckedChanged.
        /// </summary>
        private void checkBox_digits_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBox_digits.Checked)
                {
                    // With a letter: full lists, letter filter, then the digit matches appended.
                    if (textBox_letter.Text.Length == 1)
                    {
                        games = nosortgames;
                        gamesGacha = nosortgamesGacha;
                        letter_selected();
                        sortgames_withdigits();
                    }
                    else
                    {
                        // An empty sortgames makes the concatenation in sortgames_withdigits start
                        // with no letter titles, in case it is taken with a stale sortgames.
                        sortgames = new string[0];
                        games = nosortgames;
                        gamesGacha = nosortgamesGacha;
                        sortgames_withdigits();
                    }
                }
                else if (!checkBox_digits.Checked && textBox_letter.Text.Length == 1)
                {
                    // Unchecked with a letter: only the letter filter is applied to the full
                    // lists.
                    games = nosortgames;
                    gamesGacha = nosortgamesGacha;
                    letter_selected();
                    // Under two gacha entries, the whole gacha list is restored and label6 shows
                    // both counts.
                    if (gacha && gamesGacha.Length <= 1) {
                        gamesGacha = nosortgamesGacha;
                        label6.Text = games.Length.ToString() + " (" + gamesGacha.Length.ToString() + ")";
                    }
                }
                else if (!checkBox_digits.Checked) {
                    // Unchecked without a letter: everything is shown; the gacha count appears
                    // only in gacha mode and only when the gacha list has entries.
                    games = nosortgames;
                    gamesGacha = nosortgamesGacha;
                    label6.Text = games.Length.ToString();
                    if (gacha && gamesGacha.Length != 0)
                        label6.Text += " (" + gamesGacha.Length.ToString() + ")";
                }
            }
            catch { }
            // Same rule as in the letter handler: the Roll button needs at least two entries.
            if (games.Length <= 1)
			{
				button1.Enabled = false;
			}
		else
			button1.Enabled = true;
		}

        /// <summary>
        /// Runs before the pressed key is inserted: clearing the single present character makes the
        /// new key replace it. The clear raises TextChanged with an empty box, which resets the
        /// lists, and the inserted character then raises it again with the new letter.
        /// </summary>
        private void textBox_letter_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (textBox_letter.Text.Length == 1)
                textBox_letter.Text = "";
        }
		
		/// <summary>
		/// The hand cursor appears over the centre label only under the same conditions in which a
		/// click on it opens a link: a result is shown instead of the "-----" placeholder, no roll
		/// is running and platformStatus is set.
		/// </summary>
		private void label_MouseEnter_main(object sender, EventArgs e)
		{
			try{
				if(label2.Text!="-----" && !rolling && platformStatus)
				{
					Cursor = Cursors.Hand;
				}
			}catch{}
		}
		
		/// <summary>
		/// Shared hover handlers for labels that act as links; the leave handler restores the
		/// arrow.
		/// </summary>
		private void label_MouseEnter(object sender, EventArgs e)
		{
			Cursor = Cursors.Hand;
		}
		
		private void label_MouseLeave(object sender, EventArgs e)
		{
			Cursor = Cursors.Arrow;
		}
		///////////////////////////////
		private void hltb_MouseEnter(object sender, EventArgs e)
		{
			// The dark icon is the hover state; hltb_MouseLeave swaps the normal one back.
			Cursor = Cursors.Hand;
			pictureBox_hltb.Image = Resources.hltb_icon_dark;
		}
		
		private void hltb_MouseLeave(object sender, EventArgs e)
		{
			Cursor = Cursors.Arrow;
			pictureBox_hltb.Image = Resources.hltb_icon;
		}

        private void settings_pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }
        
        private void settings_pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

		private void youtube_MouseEnter(object sender, EventArgs e)
		{
			Cursor = Cursors.Hand;
			pictureBox_youtube.Image = Resources.yt_icon_dark;
		}
		
		private void youtube_MouseLeave(object sender, EventArgs e)
		{
			Cursor = Cursors.Arrow;
			pictureBox_youtube.Image = Resources.yt_icon;
		}
		
		private void emupara_MouseEnter(object sender, EventArgs e)
		{
			Cursor = Cursors.Hand;
			pictureBox_emupara.Image = Resources.emupara_icon_dark;
		}
		
		private void emupara_MouseLeave(object sender, EventArgs e)
		{
			Cursor = Cursors.Arrow;
			pictureBox_emupara.Image = Resources.emupara_icon;
		}
        /////////////////////////////////
        private void button_megastop_Click(object sender, EventArgs e)
        {
            // Sets stopwheel to 0 and flatstop to 50 and disables button_flat.
            stopwheel = 0;
            flatstop = 50;
            button_flat.Enabled = false;
        }
        ///////////////////////////////ОБОЛОЧКА///////////////////////
        private void changeColor(int r, int g, int b)
        {
            // Applies one background colour to the main buttons, the letter box and every button
            // in btn_change_attributes.
            button1.BackColor = Color.FromArgb(r, g, b);
            button_flat.BackColor = Color.FromArgb(r, g, b);
            textBox_letter.BackColor = Color.FromArgb(r, g, b);
            button_edit.BackColor = Color.FromArgb(r, g, b);
            button_calc.BackColor = Color.FromArgb(r, g, b);
            // The two voice controls always get the same 42, 42, 42 grey that resetbg gives the
            // form, whatever colour is passed.
            VoiceTrackBar.BackColor = Color.FromArgb(42, 42, 42);
	            VoiceLabel_speechSpeed.BackColor = Color.FromArgb(42, 42, 42);
	            foreach (Button btn in btn_change_attributes){
	                btn.BackColor = Color.FromArgb(r, g, b);
	            }
        }
        ///////////////////////////////TEXT-COLORS
        private void changeRollTextColor(int r, int g, int b)
        {
            // Colours the five reel labels, then records the colour as MainColor.
            label1.ForeColor = Color.FromArgb(r, g, b);
            label2.ForeColor = Color.FromArgb(r, g, b);
            label3.ForeColor = Color.FromArgb(r, g, b);
            label_small_top.ForeColor = Color.FromArgb(r, g, b);
            label_small_bottom.ForeColor = Color.FromArgb(r, g, b);
            // MainColor and SecondaryColor drive TextColorPseudoAnimation and roll_stopped, so
            // both are updated here or the next roll would return to the old colours.
            MainColor = Color.FromArgb(r, g, b);
            GenerateSecondaryTextColor();
        }
        
        private void changeTextColor(int r, int g, int b)
        {
            // Colours the secondary text controls around the reel; the reel labels are handled by
            // changeRollTextColor.
            checkBox_digits.ForeColor = Color.FromArgb(r, g, b);
            label_platform.ForeColor = Color.FromArgb(r, g, b);
            label6.ForeColor = Color.FromArgb(r, g, b);
            label_copyright.ForeColor = Color.FromArgb(r, g, b);
            label_copyright2.ForeColor = Color.FromArgb(r, g, b);
            VoiceLabel_speechSpeed.ForeColor = Color.FromArgb(r, g, b);
            checkBox_gold.ForeColor = Color.FromArgb(r, g, b);
        }
        
        private void resetTextColor()
        {
            label1.ForeColor = System.Drawing.Color.Gainsboro;
            label2.ForeColor = System.Drawing.Color.Gainsboro;
            label3.ForeColor = System.Drawing.Color.Gainsboro;
            label_small_top.ForeColor = System.Drawing.Color.Gainsboro;
            label_small_bottom.ForeColor = System.Drawing.Color.Gainsboro;
            label_platform.ForeColor = System.Drawing.Color.Gainsboro;
            label6.ForeColor = System.Drawing.Color.Gainsboro;
            label_copyright.ForeColor = System.Drawing.Color.DarkGray;
            label_copyright2.ForeColor = System.Drawing.Color.DarkGray;
            checkBox_digits.ForeColor = System.Drawing.Color.DarkGray;
            VoiceLabel_speechSpeed.ForeColor = System.Drawing.Color.Gainsboro;
            checkBox_gold.ForeColor = System.Drawing.Color.Gainsboro;
            // White is the default main colour of the reel, so the side labels become 60 % of
            // white.
            MainColor = System.Drawing.Color.White;
            GenerateSecondaryTextColor();
        }
        
        private void TextColorPseudoAnimation(int stat)
        {
            // Alternates main and secondary colours across the five labels: state 0 lights the
            // top, centre and bottom labels, state 1 the two in between. Any other value leaves
            // the colours as they are.
            switch (stat)
            {
                case 0:
                    label_small_top.ForeColor = MainColor;
                    label1.ForeColor = SecondaryColor;
                    label2.ForeColor = MainColor;
                    label3.ForeColor = SecondaryColor;
                    label_small_bottom.ForeColor = MainColor;
                    break;
                case 1:
                    label_small_top.ForeColor = SecondaryColor;
                    label1.ForeColor = MainColor;
                    label2.ForeColor = SecondaryColor;
                    label3.ForeColor = MainColor;
                    label_small_bottom.ForeColor = SecondaryColor;
                    break;
            }
        }
        
        /// <summary>
        /// Applies one text colour to the main buttons and every button in btn_change_attributes.
        /// </summary>
        private void changeButtonsTextColor(int r, int g, int b)
        {
            button1.ForeColor = Color.FromArgb(r, g, b);
            button_edit.ForeColor = Color.FromArgb(r, g, b);
            button_calc.ForeColor = Color.FromArgb(r, g, b);
            foreach (Button btn in btn_change_attributes){
                btn.ForeColor = Color.FromArgb(r, g, b);
            }
        }
        
		/// <summary>
		/// Re-enables the controls that disable_Buttons switches off while a roll runs, in the same
		/// set.
		/// </summary>
		private void enable_Buttons()
		{
			checkBox_digits.Enabled = true;
	        button_calc.Enabled = true;
	        button_selectPlatforms.Enabled = true;
	        button_edit.Enabled = true;
	        button_extra.Enabled = true;
	        foreach (Button btn in btn_change_attributes){
    	            btn.Enabled = true;
            }
        }

        ////////////////////////ТАЙМЕР РОЛЛА///////////////////
        private void timer3_Tick(object sender, EventArgs e)
        {
            // Each tick advances the reel one slot.
            roll_step();

            // The reel stops on the tick where rollnext2pos reaches prokrut_count; since the
            // counter is raised after this test, starting from 0 with prokrut_count 5 gives six
            // steps, the sixth of them stopping the reel.
            if (rollnext2pos >= prokrut_count)
            {
                roll_stopped();

                // The stopped result is drawn in bold on top of its current font style.
                label2.Font = new Font(label2.Font, label2.Font.Style | FontStyle.Bold);
                timer3.Enabled = false;
            }
            // Raised after the stop test, so the value compared on the next tick includes this
            // step.
            rollnext2pos++;
        }

        /// <summary>
        /// One forward step of the reel, for timer3's final twist and for the roll's fast phase.
        /// </summary>
        private void roll_step()
        {
            //// бесконечный цикл
            if (games.Length == mas_i)
                mas_i = 0;
            ///// text_color anim
            if (TextColorStat == 0)
            {
                // TextColorStat flips between 0 and 1 on every step, so the label colours
                // alternate tick by tick.
                TextColorPseudoAnimation(TextColorStat);
                TextColorStat++;
            }
            else
            {
                TextColorPseudoAnimation(TextColorStat);
                TextColorStat--;
            }
            /////
            if (!wheel_selected || !hataevent)
            {
                // rollback_game keeps the text that drops off the bottom slot on this step.
                rollback_game = label_small_bottom.Text;

                // Text moves down one slot, bottom first, so no label is overwritten before its
                // text has been passed on.
                label_small_bottom.Text = label3.Text;
                label3.Text = label2.Text;
                label2.Text = label1.Text;
                label1.Text = label_small_top.Text;
                // Titles are read from the end of games toward the start: with 3 titles, mas_i 0,
                // 1 and 2 give indexes 2, 1 and 0, and at mas_i 3 the wrap at the top of this
                // method resets it to 0, index 2 again. Tabs become spaces for display.
                label_small_top.Text = games[games.Length - mas_i - 1].Replace("\t", " ");
            }
            else
            {
                // With wheel_selected and hataevent both set, entries may be images. l1 to l5 hold
                // each slot's raw string because a label's text is cleared when an image is shown,
                // so the next shift has to read the string from l1 to l5 instead of the labels.
                rollback_game = l5;
                
                // Same bottom-first shift order as the text-only branch.
                l5 = l4;
                label_small_bottom.Text = l5;
                // An "img=" entry loads the image file named by the 11 characters after the
                // prefix; the label shows it and its text is cleared. If loading fails, the raw
                // text stays visible.
                if (label_small_bottom.Text.StartsWith("img="))
                {
                    try
                    {
                        // Disposing the loaded image releases the file handle; the scaled Bitmap
                        // is a separate copy that the label keeps. The side slots use 35 px, the
                        // inner slots 62 px and the centre 96 px.
                        using (Image source = Image.FromFile(label_small_bottom.Text.Substring(4, 11))) label_small_bottom.Image = new Bitmap(source, 35, 35);
                        // Cleared only after the image has been set, so a failed load leaves the
                        // entry text on the label.
                        label_small_bottom.Text = "";
                    }
                    catch { }
                }
                else
                    label_small_bottom.Image = null;
                
                // The centre-lower slot, shown at 62 px when it holds an image.
                l4 = l3;
                label3.Text = l4;
                if (label3.Text.StartsWith("img="))
                {
                    try
                    {
                        // 62 px for the slots next to the centre.
                        using (Image source = Image.FromFile(label3.Text.Substring(4, 11))) label3.Image = new Bitmap(source, 62, 62);
                        label3.Text = "";
                    }
                    catch { }
                }
                else
                    label3.Image = null;
                
                l3 = l2;
                label2.Text = l3;
                if (label2.Text.StartsWith("img="))
                {
                    try
                    {
                        // The centre slot is drawn largest, at 96 px.
                        using (Image source = Image.FromFile(label2.Text.Substring(4, 11))) label2.Image = new Bitmap(source, 96, 96);
                        label2.Text = "";
                    }
                    catch { }
                }
                else
                    label2.Image = null;
                
                l2 = l1;
                label1.Text = l2;
                if (label1.Text.StartsWith("img="))
                {
                    try
                    {
                        // The slot above the centre, also at 62 px.
                        using (Image source = Image.FromFile(label1.Text.Substring(4, 11))) label1.Image = new Bitmap(source, 62, 62);
                        label1.Text = "";
                    }
                    catch { }
                }
                else
                    label1.Image = null;
                
                // The newest entry enters at the top, read backward through games as in the
                // text-only branch.
                l1 = games[games.Length - mas_i - 1].Replace("\t", " ");
                label_small_top.Text = l1;
                if (label_small_top.Text.StartsWith("img="))
                {
                    try
                    {
                        // The top slot, like the bottom one, uses 35 px.
                        using (Image source = Image.FromFile(label_small_top.Text.Substring(4, 11))) label_small_top.Image = new Bitmap(source, 35, 35);
                        label_small_top.Text = "";
                    }
                    catch { }
                }
                else
                    label_small_top.Image = null;
            }
            // Advanced last, so the wrap test at the start of the next step sees the updated
            // index.
            mas_i++;
        }

        /// <summary>
        /// Finishes a roll: resets the reel colours, records the result, builds the search links,
        /// re-enables the controls, writes the log entry, starts sound or voice, marks gacha hits
        /// and offers deletion, then saves the settings.
        /// </summary>
        private void roll_stopped()
        {
            ///////////RESET
            label_small_top.ForeColor = SecondaryColor;
            // A still reel shows the centre in MainColor and every other label in SecondaryColor,
            // whatever state the animation stopped in.
            label1.ForeColor = SecondaryColor;
            label2.ForeColor = MainColor;
            label3.ForeColor = SecondaryColor;
            label_small_bottom.ForeColor = SecondaryColor;

            // MainLabel keeps the result text as it was when the reel stopped.
            MainLabel = label2.Text;
            button1.Text = "Roll";
            textBox_letter.Enabled = true;

			// Tabs become spaces and the title is URL-encoded before it is appended to the search
			// URLs.
			howlongtobeat_url = "https://howlongtobeat.com/?q=" + Uri.EscapeDataString(label2.Text.Replace("\t", " "));
            // EmuParadise's search also carries the current platform value as sysid.
            emuparadise_url = "http://www.emuparadise.me/roms/search.php?query=" + Uri.EscapeDataString(label2.Text.Replace("\t", " ")) + "&section=roms&sysid=" + platform;
			gamefaqs_url = "https://gamefaqs.gamespot.com/search?game=" + Uri.EscapeDataString(label2.Text.Replace("\t", " "));
			// On a main platform the YouTube query adds the platform name shown in label_platform;
			// otherwise the title alone is searched.
			if (isMainPlatform)
            {
                youtube_url = "https://www.youtube.com/results?search_query=" + Uri.EscapeDataString(label2.Text.Replace("\t", " ") + " " + label_platform.Text);
            }
            else
                youtube_url = "https://www.youtube.com/results?search_query=" + Uri.EscapeDataString(label2.Text.Replace("\t", " "));
            /////////
            pictureBox_youtube.Visible = true;
			// The link icons stay hidden while rolling and appear once a result exists.
			pictureBox_emupara.Visible = true;
			pictureBox_hltb.Visible = true;
            button1.Enabled = true;
			enable_Buttons();
            // timer2 is stopped and rolling cleared, which re-allows the link clicks and hand
            // cursor that test !rolling.
            timer2.Enabled = false;
            rolling = false;
			//////////////////Добавление в лог
			if (logs)
            {
				// Appends one line per roll, in the form "time (platform) - title";
				// FileMode.Append creates the log file when it is missing. Write errors are
				// ignored so the roll still completes.
				try
                {
					using (StreamWriter outputFile = new StreamWriter(new FileStream(LogFile, FileMode.Append, FileAccess.Write)))
                    {
						outputFile.WriteLine(DateTime.Now.ToString() + " (" + label_platform.Text + ") - " + label2.Text);
						outputFile.Close();
					}
				}
				catch { }
			}
			///////////////////////
            if (hataevent)
            {
                // During the event mode, two specific titles start the 10-second countdown, one
                // plays its own wav file, and every other title goes through the usual sound path.
                switch (label2.Text)
                {
                    case "Как ветром сдуло":
                        Hata_StartEvent("alarm");
                        break;
                    case "Штиль":
                        Hata_StartEvent("alarm");
                        break;
                    case "Симпсоны":
                        try
                        {
                            SoundPlayer sound = new SoundPlayer("audio/simpsons.wav");
                            sound.Play();
                        }
                        catch { }
                        break;
                    default:
                        try
                        {
                            // The sound runs on a Task so that PlaySync and the speech in
                            // playsound_invoke do not block the UI thread.
                            Task playsnd = new Task(playsound_invoke);
                            Invoke(new Action(() =>
                            {
                                playsnd.Start();
                            }));
                        }
                        catch { }
                        break;
                }
            }
            else
            {
                // Outside the event mode every result uses the usual sound path.
                Task playsnd = new Task(playsound_invoke);
                Invoke(new Action(() =>
                {
                    playsnd.Start();
                }));
            }
            ///////////////////////GACHA
            if (gacha)
            {
                // In gacha mode a result found in the gacha list, its last title included, is shown
                // in gold, overriding the reset colour.
                for (int i = 0; i < gamesGacha.Length; i++)
                {
                    // Exact, case-sensitive match against the gacha list; the first hit turns the
                    // centre label gold and ends the search.
                    if (gamesGacha[i] == label2.Text)
                    {
                        label2.ForeColor = Color.Gold;
                        break;
                    }
                }

            }
            // The delete buttons appear only when deletion is enabled and the result is not the
            // entry whose text contains the all-platforms marker.
            if (delete_enabled && !label2.Text.Contains("на все платформы"))
            {
                button_del.Visible = true;
                button_del.Enabled = true;
                button_descr_del.Enabled = true;
            }
            // Saved at the end of each roll so that settings changed during it are kept.
            set.Save();
        }

        /// <summary>
        /// Runs on a Task started from roll_stopped. Plays the title's own wav file when one
        /// exists, else the default sound; with voice on, it waits for the sound to finish and then
        /// speaks the title.
        /// </summary>
        private void playsound_invoke()
        {
            try
            {
                SoundPlayer game_sound = new SoundPlayer("audio/" + getSound(label2.Text));
                // When the centre shows an image, its label text is empty, so the sound and the
                // spoken name come from l3 from its 16th character on.
                if (hataevent)
                {
                    if (label2.Image != null)
                    {
                        game_sound = new SoundPlayer("audio/" + getSound(l3.Substring(15))); 
                    }
                }

                if (voice_enable)
                {
                    // PlaySync blocks this worker thread, so the voice starts only after the sound
                    // has ended.
                    game_sound.PlaySync();
                    if (label2.Image != null && hataevent)
                    {
                        PlayVoice(l3.Substring(15), true);
                    }
                    else
                        PlayVoice(label2.Text, true);
                }
                else
                    game_sound.Play();
            }catch{}
        }
        ////////////////////////////////////ХАТА/ЭВЕЕЕНТ////////
        private void Hata_StartEvent(string eventCase)
        {
            // Shows a countdown starting at 10 over the reel and hides the result label until it
            // reaches 0.
            labelHatatimer.Visible = true;
            labelHatatimer.BringToFront();
            labelHatatimer.Text = "10";
            // Timer started before the label is hidden; an "alarm" case also plays the timer
            // sound.
            hata_timer();
            try
            {
                label2.Visible = false;
                switch (eventCase)
                {
                    case "alarm":
                        SoundPlayer sound = new SoundPlayer(Resources.timer_sound);
                        sound.Play();
                        break;
                }
            }
            catch { }
        }
        
        //////
        private void hata_timer()
        {
            // Ticks every 95 ms and repeats; hatatimer_event lowers hatasec once every 9 ticks.
            hatatimer = new System.Timers.Timer(95);
            hatatimer.Elapsed += new System.Timers.ElapsedEventHandler(hatatimer_event);
            hatatimer.AutoReset = true;
            hatatimer.Enabled = true;
            // The countdown starts from 10 with the tick counter cleared, matching the "10" shown
            // at start.
            hatasec = 10;
            timersec = 0;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so all control and counter
        /// changes are made inside Invoke on the UI thread.
        /// </summary>
        private void hatatimer_event(Object sender, EventArgs e)
        {

            try
            {
                Invoke(new Action(() =>
                {
                    // Nine 95 ms ticks make one shown second of 855 ms, so the count from 10 to 0
                    // takes 90 ticks, about 8.6 seconds.
                    timersec++;
                    if (timersec == 9)
                    {
                        hatasec--;
                        timersec = 0;
                    }

                    labelHatatimer.Text = hatasec.ToString();

                    // At 0 the timer stops, the countdown label hides and the result label
                    // reappears.
                    if (hatasec == 0)
                    {
                        hatatimer.Enabled = false;
                        labelHatatimer.Visible = false;
                        label2.Visible = true;

                    }
                }));
            }
            catch { }
        }
        ////////
        private void showGameLink(string gameName)
        {
            // A click on a reel label copies its text and opens a GameFAQs search while a platform
            // is loaded; without one, it opens the description view instead. A label showing an
            // image has empty text, and Clipboard.SetText throws on an empty string, so the catch
            // ends such a click without opening anything.
            try
            {
                // The placeholder text and a running roll are excluded, the same conditions the
                // hover cursor uses.
                if (!rolling && label2.Text != "-----" && platformStatus)
                {
                    Clipboard.SetText(gameName);
                    string url = "https://gamefaqs.gamespot.com/search?game=" + Uri.EscapeDataString(gameName.Replace("\t", " "));
                    openInShell(url);
                }
                // Without a loaded platform, the description mode is 1 for the extra button's list
                // and 0 for any other.
                if (!rolling && !platformStatus)
                {
                    if (label_platform.Text == extrabutton_title)
                        hataDescription(gameName, 1);
                    else
                        hataDescription(gameName, 0);
                }
            }catch { }
        }
        /////////////////
        private void label3_MouseUp(object sender, MouseEventArgs e)
        {
            // Each reel label passes its own current text, so clicking a side label opens that
            // neighbour's title.
            showGameLink(label3.Text);
        }

        private void label_small_bottom_MouseUp(object sender, MouseEventArgs e)
        {
            showGameLink(label_small_bottom.Text);
        }

        private void label1_MouseUp(object sender, MouseEventArgs e)
        {
            showGameLink(label1.Text);
        }

        private void label_small_top_MouseUp(object sender, MouseEventArgs e)
        {
            showGameLink(label_small_top.Text);
        }

        private void label2_MouseUp(object sender, MouseEventArgs e)
        {
            showGameLink(label2.Text);
        }
        ////////////
        private void timer_panel_Tick(object sender, EventArgs e)
        {
            // Each tick slides the panel 8 px left; after 27 ticks it has moved 216 px, from x
            // 1024 to 808.
            infoPanel.Left -= 8;
            infoPanel.Visible = true;
            panelwidth++;
            // panelwidth is reset to 0 when the panel is opened, so this ends on the 27th tick.
            if (panelwidth > 26)
            {
                // The panel's controls are enabled only after the slide ends.
                infopanelbuttons();
                timer_panel.Enabled = false;
            }
        }
        
        /// <summary>
        /// Locks the platform, editing and attribute controls during a roll; enable_Buttons unlocks
        /// the same set.
        /// </summary>
        private void disable_Buttons()
        {
            checkBox_digits.Enabled = false;
            button_calc.Enabled = false;
            button_selectPlatforms.Enabled = false;
            button_edit.Enabled = false;
            button_extra.Enabled = false;
            foreach (Button btn in btn_change_attributes){
            btn.Enabled = false;
            }
        }
        
        //CLOSE PANEL///
        private void button_infopanel_close_Click(object sender, EventArgs e)
        {
            closepanel();
        }

        /// <summary>
        /// Hides the settings panel, returns it to its start position and disables all of its
        /// controls.
        /// </summary>
        private void closepanel()
        {
            infoPanel.Location = new Point(1024, 290);

            // The close button's Enabled state doubles as the open flag checked in
            // settings_pictureBox1_Click, so it must be disabled here.
            button_feedback.Enabled = false;
            button_infopanel_close.Enabled = false;
            button_site.Enabled = false;
            button_twi.Enabled = false;
            button_custombg.Enabled = false;
            button_textcolor.Enabled = false;
            button_rolltextcolor.Enabled = false;
            button_buttoncolor.Enabled = false;
            Greenscreen_checkBox1.Enabled = false;
            button_colorReset.Enabled = false;
            button_karmik.Enabled = false;
            button_zoomBG.Enabled = false;
            checkBox_logs.Enabled = false;
            checkBox_golden.Enabled = false;
            checkBox_garant.Enabled = false;
            textBox_garantValue.Enabled = false;
            infoPanel.Visible = false;
        }

        /// <summary>
        /// Enables the panel's controls once the slide has finished.
        /// </summary>
        private void infopanelbuttons()
        {
            button_feedback.Enabled = true;
            button_infopanel_close.Enabled = true;
            button_site.Enabled = true;
            button_twi.Enabled = true;
            button_custombg.Enabled = true;
            button_rolltextcolor.Enabled = true;
            button_textcolor.Enabled = true;
            button_buttoncolor.Enabled = true;
            Greenscreen_checkBox1.Enabled = true;
            button_colorReset.Enabled = true;
            button_karmik.Enabled = true;
            button_zoomBG.Enabled = true;
            checkBox_logs.Enabled = true;
            checkBox_golden.Enabled = true;
            checkBox_garant.Enabled = true;
            // The guarantee value box is usable only while its check box is set.
            if (checkBox_garant.Checked)
            {
                textBox_garantValue.Enabled = true;
            }
        }

        /// <summary>
        /// Each link button opens its page with the system's default handler through openInShell.
        /// </summary>
        private void button_feedback_Click(object sender, EventArgs e)
        {
            openInShell("https://docs.google.com/forms/d/e/FEEDBACK_FORM_ID/viewform");
        }

        private void button_site_Click(object sender, EventArgs e)
        {
            openInShell(GlobalData.site_url);
        }

        private void button_twi_Click(object sender, EventArgs e)
        {
            openInShell("https://twitter.com/example_author");
        }

        /// <summary>
        /// F11 shows the four labels if they are hidden; any other key, or F11 while they are
        /// shown, hides them.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F11 && !label4.Visible)
            {
                label4.Visible = true;
                label7.Visible = true;
                label5.Visible = true;
                label8.Visible = true;
            }
            else
            {
                label4.Visible = false;
                label7.Visible = false;
                label5.Visible = false;
                label8.Visible = false;
            }
        }
        
        /// <summary>
        /// Checked gives a flat pure-green background with no images; unchecked restores the
        /// defaults, not the saved custom colours.
        /// </summary>
        private void Greenscreen_checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (Greenscreen_checkBox1.Checked)
            {
                // Both background images are cleared so only the plain green remains.
                BackColor = Color.FromArgb(0, 255, 0);
                panel1.BackgroundImage = null;
                BackgroundImage = null;
            }
            else
            {
                // Restores the default background, text colours and 64, 64, 64 button colour.
                resetbg();
                resetTextColor();
                changeColor(64, 64, 64);
            }
        }
        
        /// <summary>
        /// Сброс фонового изображения.
        /// </summary>
        private void resetbg()
        {
            // The default background is the 42, 42, 42 grey with the bundled image on panel1 and
            // no form image.
            BackColor = Color.FromArgb(42, 42, 42);
            panel1.BackgroundImage = Resources.norrifen_bg;
            BackgroundImage = null;
            BackgroundImageLayout = ImageLayout.None;
        }

        /// <summary>
        /// The link click handlers act only while a platform is loaded; each copies the result to
        /// the clipboard and then opens the link built in roll_stopped.
        /// </summary>
        private void howlongtobeat_MouseClick(object sender, MouseEventArgs e)
        {
            if (platformStatus)
            {
                Clipboard.SetText(label2.Text);
                openInShell(howlongtobeat_url);
            }
        }

        private void youtube_MouseClick(object sender, MouseEventArgs e)
        {
            if (platformStatus)
            {
                Clipboard.SetText(label2.Text);
                openInShell(youtube_url);
            }
        }

        private void EmuParadise_MouseClick(object sender, MouseEventArgs e)
        {
            if (platformStatus)
            {
                Clipboard.SetText(label2.Text);
                openInShell(emuparadise_url);
            }
        }

        /// <summary>
        /// The log setting is stored immediately; roll_stopped reads logs on every stop.
        /// </summary>
        private void checkBox_logs_CheckedChanged(object sender, EventArgs e)
        {
            logs = checkBox_logs.Checked;
            set.Logs = logs;
            set.Save();
        }

        /// <summary>
        /// The side labels' colour: MainColor at 60 % brightness.
        /// </summary>
        private void GenerateSecondaryTextColor()
        {
            // Integer arithmetic scales each channel to 60 %, rounding down: 255 becomes 153, 200
            // becomes 120 and 1 becomes 0.
            SecondaryColor = Color.FromArgb(MainColor.R * 6 / 10, MainColor.G * 6 / 10, MainColor.B * 6 / 10);
        }

        /// <summary>
        /// The sound of a rolled title: audio/title.wav when there is one, else the default roll.wav.
        /// </summary>
        private string getSound(string title)
        {
            // The relative path is resolved against the current working directory, the same place
            // SoundPlayer looks in playsound_invoke.
            if (File.Exists("audio/" + title + ".wav"))
                return title + ".wav";
            return "roll.wav";
        }

        ////////////////////////////////////GOLDEN/////////
        private void checkBox_golden_CheckedChanged(object sender, EventArgs e)
        {
            // Turning gacha mode on or off stores it, shows or hides the gold-list controls and
            // reloads the gold list.
            gacha = checkBox_golden.Checked;
            set.Golden = gacha;
            set.Save();
            button_edit.Visible = gacha;
            checkBox_gold.Visible = gacha;
            // The filter is rebuilt through the digits handler so that the gacha counts and lists
            // match the new mode; this happens only when a list is loaded.
            loadGoldList();
            if (listPath != null)
                checkBox_digits_CheckedChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// The guarantee setting is saved and its value box follows the check box.
        /// </summary>
        private void checkBox_garant_CheckedChanged(object sender, EventArgs e)
        {
            set.Garant = checkBox_garant.Checked;
            set.Save();
            textBox_garantValue.Enabled = checkBox_garant.Checked;
        }

        private void textBox_garantValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and control keys such as Backspace are accepted, so the text stays
            // numeric.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void textBox_garantValue_TextChanged(object sender, EventArgs e)
        {
            int value;
            // Only values from 1 to 99 are stored, so an empty box or "0" leaves the saved value
            // unchanged.
            if (int.TryParse(textBox_garantValue.Text, out value) && value >= 1 && value <= 99)
            {
                set.GarantValue = value;
                set.Save();
            }
        }

        private void button_edit_Click(object sender, EventArgs e)
        {
            // The gold-list editor opens only when a main list is loaded.
            if (listPath != null)
                OpenEditlistPanel(1, goldListPath());
        }

        ////////////////////////////////////SETTINGS/////////
        private void settings_pictureBox1_Click(object sender, EventArgs e)
        {
            // The close button is enabled only while the panel is fully open.
            if (button_infopanel_close.Enabled)
                closepanel();
            else
            {
                // Reopening starts the slide from x 1024 with the tick counter at 0.
                panelwidth = 0;
                infoPanel.Location = new Point(1024, 290);
                timer_panel.Enabled = true;
            }
        }

        /// <summary>
        /// Asks for a colour; a chosen one is applied and the settings saved.
        /// </summary>
        private void pickColor(Action<Color> apply)
        {
            // Shows the colour dialog; cancelling applies and saves nothing, and the dialog is
            // disposed either way.
            using (ColorDialog dialog = new ColorDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    apply(dialog.Color);
                    set.Save();
                }
            }
        }

        private void button_buttoncolor_Click(object sender, EventArgs e)
        {
            // Button background: applied to the controls and stored for the next start.
            pickColor(c => { changeColor(c.R, c.G, c.B); set.ButtonCustomColor = c; });
        }

        private void button_textcolor_Click(object sender, EventArgs e)
        {
            pickColor(c => { changeButtonsTextColor(c.R, c.G, c.B); set.ButtonTextColor = c; });
        }

        private void button_rolltextcolor_Click(object sender, EventArgs e)
        {
            // The reel labels and the other text controls share one chosen text colour.
            pickColor(c =>
            {
                changeRollTextColor(c.R, c.G, c.B);
                changeTextColor(c.R, c.G, c.B);
                set.RollTextColor = c;
            });
        }

        /// <summary>
        /// Restores every appearance default and stores them, including an empty roll colour, which
        /// Form1_Load treats as not set.
        /// </summary>
        private void button_colorReset_Click(object sender, EventArgs e)
        {
            resetbg();
            resetTextColor();
            changeColor(64, 64, 64);
            changeButtonsTextColor(Color.Gainsboro.R, Color.Gainsboro.G, Color.Gainsboro.B);
            set.ButtonCustomColor = Color.FromArgb(64, 64, 64);
            set.ButtonTextColor = Color.Gainsboro;
            // Color.Empty makes Form1_Load skip applying a roll colour.
            set.RollTextColor = Color.Empty;
            set.BackgroundImagePath = "";
            set.BackgroundLayout = ImageLayout.None;
            set.Save();
        }

        /// <summary>
        /// Loads the chosen image as the form background and stores its path; no change when
        /// openImage returns null.
        /// </summary>
        private void button_custombg_Click(object sender, EventArgs e)
        {
            string path = openImage();
            if (path != null)
            {
                BackgroundImage = Image.FromFile(path);
                set.BackgroundImagePath = path;
                set.Save();
            }
        }

        private void button_zoomBG_Click(object sender, EventArgs e)
        {
            // Zoom keeps the image's proportions, while the other button's Stretch fills the form
            // and may distort it.
            setBackgroundLayout(ImageLayout.Zoom);
        }

        private void button_karmik_Click(object sender, EventArgs e)
        {
            setBackgroundLayout(ImageLayout.Stretch);
        }

        /// <summary>
        /// Applies the layout and stores it for the next start.
        /// </summary>
        private void setBackgroundLayout(ImageLayout layout)
        {
            BackgroundImageLayout = layout;
            set.BackgroundLayout = layout;
            set.Save();
        }

        private void pictureBox_Voice_Click(object sender, EventArgs e)
        {
            // Toggles speech after a roll, stores it and shows or hides the speed controls.
            voice_enable = !voice_enable;
            set.Voice = voice_enable;
            set.Save();
            VoiceTrackBar.Visible = voice_enable;
            VoiceLabel_speechSpeed.Visible = voice_enable;
        }

        private void VoiceTrackBar_Scroll(object sender, EventArgs e)
        {
            // The chosen speed is shown, kept in speechspeed and saved.
            speechspeed = VoiceTrackBar.Value;
            VoiceLabel_speechSpeed.Text = speechspeed.ToString();
            set.SpeechSpeed = speechspeed;
            set.Save();
        }

        /// <summary>
        /// Reapplies the saved appearance and options at start; the order matters because each
        /// colour step reads colours set by the step before it.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Button colours are applied from the stored values before the text colours.
            changeColor(set.ButtonCustomColor.R, set.ButtonCustomColor.G, set.ButtonCustomColor.B);
            changeButtonsTextColor(set.ButtonTextColor.R, set.ButtonTextColor.G, set.ButtonTextColor.B);
            // MainColor is taken from label2's design colour first, so SecondaryColor exists even
            // when no roll colour is stored.
            MainColor = label2.ForeColor;
            GenerateSecondaryTextColor();
            // An empty stored roll colour, as set by the reset button, keeps the design colours.
            if (!set.RollTextColor.IsEmpty)
            {
                changeRollTextColor(set.RollTextColor.R, set.RollTextColor.G, set.RollTextColor.B);
                changeTextColor(set.RollTextColor.R, set.RollTextColor.G, set.RollTextColor.B);
            }
            try
            {
                // A missing or unreadable background file is ignored and the default background
                // stays.
                if (set.BackgroundImagePath != "")
                    BackgroundImage = Image.FromFile(set.BackgroundImagePath);
            }
            catch { }
            BackgroundImageLayout = set.BackgroundLayout;
            checkBox_logs.Checked = set.Logs;
            // Setting these check boxes raises their CheckedChanged handlers when the value
            // changes, which save the settings, load the gold list and enable the guarantee box.
            checkBox_golden.Checked = set.Golden;
            checkBox_garant.Checked = set.Garant;
            textBox_garantValue.Text = set.GarantValue.ToString();
            // Disabled again after the garant handler may have enabled it; the box becomes usable
            // when the settings panel opens with the check box set.
            textBox_garantValue.Enabled = false;
            voice_enable = set.Voice;
            VoiceTrackBar.Visible = voice_enable;
            VoiceLabel_speechSpeed.Visible = voice_enable;
            speechspeed = set.SpeechSpeed;
            // TrackBar.Value throws ArgumentOutOfRangeException for a stored speed outside the
            // bar's Minimum to Maximum range.
            VoiceTrackBar.Value = speechspeed;
            VoiceLabel_speechSpeed.Text = speechspeed.ToString();
            extrabutton_title = set.ExtraTitle;
            button_extra.Text = extrabutton_title;
            try
            {
                // A missing icon file leaves the extra button without an image.
                if (set.ExtraIconPath != "")
                    button_extra.Image = Image.FromFile(set.ExtraIconPath);
            }
            catch { }
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Settings are saved on close, then the speech object is disposed, ignoring any
            // failure.
            set.Save();
            try { voiceObj.Dispose(); }
            catch { }
        }

        private void pictureBox_specbuttons_Click(object sender, EventArgs e)
        {
            // Toggles the panel: if it is hidden it slides up, if it is shown it slides down.
            specbuttons_up = !panel_specbuttons.Visible;
            if (specbuttons_up)
            {
                // Opening starts from y 718, below the visible rows, so the upward slide begins
                // off the bottom.
                panel_specbuttons.Top = 718;
                panel_specbuttons.Visible = true;
            }
            // timer_specbuttons moves the panel in the direction chosen above.
            timer_specbuttons.Enabled = true;
        }

        private void timer_specbuttons_Tick(object sender, EventArgs e)
        {
            // The panel slides 8 px a tick: up until it is wholly inside the form, or down to
            // y 718, where it hides.
            if (specbuttons_up)
            {
                // The Math.Max bound stops the panel exactly where its bottom meets the client
                // area, so it never overshoots.
                panel_specbuttons.Top = Math.Max(panel_specbuttons.Top - 8, ClientSize.Height - panel_specbuttons.Height);
                if (panel_specbuttons.Bottom <= ClientSize.Height)
                    timer_specbuttons.Enabled = false;
            }
            else
            {
                // The Math.Min bound stops at 718, where the panel is hidden and the timer stops.
                panel_specbuttons.Top = Math.Min(panel_specbuttons.Top + 8, 718);
                if (panel_specbuttons.Top >= 718)
                {
                    panel_specbuttons.Visible = false;
                    timer_specbuttons.Enabled = false;
                }
            }
        }

        ////////////////////////////////////UPDATES/////////
        private void Form1_Shown(object sender, EventArgs e)
        {
            // The update check runs once the form is shown, and the button below runs it again on
            // request.
            new CheckUpdates().checkUpdates();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            new CheckUpdates().checkUpdates();
        }

        private void button_UpdateLists_Click(object sender, EventArgs e)
        {
            try
            {
                // Downloads the list archive into memory and unpacks every file under lists/,
                // replacing existing files; any failure, including a write error, shows the
                // connection message.
                byte[] zip = new WebClient().DownloadData(GlobalData.site_url + "/soft/lists.zip");
                int count = 0;
                using (ZipArchive archive = new ZipArchive(new MemoryStream(zip)))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Folder entries have no name; each file goes to the same place under lists/.
                        if (entry.Name == "")
                            continue;
                        // The entry's full path inside the archive is kept, so subfolders in the
                        // archive become subfolders of lists/.
                        string path = "lists/" + entry.FullName;
                        // Creates any missing folders on the way to the file before File.Create
                        // writes it.
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        using (Stream input = entry.Open())
                        using (FileStream output = File.Create(path))
                            input.CopyTo(output);
                        // Only files are counted, not folder entries.
                        count++;
                    }
                }
                // The current list is reloaded so the new contents show at once.
                if (listPath != null)
                    getlist(listName());
                MessageBox.Show("Lists updated: " + count);
            }
            catch
            {
                // Shown for every exception in the download or unpacking.
                MessageBox.Show("Failed to connect to update server");
            }
        }

        private void label_copyright2_MouseClick(object sender, MouseEventArgs e)
        {
            // Opens the site; errors from the shell call are ignored.
            try { openInShell(GlobalData.site_url); }
            catch { }
        }

        private void button_calc_Click(object sender, EventArgs e)
        {
            // Starts the system calculator; a failure to start it is ignored.
            try { Process.Start("calc"); }
            catch { }
        }
    }
}
