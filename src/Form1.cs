/*
 * Loads a title list for the button that was clicked, shows it on a reel of five labels, and rolls
 * it to pick one title at random. A roll has two phases. First, a background task steps the reel
 * through Invoke with pauses that grow each step. Then timer2 takes over; on each tick it either
 * steps the reel, steps it back, stops it, or hands the end to timer3. A golden list can take the
 * place of the rolled list by chance or by a counter. The wheel path shows pictures and
 * description lines, with a countdown and speech. Every list editor goes through one panel, whose
 * OK button saves the file and reloads the list according to ListEditType.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Speech.Synthesis;
using System.Threading;
using System.Media;
using System.Timers;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace privavik
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Holds the last Form1 that was built; the constructor assigns it.
        /// </summary>
        public static Form1 Instance;

        /// <summary>
        /// games is the list the reel draws from. nosortgames holds every non-blank line of the
        /// loaded file, and the filter code narrows it into games. The Gacha pair holds the golden
        /// list in the same way.
        /// </summary>
        string[] games = new string[0], nosortgames = new string[0], gamesGacha = new string[0], nosortgamesGacha = new string[0];
        string[] sortgames = new string[0], sortgamesGacha = new string[0], digitgames = new string[0], digitgamesGacha = new string[0];
        string[] sortwithdigitgames = new string[0], hataList = new string[0];
        // One character that is neither a letter nor a digit, as skipped before a title's first letter.
        Regex otherChars = new Regex(@"[^\p{L}\p{N}]");
        /// <summary>
        /// rolling blocks new rolls and list changes until a roll ends. edit_enabled and
        /// new_buttons_location are the states of the button-layout editor. wheel_selected and
        /// hataevent together switch timer2 to the wheel path.
        /// </summary>
        bool isMainPlatform, isplatform, platformStatus, gacha, rolling, edit_enabled, new_buttons_location, delete_enabled, wheel_selected, hataevent, voice_enable, logs;
        /// <summary>
        /// mas_i counts reel steps and picks the next title from the end of games. rollnext decides
        /// how a roll ends. stopwheel is the number of fast steps left, and flatstop replaces
        /// timer2's interval when it is above zero.
        /// </summary>
        int platform, TextColorStat, mas_i, rollnext, rollnext2pos, prokrut_count, panelwidth, ListEditType, hatasec, timersec, speechspeed, stopwheel, flatstop, wheel_timer_min, wheel_timer_sec;
        /// <summary>
        /// l1 to l5 hold the entries of the five reel slots on the wheel path. They are needed
        /// because a slot that shows a picture has its label text cleared.
        /// </summary>
        string listPath, listPath_ToEdit, rollback_game, l1, l2, l3, l4, l5, extrabutton_title, descr_text, MainLabel, ButtonClickedName;
        string youtube_url, howlongtobeat_url, emuparadise_url, gamefaqs_url, LogFile = "log.txt";
        Color MainColor, SecondaryColor;
        /// <summary>
        /// Disposed and replaced each time speech starts, so only the newest synthesizer is kept
        /// here.
        /// </summary>
        SpeechSynthesizer voiceObj;
        System.Timers.Timer hatatimer;
        /// <summary>
        /// The moment the wheel countdown reaches zero; each tick measures the time left against
        /// it.
        /// </summary>
        DateTime TimerEvent;
        /// <summary>
        /// Runs SyncTimerAndVoice off the UI thread, so that a blocking Speak call does not freeze
        /// the form.
        /// </summary>
        Task PlaySoundAndTimer;
        /// <summary>
        /// The picture of the middle label, kept while the countdown text takes its place.
        /// </summary>
        Image LabelImage_temp;
        /// <summary>
        /// buttons_list holds the buttons picked in layout edit mode, in click order.
        /// btn_change_attributes holds every button the constructor wires to ButtonHandler, plus
        /// the three it skips.
        /// </summary>
        List<Button> buttons_list = new List<Button>(), btn_change_attributes = new List<Button>();
        // The designer's locations of the 31 platform buttons, in btnarray order.
        int[,] button_locations = new int[,] {
            { 32, 466 }, { 111, 466 }, { 190, 466 }, { 269, 466 }, { 348, 466 }, { 427, 466 }, { 506, 466 }, { 585, 466 }, { 664, 466 }, { 743, 466 }, { 822, 466 }, { 901, 466 },
            { 32, 552 }, { 111, 552 }, { 190, 552 }, { 269, 552 }, { 348, 552 }, { 427, 552 }, { 506, 552 }, { 585, 552 }, { 664, 552 }, { 743, 552 }, { 822, 552 }, { 901, 552 },
            { 32, 638 }, { 111, 638 }, { 190, 638 }, { 269, 638 }, { 348, 638 }, { 427, 638 }, { 506, 638 } };
        /// <summary>
        /// Saved settings: the guarantee counter and threshold, the custom list's path, title and
        /// icon, and the button colour.
        /// </summary>
        Properties.Settings set = Properties.Settings.Default;
        // Whether the special-buttons panel is sliding up (true) or down.
        bool specbuttons_up;

        public Form1()
        {
            InitializeComponent();
            Instance = this;
            // The platforms come in the same order as btnarray in button_selectPlatforms_Click,
            // which is also the order of the rows in button_locations.
            btn_change_attributes.AddRange(new Button[] { button_zx, button_c64, button_pc98, button_msx, button_nes, button_sms, button_amg, button_tg16, button_smd, button_gb, button_gg, button_snes, button_ngo, button_3do, button_ss, button_psx, button_n64, button_ngp, button_dc, button_ws, button_ps2, button_gc, button_xbx, button_gba, button_ds, button_psp, button_wii, button_3ds, button_vb, button_dos, button_peka });
            // Only the panel's direct child controls are scanned, and only those that are Buttons
            // are kept.
            foreach (Control control in panel_specbuttons.Controls)
            {
                if (control is Button)
                    btn_change_attributes.Add((Button)control);
            }
            btn_change_attributes.AddRange(new Button[] { button_cat, button_wheel, button_UpdateLists });
            // The list buttons load their list through ButtonHandler; the NORRIFEN-Хата button has
            // its own MouseUp handler, and the wheel and Update lists buttons do other jobs.
            foreach (Button btn in btn_change_attributes)
            {
                // button_norrifenHata_MouseUp already forwards to ButtonHandler, so wiring that
                // button here as well would handle each click twice.
                if (btn != button_norrifenHata && btn != button_wheel && btn != button_UpdateLists)
                    btn.MouseUp += ButtonHandler;
            }
        }

        /// <summary>
        /// The titles of a list file: its non-empty lines, or none when the file is missing.
        /// </summary>
        private string[] readList(string path)
        {
            if (!File.Exists(path))
                return new string[0];
            // Lines are kept untrimmed; only blank or whitespace-only lines are dropped. So "
            // Contra\t" stays as it is, tab included, and the reel swaps tabs for spaces when it
            // shows a title.
            return Array.FindAll(File.ReadAllLines(path, Encoding.Default), line => line.Trim() != "");
        }

        /// <summary>
        /// The golden list of the loaded list: lists/gold/name.dat, or the common lists/Gold.dat
        /// while "Общее золото" is checked.
        /// </summary>
        private string goldListPath()
        {
            if (checkBox_gold.Checked)
                return "lists/Gold.dat";
            // For "lists/list_snes.dat" this gives "lists/gold/list_snes.dat"; a custom list
            // "lists/extra/rpg.dat" gives "lists/gold/extra/rpg.dat".
            return "lists/gold/" + listName() + ".dat";
        }

        /// <summary>
        /// The name of the loaded list: its path less "lists/" and ".dat".
        /// </summary>
        private string listName()
        {
            // "lists/" is 6 characters and ".dat" is 4. For "lists/list_zx.dat" (17 characters)
            // this is Substring(6, 7), which is "list_zx".
            return listPath.Substring(6, listPath.Length - 10);
        }

        private void loadGoldList()
        {
            // The golden list is read only in gacha mode and only once a list is loaded; otherwise
            // both golden arrays are emptied. gamesGacha starts as the same array as
            // nosortgamesGacha.
            nosortgamesGacha = gacha && listPath != null ? readList(goldListPath()) : new string[0];
            gamesGacha = nosortgamesGacha;
        }

        private void getlist(string name)
        {
            // Both paths point at the chosen file, so later saves and deletes act on this list.
            listPath = listPath_ToEdit = "lists/" + name + ".dat";
            nosortgames = readList(listPath);
            games = nosortgames;
            loadGoldList();
            // Clears the reel and the saved slot entries, so that no title from the previous list
            // is left on show.
            foreach (Label label in new Label[] { label_small_top, label1, label2, label3, label_small_bottom })
            {
                label.Text = "-----";
                label.Image = null;
            }
            l1 = l2 = l3 = l4 = l5 = "-----";
            pictureBox_youtube.Visible = false;
            pictureBox_hltb.Visible = false;
            pictureBox_emupara.Visible = false;
            button_del.Visible = false;
            label_platform.Visible = true;
            label6.Visible = true;
            textBox_letter.Text = "";
            textBox_letter.Enabled = true;
            checkBox_digits.Enabled = true;
            // The count and the Roll button follow the filters, as the filter code sets them.
            checkBox_digits_CheckedChanged(null, EventArgs.Empty);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // A second click during a roll is ignored; rolling is set here and cleared by the code
            // that ends the roll.
            if (rolling)
                return;
            // A golden roll left games on the golden list, so the filter runs again first.
            if (gacha && nosortgamesGacha.Length != 0)
                textBox_letter_TextChanged(null, EventArgs.Empty);
            // Fewer than two titles after filtering gives nothing to roll, so the click does
            // nothing.
            if (games.Length < 2)
                return;
            Random rnd = new Random();
            if (gacha && nosortgamesGacha.Length != 0)
            {
                // A golden roll happens one time in ten, or when the guarantee is on and the
                // counter has reached its threshold. With GarantValue 3, three ordinary rolls
                // raise the counter to 3; the fourth roll sees 3 >= 3, rolls golden and sets the
                // counter back to 0.
                if (rnd.Next(10) == 0 || (checkBox_garant.Checked && set.GarantCount >= set.GarantValue))
                {
                    games = gamesGacha;
                    set.GarantCount = 0;
                }
                else
                    set.GarantCount++;
            }
            // The platform status is captured now, because a list can't change until the roll
            // ends.
            rolling = true;
            platformStatus = isplatform;
            disable_Buttons();
            textBox_letter.Enabled = false;
            button1.Enabled = false;
            pictureBox_youtube.Visible = false;
            pictureBox_hltb.Visible = false;
            pictureBox_emupara.Visible = false;
            button_del.Visible = false;
            button_flat.Enabled = true;
            label2.Font = new Font(label2.Font, FontStyle.Regular);
            // The start offset into the list, from 0 to Length - 1; timer2 reads games[Length -
            // mas_i - 1].
            mas_i = rnd.Next(games.Length);
            // 3 sends the end of the roll through timer3's final twist.
            rollnext = rnd.Next(antipodkrutka.Checked ? 3 : 4);
            rollnext2pos = 0;
            // 1 to 4, a count used by timer3's final twist.
            prokrut_count = rnd.Next(1, 5);
            // The fast phase lasts 30 to 49 steps.
            stopwheel = rnd.Next(30, 50);
            flatstop = 0;
            Task.Run(() =>
            {
                // The fast phase: one step of the reel, then a pause that grows each step.
                int sleep = 10;
                // Each Invoke waits until roll_step has finished on the UI thread, so steps never
                // pile up. Any exception, such as Invoke on a closed form, ends the task without a
                // message.
                try
                {
                    while (stopwheel > 0)
                    {
                        Invoke(new Action(roll_step));
                        Thread.Sleep(sleep);
                        // With 30 steps the pauses are 10, 14, …, 126 ms, about 2 s in all, and
                        // sleep ends at 130. With 49 steps the phase takes about 5.2 s and sleep
                        // ends at 206.
                        sleep += 4;
                        stopwheel--;
                    }
                    Invoke(new Action(() =>
                    {
                        // timer2 goes on at the pace the fast phase reached, such as 130 ms after
                        // 30 steps, unless flatstop gives a fixed interval.
                        timer2.Interval = flatstop > 0 ? flatstop : sleep;
                        timer2.Enabled = true;
                    }));
                }
                catch { }
            });
        }

        private void button_selectPlatforms_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicks cycle through three states: Edit, which starts picking (text END); END,
                // which shows only the picked buttons (text Reset); and Reset, which brings all 31
                // back (text Edit).
                if (edit_enabled == false && new_buttons_location == false)
                {
                    
                    edit_enabled = true;
                    button_selectPlatforms.Text = "END";
                    // A new pick starts from an empty list each time.
                    buttons_list.Clear();
                }
                else
                {
                    int i;
                    if (new_buttons_location == true)
                    {
                        // Restores all 31 platform buttons to the designer positions and colour,
                        // which also clears the red mark of picked buttons.
                        button_selectPlatforms.Text = "Edit";

                        Button[] btnarray = new Button[] { button_zx, button_c64, button_pc98, button_msx, button_nes, button_sms, button_amg, button_tg16, button_smd, button_gb, button_gg, button_snes, button_ngo, button_3do, button_ss, button_psx, button_n64, button_ngp, button_dc, button_ws, button_ps2, button_gc, button_xbx, button_gba, button_ds, button_psp, button_wii, button_3ds, button_vb, button_dos, button_peka };
                        i = 0;
                        foreach (var YourButton in btnarray)
                        {
                            YourButton.Visible = true;
                            YourButton.Location = new System.Drawing.Point(button_locations[i, 0], button_locations[i, 1]);
                            YourButton.BackColor = set.ButtonCustomColor;
                            i += 1;
                        }
                        new_buttons_location = false;
                    }
                    else
                    {

                        // Every platform button is hidden first. Then the picked buttons fill the
                        // designer slots in click order: the first pick goes to (32, 466), the
                        // second to (111, 466), and so on.
                        i = 0;
                        button_selectPlatforms.Text = "Reset";
                        Button[] btnarray = new Button[] { button_zx, button_c64, button_pc98, button_msx, button_nes, button_sms, button_amg, button_tg16, button_smd, button_gb, button_gg, button_snes, button_ngo, button_3do, button_ss, button_psx, button_n64, button_ngp, button_dc, button_ws, button_ps2, button_gc, button_xbx, button_gba, button_ds, button_psp, button_wii, button_3ds, button_vb, button_dos, button_peka };
                        foreach (var YourButton in btnarray)
                        {
                            YourButton.Visible = false;
                        }
                        // buttons_list can hold any button wired to ButtonHandler, not only
                        // platforms. button_locations has 31 rows, so at most 31 picks get a slot.
                        foreach (var YourButton in buttons_list)
                        {
                            YourButton.Visible = true;
                            YourButton.Location = new System.Drawing.Point(button_locations[i, 0], button_locations[i, 1]);
                            YourButton.BackColor = set.ButtonCustomColor;
                            i += 1;
                        }
                        new_buttons_location = true;
                        edit_enabled = false;
                    }
                
                }   
            }
            catch { }
            
        }

        private void ButtonHandler(object sender,MouseEventArgs e)
        {
            Button btnselected = (Button)sender;

            // While picking, a red button has already been taken and is ignored, so no button is
            // added twice. A click that picks a button loads no list.
            if (edit_enabled == true && btnselected.BackColor != Color.Red)
            {
                buttons_list.Add(btnselected);
                btnselected.BackColor = Color.Red;

                
            }
            else if (edit_enabled == false && rolling == false)
            {
                // Choosing a list through this handler clears the wheel and delete flags that the
                // wheel and custom-list buttons set.
                delete_enabled = false;
                wheel_selected = false;
                // Remembered so that EditListButton_OK_Click can reload the same list by name.
                ButtonClickedName = btnselected.Name;

                ButtonPressAction(ButtonClickedName, e);

            }
        }

        private void ButtonPressAction(string button_name, MouseEventArgs e)
        {

            // Each case sets the header text, a platform number and the platform flags, then loads
            // lists/<name>.dat through getlist. Some cases also play a short sound.
            switch (button_name)
            {
                case "button_zx":
                    label_platform.Text = "ZX Spectrum";
                    platform = 35;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_zx");
                    break;
                case "button_c64":
                    label_platform.Text = "Commodore 64";
                    platform = 33;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_c64");
                    break;
                case "button_pc98":
                    label_platform.Text = "NEC PC-98";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_pc98");
                    break;
                case "button_msx":
                    label_platform.Text = "MSX / MSX2";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_msx");
                    break;
                case "button_nes":
                    label_platform.Text = "Famicom / NES";
                    platform = 13;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_nes");
                    break;
                case "button_sms":
                    label_platform.Text = "Sega Master System";
                    platform = 15;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_sms");
                    break;
                case "button_amg":
                    label_platform.Text = "Commodore Amiga";
                    platform = 4;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_amg");
                    break;
                case "button_tg16":
                    label_platform.Text = "TurboGrafx";
                    platform = 16;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_tg16");
                    break;
                case "button_smd":
                    label_platform.Text = "Sega MegaDrive / Genesis";
                    platform = 6;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_smd");
                    break;
                case "button_gb":
                    label_platform.Text = "Gameboy / GameBoy Color";
                    platform = 12;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_gb");
                    break;
                case "button_gg":
                    label_platform.Text = "GameGear";
                    platform = 14;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_gg");
                    break;
                case "button_snes":
                    label_platform.Text = "Super Famicom / SNES";
                    platform = 5;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_snes");
                    break;
                case "button_ngo":
                    label_platform.Text = "NeoGeo";
                    platform = 26;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_ngo");
                    break;
                case "button_3do":
                    label_platform.Text = "Panasonic 3DO";
                    platform = 20;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_3do");
                    break;
                case "button_ss":
                    label_platform.Text = "Sega Saturn";
                    platform = 3;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_ss");
                    break;
                case "button_psx":
                    label_platform.Text = "PlayStation";
                    platform = 2;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_psx");
                    break;
                case "button_n64":
                    label_platform.Text = "Nintendo 64";
                    platform = 9;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_n64");
                    break;
                case "button_ngp":
                    label_platform.Text = "NeoGeo Pocket";
                    platform = 38;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_ngp");
                    break;
                case "button_dc":
                    label_platform.Text = "Sega Dreamcast";
                    platform = 1;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_dc");
                    break;
                case "button_ws":
                    label_platform.Text = "WonderSwan";
                    platform = 39;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_ws");
                    break;
                case "button_ps2":
                    label_platform.Text = "PlayStation 2";
                    platform = 41;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_ps2");
                    break;
                case "button_xbx":
                    label_platform.Text = "Xbox";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_xbx");
                    break;
                case "button_gc":
                    label_platform.Text = "Gamecube";
                    platform = 42;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_gc");
                    break;
                case "button_gba":
                    label_platform.Text = "GameBoy Advance";
                    platform = 31;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_gba");
                    break;
                case "button_ds":
                    label_platform.Text = "Nintendo DS";
                    platform = 32;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_ds");
                    break;
                // The list paths set here are set again by getlist; the header follows the UI
                // culture, Russian for ru-RU.
                case "button_java":
                    platform = 0;
                    listPath = "lists/list_java.dat";
                    listPath_ToEdit = "lists/list_java.dat";
                    if (CultureInfo.CurrentCulture.Name.Equals("ru-RU")) { label_platform.Text = "Java-игры с мобилки"; }
                    else label_platform.Text = "Java-games";
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_java");
                    break;
                case "button_psp":
                    label_platform.Text = "PlayStation Portable";
                    platform = 44;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_psp");
                    break;
                case "button_wii":
                    label_platform.Text = "Nintendo Wii";
                    platform = 68;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_wii");
                    break;
                case "button_3ds":
                    label_platform.Text = "Nintendo 3DS";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_3ds");
                    break;
                case "button_vb":
                    label_platform.Text = "Virtual Boy";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_vb");
                    break;
                case "button_steam":
                    label_platform.Text = "Steam";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("steam");
                    break;
                case "button_dos":
                    label_platform.Text = "DOS";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_dos");
                    break;
                case "button_peka":
                    label_platform.Text = "ПеКа";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = true;
                    getlist("list_peka");
                    break;
                case "button_norrifenHata":

                    // Only a left click, or a reload with no click (null), loads this list. A right
                    // click skips to the edit panel below, which loads the list itself.
                    if (e == null || e.Button == MouseButtons.Left)
                    {
                        // This case leaves isplatform as it was.
                        label_platform.Text = "NORRIFEN-Хата";
                        platform = 0;
                        try
                        {
                            // Play returns at once; a missing or bad sound file throws, the catch
                            // skips it, and the list still loads.
                            SoundPlayer player = new SoundPlayer(@"audio/norrifen_hata.wav");
                            player.Play();
                        }
                        catch { }
                        isMainPlatform = false;
                        getlist("norrifen-hata");
                    }
                    break;
                // Whether lists/extra/extra.dat exists decides between the editor, opened empty as
                // a custom list, and loading the list named by set.ExtraListPath.
                case "button_extra":
                    isplatform = false;
                    isMainPlatform = false;
                    if (!File.Exists("lists/extra/extra.dat"))
                    {
                        OpenEditlistPanel(0, "lists/extra/extra.dat");
                        EditListTextBox_main.Text = null;
                    }
                    else
                    {
                        getlist(set.ExtraListPath);
                        label_platform.Text = extrabutton_title;
                        platform = 0;
                    }
                    break;
                case "button_cat":
                    label_platform.Text = "Кот в мешке";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("cat");
                    break;
                case "button_gold":
                    label_platform.Text = "Gold";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("Gold");
                    break;
                case "button_rggland":
                    label_platform.Text = "NORRIFEN Land";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("rggland");
                    break;
                case "button_sms_gg":
                    label_platform.Text = "Sega Master System / GameGear";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("sms_gg");
                    break;
                // Sounds are played after getlist, so a sound failure cannot stop the list from
                // loading.
                case "button_mario":

                    label_platform.Text = "Mario";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("mario");
                    try
                    {
                        SoundPlayer playermario = new SoundPlayer(@"audio/mario_coin.wav");
                        playermario.Play();
                    }
                    catch { }
                    break;
                case "button_megaman":
                    label_platform.Text = "Megaman";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("megaman");
                    try
                    {
                        SoundPlayer playermegaman = new SoundPlayer(@"audio/megaman_snd.wav");
                        playermegaman.Play();
                    }
                    catch { }
                    break;
                case "button_castlevania":
                    label_platform.Text = "Castlevania";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("castlevania");
                    try
                    {
                        SoundPlayer playercastlevania = new SoundPlayer(@"audio/castlevania_snd.wav");
                        playercastlevania.Play();
                    }
                    catch { }
                    break;
                case "button_sonic":
                    label_platform.Text = "Sonic";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("sonic");
                    try
                    {
                        SoundPlayer playersonic = new SoundPlayer(@"audio/sonic_ring.wav");
                        playersonic.Play();
                    }
                    catch { }
                    break;
                case "button_capcom":
                    label_platform.Text = "CAPCOM";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("capcom");
                    try
                    {
                        SoundPlayer playercapcom = new SoundPlayer(@"audio/capcom_snd.wav");
                        playercapcom.Play();
                    }
                    catch { }
                    break;
                case "button_konami":
                    label_platform.Text = "KONAMI";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("konami");
                    try
                    {
                        SoundPlayer playerkonami = new SoundPlayer(@"audio/konami_snd.wav");
                        playerkonami.Play();
                    }
                    catch { }
                    break;
                case "button_disney":
                    label_platform.Text = "Disney";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("disney");
                    break;
                case "button_top100":
                    label_platform.Text = "Топ 100";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("top100");
                    break;
                case "button_dropzone":
                    label_platform.Text = "DROPZONE";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("dropzone");
                    break;
                case "button_dendy":
                    label_platform.Text = "Dendy";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("dendy");
                    break;
                case "button_war":
                    label_platform.Text = "WAR";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("war");
                    break;
                case "button_hardcore":
                    label_platform.Text = "HARDCORE";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("hardcore");
                    break;
                case "button_ps":
                    label_platform.Text = "Playstation 1/2/PSP";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("playstation");
                    try
                    {
                        SoundPlayer playerps = new SoundPlayer(@"audio/playstation.wav");
                        playerps.Play();
                    }
                    catch { }    
                    break;
                case "button_pc":
                    label_platform.Text = "PC";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("pc");
                    break;
                case "button_nintendo":
                    label_platform.Text = "Nintendo";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("nintendo");
                    break;
                case "button_zombie":
                    label_platform.Text = "Zombie";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("zombie");
                    break;
                case "button_2007":
                    label_platform.Text = "2007";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("2007");
                    break;
                case "button_movies":
                    label_platform.Text = "Movies";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("movies");
                    break;
                case "button_anime":
                    label_platform.Text = "Anime";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("anime");
                    break;
                case "button_nancy":
                    label_platform.Text = "Нэнси Дрю";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("nancy");
                    break;
                case "button_namco":
                    label_platform.Text = "Namco";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("namco");
                    break;
                case "button_rare":
                    label_platform.Text = "Rare";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("rare");
                    break;
                case "button_lucas":
                    label_platform.Text = "LucasArts";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("lukas");
                    break;
                case "button_hudson":
                    label_platform.Text = "Hudson Soft";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("hudson");
                    break;
                case "button_comix":
                    label_platform.Text = "Комиксы";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("comix");
                    break;
                case "button_rhythm":
                    label_platform.Text = "Rhythm";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("rhythm");
                    break;
                case "button_goty":
                    label_platform.Text = "GOTY";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("goty");
                    break;
                case "button_clones":
                    label_platform.Text = "Clones";
                    platform = 0;
                    isplatform = true;
                    isMainPlatform = false;
                    getlist("clones");
                    break;


            }

            // A right click, or a left click on a list whose file is missing, opens the editor. A
            // reload from the editor passes e as null, and so never reopens it.
            if (e != null && (e.Button == MouseButtons.Right || (!File.Exists(listPath_ToEdit))))
            {
                switch (button_name)
                {
                    case "button_norrifenHata":

                        // The hot spot is x 33 to 40, y 28 to 33, in the button's own coordinates.
                        // Because a right click skipped the loading above, the header reads
                        // NORRIFEN-Хата here only if that list was already loaded; in that case
                        // the click toggles the egg instead of opening the editor.
                        if (e.X > 32 && e.X < 41 && e.Y > 27 && e.Y < 34 && label_platform.Text == "NORRIFEN-Хата")
                        {
                            BrowSaturn_easteregg();

                        }
                        else
                        {
                            // Loads the list first, so the editor opens on its file and the header
                            // is right.
                            label_platform.Text = "NORRIFEN-Хата";
                            getlist("norrifen-hata");
                            ListEditType = 2;
                            OpenEditlistPanel(ListEditType, listPath_ToEdit);
                        }
                        break;
                    default:
                        // Opened as a platform list, so on OK the list is reloaded through
                        // ButtonPressAction.
                        ListEditType = 2;
                        OpenEditlistPanel(ListEditType, listPath_ToEdit);
                        break;
                }


            }

        }

        /// <summary>
        /// The custom list lives at lists/&lt;ExtraListPath&gt;.dat, for example
        /// lists/extra/extra.dat with the fallback value.
        /// </summary>
        private void button_extra_Click(object sender, EventArgs e)
        {
            isplatform = false;
            isMainPlatform = false;
            // A missing list opens the editor on the file that the setting names.
            if (File.Exists("lists/" + set.ExtraListPath + ".dat"))
            {
                getlist(set.ExtraListPath);
                label_platform.Text = extrabutton_title;
                platform = 0;
            }
            else
            {
                OpenEditlistPanel(0, "lists/" + set.ExtraListPath + ".dat");
                EditListTextBox_main.Text = null;
            }
        }

        private void button_extra_MouseUp(object sender, MouseEventArgs e)
        {
            // Both buttons set delete_enabled. A right click edits the custom list without loading
            // it; a left click loads it, or opens the editor when the file is missing.
            if (e.Button == MouseButtons.Right)
            {
                ListEditType = 0;
                delete_enabled = true;
                listPath_ToEdit = "lists/" + set.ExtraListPath + ".dat";
                OpenEditlistPanel(ListEditType, listPath_ToEdit);
            }
            else if (e.Button == MouseButtons.Left)
            {
                wheel_selected = false;
                delete_enabled = true;
                listPath_ToEdit = "lists/" + set.ExtraListPath + ".dat";
                button_extra_Click(sender, e);
            }
        }

        /// <summary>
        /// The wheel list is lists/wheel.dat; the header follows the UI culture.
        /// </summary>
        private void button_wheel_Click()
        {
            if (File.Exists("lists/wheel.dat"))
            {
                getlist("wheel");

                if (CultureInfo.CurrentCulture.Name.Equals("ru-RU"))
                label_platform.Text = "Колесо добра";
                else label_platform.Text = "Wheel of fortune";

                isplatform = false;
                isMainPlatform = false;
                listPath_ToEdit = "lists/wheel.dat";
            }
            else
            {
                // A missing wheel file opens an empty platform-type editor on it. Saving then
                // reloads through button_wheel_Click, because EditListButton_OK_Click checks for
                // this path.
                ListEditType = 2;
                listPath_ToEdit = "lists/wheel.dat";
                listPath = "lists/wheel.dat";
                OpenEditlistPanel(ListEditType, listPath_ToEdit);
                EditListTextBox_main.Text = null;
            }
        }

        /// <summary>
        /// The wheel description countdown; each call of wheelTimerLabel_timer replaces it.
        /// </summary>
        System.Timers.Timer wheelTimerLabel;
        /// <summary>
        /// The slow phase of a roll. On each tick it either steps the reel forward (one chance in
        /// two), or ends the roll, where one chance in ten of all ticks first steps the reel back.
        /// The roll ends through roll_stopped, or passes to timer3 when rollnext is 3.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {

            // The speed change is only offered during the fast phase.
            button_flat.Enabled = false;
            // Wraps the count, so games[Length - mas_i - 1] stays in range while mas_i grows by
            // one each step; with 10 titles, steps 0 to 9 read indexes 9 down to 0.
            if (games.Length == mas_i) mas_i = 0;
            Random randgen1 = new Random();
            // rngno is 0 or 1 and picks between a step forward and the end of the roll.
            // rnginttimer is 5 to 9, and only 8 triggers a step back, one time in five.
            int rngno = randgen1.Next(2);
            int rnginttimer = randgen1.Next(5, 10);
            // The plain reel runs unless the wheel is loaded and the egg is on; only both together
            // take the wheel path.
            if (wheel_selected == false || hataevent == false)
            {
                if (rngno == 0)
                {
                    // TextColorStat alternates 0, 1, 0, …, and the value before the toggle goes to
                    // TextColorPseudoAnimation.
                    if(TextColorStat == 0)
                    {
                        TextColorPseudoAnimation(TextColorStat);
                        TextColorStat++;
                    }
                    else
                    {
                        TextColorPseudoAnimation(TextColorStat);
                        TextColorStat--;
                    }
                    // The title that falls off the bottom is kept, so that a step back can bring
                    // it in again.
                    rollback_game = label_small_bottom.Text;
                    label_small_bottom.Text = label3.Text;
                    label3.Text = label2.Text;
                    label2.Text = label1.Text;
                    label1.Text = label_small_top.Text;
                    // The list is walked from its end toward its start; tabs inside a title are
                    // shown as spaces.
                    label_small_top.Text = (games[games.Length - mas_i - 1]).Replace("\t", " ");
                    mas_i += 1;
                }
                else
                {
                    // A step back moves every label up one place and refills the bottom with the
                    // saved title.
                    if (rnginttimer == 8)
                    {
                        if (TextColorStat == 0)
                        {
                            TextColorPseudoAnimation(TextColorStat);
                            TextColorStat++;
                        }
                        else
                        {
                            TextColorPseudoAnimation(TextColorStat);
                            TextColorStat--;
                        }
                        label_small_top.Text = label1.Text;
                        label1.Text = label2.Text;
                        label2.Text = label3.Text;
                        label3.Text = label_small_bottom.Text;
                        label_small_bottom.Text = (rollback_game.ToString());
                       
                       
                        // After a step back the roll always ends here, without the final twist.
                        rollnext = 0;
                    }

                    // Hands the end of the roll to timer3, with a fresh twist count of 1 to 4.
                    if (rollnext == 3)
                    {
                        timer2.Enabled = false;
                        timer3.Enabled = true;
                        Random rnginttimer2 = new Random();
                        prokrut_count = rnginttimer2.Next(1, 5);

                    }

                    // The title now in label2 is the result; bold marks it.
                    if (rollnext != 3)
                    {
                        roll_stopped();
                        label2.Font = new Font(label2.Font, label2.Font.Style | FontStyle.Bold);
                    }
                }
            }
            else //колесо событий
            {
                if (rngno == 0)
                {
                    if (TextColorStat == 0)
                    {
                        TextColorPseudoAnimation(TextColorStat);
                        TextColorStat++;
                    }
                    else
                    {
                        TextColorPseudoAnimation(TextColorStat);
                        TextColorStat--;
                    }

                    // Same movement as the plain reel, but each slot's entry passes through l1 to
                    // l5. Each label shows either the entry's text or the picture it names.
                    rollback_game = l5;
                    l5 = l4;

                    //bottom small label

                    label_small_bottom.Text = l5;
                    // An "img=" entry shows a picture from a file path that must be exactly 11
                    // characters, such as "img=icons/a.png" for icons/a.png. Characters after
                    // those 11 are ignored. A shorter entry, or an image that fails to load,
                    // throws; the label then keeps its text.
                    if (label_small_bottom.Text.StartsWith("img="))
                    {
                        try
                        {
                            // The scaled Bitmap is a separate copy, so the file image can be
                            // disposed at once. Sizes are 35 px for the small labels, 62 for
                            // label1 and label3, and 96 for the middle label.
                            using (Image source = Image.FromFile(label_small_bottom.Text.Substring(4, 11))) label_small_bottom.Image = new Bitmap(source, 35, 35);
                            label_small_bottom.Text = "";

                        }
                        catch { }
                    }
                    else label_small_bottom.Image = null;
                    l4 = l3;


                    label3.Text = l4;
                    if (label3.Text.StartsWith("img="))
                    {
                        try
                        {
                            using (Image source = Image.FromFile(label3.Text.Substring(4, 11))) label3.Image = new Bitmap(source, 62, 62);
                            label3.Text = "";
                        }
                        catch { }
                    }
                    else label3.Image = null;
                    l3 = l2;

                    label2.Text = l3;
                    if (label2.Text.StartsWith("img="))
                    {
                        try
                        {
                            using (Image source = Image.FromFile(label2.Text.Substring(4, 11))) label2.Image = new Bitmap(source, 96, 96);
                            label2.Text = "";
                        }
                        catch { }
                    }
                    else label2.Image = null;

                    l2 = l1;

                    label1.Text = l2;

                    if (label1.Text.StartsWith("img="))
                    {
                        try
                        {
                            using (Image source = Image.FromFile(label1.Text.Substring(4, 11))) label1.Image = new Bitmap(source, 62, 62);
                            label1.Text = "";
                        }
                        catch { }
                    }
                    else label1.Image = null;
                        


                    // Only the entry string is stored in l1; the picture is read from disk again
                    // each time the entry moves.
                    l1 = (games[games.Length - mas_i - 1]).Replace("\t", " ");

                    label_small_top.Text = l1;

                    if (label_small_top.Text.StartsWith("img="))
                    {
                        try
                        {
                            using (Image source = Image.FromFile(label_small_top.Text.Substring(4, 11))) label_small_top.Image = new Bitmap(source, 35, 35);
                            label_small_top.Text = "";
                        }
                        catch { }
                    }
                    else label_small_top.Image = null;

                    mas_i += 1;
                }
                else
                {
                    if (rnginttimer == 8)
                    {
                        if (TextColorStat == 0)
                        {
                            TextColorPseudoAnimation(TextColorStat);
                            TextColorStat++;
                        }
                        else
                        {
                            TextColorPseudoAnimation(TextColorStat);
                            TextColorStat--;
                        }

                        // A step back moves each entry up one slot and reloads each picture at its
                        // new slot size.
                        l1 = l2;

                        label_small_top.Text = l1;

                        if (label_small_top.Text.StartsWith("img="))
                        {
                            try
                            {
                                using (Image source = Image.FromFile(label_small_top.Text.Substring(4, 11))) label_small_top.Image = new Bitmap(source, 35, 35);
                                label_small_top.Text = "";
                            }
                            catch { }
                        }
                        else label_small_top.Image = null;


                        l2 = l3;

                        label1.Text = l2;

                        if (label1.Text.StartsWith("img="))
                        {
                            try
                            {
                                using (Image source = Image.FromFile(label1.Text.Substring(4, 11))) label1.Image = new Bitmap(source, 62, 62);
                                label1.Text = "";
                            }
                            catch { }
                        }
                        else label1.Image = null;

                        l3 = l4;

                        label2.Text = l3;

                        if (label2.Text.StartsWith("img="))
                        {
                            try
                            {
                                using (Image source = Image.FromFile(label2.Text.Substring(4, 11))) label2.Image = new Bitmap(source, 96, 96);
                                label2.Text = "";
                            }
                            catch { }
                        }
                        else label2.Image = null;

                        l4 = l5;

                        label3.Text = l4;

                        if (label3.Text.StartsWith("img="))
                        {
                            try
                            {
                                using (Image source = Image.FromFile(label3.Text.Substring(4, 11))) label3.Image = new Bitmap(source, 62, 62);
                                label3.Text = "";
                            }
                            catch { }
                        }
                        else label3.Image = null;

                        // The bottom slot gets back the entry that the last forward step pushed
                        // out.
                        l5 = rollback_game;


                        label_small_bottom.Text = l5;
                        rollback_game = l5;

                        if (label_small_bottom.Text.StartsWith("img="))
                        {
                            try
                            {
                                using (Image source = Image.FromFile(label_small_bottom.Text.Substring(4, 11))) label_small_bottom.Image = new Bitmap(source, 35, 35);
                                label_small_bottom.Text = "";
                            }
                            catch { }
                        }
                        else label_small_bottom.Image = null;

                        
                       



                        // A step back ends the roll without the final twist, as on the plain path.
                        rollnext = 0;
                    }

                    // On this path the twist keeps the count drawn when the roll began.
                    if (rollnext == 3)
                    {
                        timer2.Enabled = false;
                        timer3.Enabled = true;


                    }

                    if (rollnext != 3)
                    {
                        roll_stopped();
                        label2.Font = new Font(label2.Font, label2.Font.Style | FontStyle.Bold);
                    }
                }
            }
            
        }

        /// <summary>
        /// Shows the description panel for a wheel entry. It finds the entry's line in a
        /// description file, reads an optional link or countdown, and starts speech and the
        /// countdown on a background task.
        /// </summary>
        private void hataDescription(string elem, int stat)
        {
         
            try
            {
                // && binds before ||, so the block runs whenever the wheel description file
                // exists, or when stat is 1 and the extra description file exists.
                if (File.Exists("lists/extra/extra_list.dat") && stat == 1 || File.Exists("lists/wheel_list.dat"))
                {
                    wheel_timer_min = 0;
                    wheel_timer_sec = 0;
                    label_small_top.Enabled = false;
                    label1.Enabled = false;
                    label3.Enabled = false;
                    label_small_bottom.Enabled = false;
                    button_descr_link.Visible = false;
                    descr_text = "";
                    // stat 1 reads the custom list's descriptions; any other value reads the
                    // wheel's.
                    if (stat == 1)
                        hataList = File.ReadAllLines("lists/extra/extra_list.dat", Encoding.Default);
                    else
                        hataList = File.ReadAllLines("lists/wheel_list.dat", Encoding.Default);

                    // Each line is "title|text|option". The first line whose title matches, with
                    // tabs read as spaces, wins.
                    for (int i = 0; i <= hataList.Length; i++)
                    {
                        if (elem == hataList[i].Split('|')[0].Replace("\t", " "))
                        {
                            // "##" in a description becomes a line break, so a one-line file entry
                            // can hold several paragraphs.
                            descr_text = hataList[i].Split('|')[1].Replace("\t", " ").Replace("##", "\n");
                            try
                            {
                                // The third field is optional: without it the index throws, and
                                // this catch leaves the link hidden and the timer at zero.
                                if (hataList[i].Split('|')[2].StartsWith("lnk="))
                                {
                                    GlobalData.url = hataList[i].Split('|')[2].Replace("lnk=", "");
                                    button_descr_link.Visible = true;
                                }
                                else if (hataList[i].Split('|')[2].StartsWith("timer="))
                                {
                                    // "timer=2:30" gives 2 minutes from the part before the colon
                                    // and 30 seconds from the part after it.
                                    wheel_timer_min = Convert.ToInt16(hataList[i].Split('|')[2].Replace("timer=", "").Split(':')[0]);
                                    wheel_timer_sec = Convert.ToInt16(hataList[i].Split('|')[2].Split(':')[1]);
                                }
                            }
                            catch { }
                            break;
                        }
                    }
                    label_descr_title.Text = elem;
                    richTextBox_descr_text.DetectUrls = true;
                    richTextBox_descr_text.Text = descr_text;
                    richTextBox_descr_text.Font = new Font(richTextBox_descr_text.Font, FontStyle.Regular);
                    // Disables the four side labels so that only the middle one reacts while the
                    // panel is open; panel_descr_VisibleChanged turns them back on.
                    panel_descr.Location = new Point(269, 344);
                    panel_descr.Visible = true;
                    // The task starts on the thread pool, so Speak and the countdown setup run
                    // without blocking the form.
                    PlaySoundAndTimer = new System.Threading.Tasks.Task(SyncTimerAndVoice);
                    Invoke(new Action(() => 
                    {
                        PlaySoundAndTimer.Start();
                    }));
                    // Focus goes to OK, so Enter closes the panel.
                    button_panel_descr_OK.Focus();
                    disable_Buttons();
                }
              
                
            }
            catch { label_small_top.Enabled = true; label1.Enabled = true; label3.Enabled = true; label_small_bottom.Enabled = true; }
        }

        /// <summary>
        /// Orders speech and countdown. A seconds-only timer starts before the text is read, so it
        /// runs during the speech. A timer with minutes starts after Speak returns. For example,
        /// "timer=0:45" starts at once, while "timer=2:00" waits for the voice.
        /// </summary>
        private void SyncTimerAndVoice()
        {
            try
            {
                // Covers the seconds-only case; a timer of 0:00 never starts.
                if (wheel_timer_min == 0 && wheel_timer_sec > 0)
                {
                    wheelTimerLabel_timer();
                }

                if (voice_enable)
                {
                    // The synthesizer the field held before is disposed, as PlayVoice does, and a
                    // new one is made. On the first call the field may be null.
                    try { voiceObj.Dispose(); }
                    catch { }
                    voiceObj = new SpeechSynthesizer();
                    voiceObj.Volume = 100;
                    voiceObj.Rate = speechspeed;
                    // Speak is synchronous and holds this task until the text is read, which
                    // delays the minutes countdown below.
                    voiceObj.Speak(descr_text);
                }

                if (wheel_timer_min != 0)
                    wheelTimerLabel_timer();
            }
            catch { }
            
        }


        
        /// <summary>
        /// Starts a countdown of wheel_timer_min minutes and wheel_timer_sec seconds, shown in the
        /// middle label and updated every 100 ms, with a looping sound.
        /// </summary>
        public void wheelTimerLabel_timer()
        {
            // The four-argument TimeSpan is days, hours, minutes and seconds, so 2:30 ends 150
            // seconds from now.
            TimerEvent = DateTime.Now + new TimeSpan(0, 0, wheel_timer_min, wheel_timer_sec);
            // A countdown still running from an earlier description is stopped first.
            try { wheelTimerLabel.Dispose(); }
            catch { }
            // Elapsed fires on a pool thread, which is why the handler changes the label through
            // Invoke.
            wheelTimerLabel = new System.Timers.Timer(100);
            // The picture on the middle label is kept aside while the countdown text shows, and it
            // is put back when the timer ends. This runs on the description's task, so the label
            // is changed on the UI thread.
            Invoke(new Action(() =>
            {
                if (label2.Image != null)
                {
                    LabelImage_temp = label2.Image;
                    label2.Image = null;
                }
            }));
            wheelTimerLabel.Elapsed += wheelTimerLabel_event;
            wheelTimerLabel.AutoReset = true;
            wheelTimerLabel.Enabled = true;
            // PlayLooping starts the loop and returns, so this method does not wait for the sound.
            using (SoundPlayer player = new SoundPlayer(@"audio/timer/timer_main.wav"))
            {
                player.PlayLooping();
            }
        }
        
        /// <summary>
        /// Shows the time left as mm:ss, and on reaching zero stops the countdown and restores the
        /// middle label.
        /// </summary>
        private void wheelTimerLabel_event(object sender, EventArgs e)
        {
            try
            {
                // Everything runs on the UI thread, including the reading of TimerEvent and the
                // label changes.
                Invoke(new Action(() =>
                {
                    TimeSpan t = TimerEvent - DateTime.Now;
                    
                    // Under one second counts as done, so the display never shows 00:00.
                    if (t.TotalSeconds < 1)
                    {
                        wheelTimerLabel.Enabled = false; 
                        using (SoundPlayer player = new SoundPlayer(@"audio/timer/timer_end.wav"))
                        {
                            player.Play();
                        }
                        // MainLabel is put back as text, and the saved picture, if any, is put
                        // back.
                        label2.Text = MainLabel;
                        wheel_timer_min = 0;
                        wheel_timer_sec = 0;
                        try { label2.Image = LabelImage_temp; }
                        catch { }
                    }
                    else
                    {
                        // "mm" is only the minutes part, so with 90 minutes left it reads "30:00".
                        label2.Text = t.ToString(@"mm\:ss");
                    }

                }));
            }
            catch { }
            
        }

        
        
        /// <summary>
        /// Speaks text when voice is on, after replacing the synthesizer. With sync it blocks the
        /// caller until done; without sync it returns at once.
        /// </summary>
        private void PlayVoice(string text, bool sync)
        {

            try
            {
                if (voice_enable)
                {
                    try
                    {
                        voiceObj.Dispose();
                    }
                    catch { }
                    voiceObj = new SpeechSynthesizer();
                    voiceObj.Volume = 100;
                    voiceObj.Rate = speechspeed;
                    
                    if (sync)
                    {
                                                                     
                            voiceObj.Speak(text);
                            
                    }
                    else
                    voiceObj.SpeakAsync(text);
                }
            }
            catch { }
        }

        private void label_copyright_MouseClick(object sender, MouseEventArgs e)
        {
            try { openInShell("http://author-site.example"); }
            catch { }
        }

        private void label_upd_available_MouseClick(object sender, MouseEventArgs e)
        {
            openUpdater();
        }

        /// <summary>
        /// Opens the shared list editor on path. The type decides which extra fields show and how
        /// the OK button reloads.
        /// </summary>
        private void OpenEditlistPanel(int type, string path)
        {
            ListEditType = type;
            listPath_ToEdit = path;
            // 0: the custom list, with its title, icon and list choice; 1: a golden list; 2: a
            // platform list or the wheel.
            EditListLabel_title.Visible = type == 0;
            EditListTextBox_title.Visible = type == 0;
            EditListButton_OpenIcon.Visible = type == 0;
            EditListButton_OpenList.Visible = type == 0;
            EditListComboBox.Visible = type == 0;
            label_editGold_title.Visible = type == 1;
            label_edited_platform.Visible = type == 2;
            label_edited_platform.Text = label_platform.Text;
            // Read with Encoding.Default, the same encoding the OK button writes with, so
            // non-ASCII titles survive a round trip.
            EditListTextBox_main.Text = File.Exists(path) ? File.ReadAllText(path, Encoding.Default) : "";
            // Filled for every type, though only the custom-list type shows it.
            EditListTextBox_title.Text = extrabutton_title;
            // Centres the panel in the client area: a 600×400 panel in a 1000×700 client sits at
            // (200, 150).
            panel_EditList.Location = new Point((ClientSize.Width - panel_EditList.Width) / 2, (ClientSize.Height - panel_EditList.Height) / 2);
            panel_EditList.Visible = true;
            panel_EditList.BringToFront();
            disable_Buttons();
        }

        /// <summary>
        /// Closing always re-enables the buttons that opening disabled.
        /// </summary>
        private void closeEditlistPanel()
        {
            panel_EditList.Visible = false;
            enable_Buttons();
        }

        /// <summary>
        /// Saves the editor text to listPath_ToEdit, then reloads whatever depends on it.
        /// </summary>
        private void EditListButton_OK_Click(object sender, EventArgs e)
        {
            // Creates the folder first, because a first golden or custom list can point into
            // lists/gold or lists/extra before that folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(listPath_ToEdit));
            File.WriteAllText(listPath_ToEdit, EditListTextBox_main.Text, Encoding.Default);
            // A custom list also saves its button title in settings.
            if (ListEditType == 0)
            {
                extrabutton_title = EditListTextBox_title.Text;
                button_extra.Text = extrabutton_title;
                set.ExtraTitle = extrabutton_title;
                set.Save();
            }
            closeEditlistPanel();
            // Type 0 reloads the custom list. Type 1 rereads the golden list and the filter. The
            // wheel path goes back to the wheel. Any other list replays the last button, with null
            // so the editor stays closed.
            if (ListEditType == 0)
                button_extra_Click(sender, e);
            else if (ListEditType == 1)
            {
                loadGoldList();
                checkBox_digits_CheckedChanged(null, EventArgs.Empty);
            }
            else if (listPath_ToEdit == "lists/wheel.dat")
                button_wheel_Click();
            else
                ButtonPressAction(ButtonClickedName, null);
        }

        private void EditListButton_clear_Click(object sender, EventArgs e)
        {
            EditListTextBox_main.Text = "";
        }

        /// <summary>
        /// A file that can't be deleted is skipped; the editor is still cleared and closed.
        /// </summary>
        private void EditListButton_delete_Click(object sender, EventArgs e)
        {
            try { File.Delete(listPath_ToEdit); }
            catch { }
            EditListTextBox_main.Text = "";
            // The custom list falls back to lists/extra/extra.dat.
            if (ListEditType == 0)
                set.ExtraListPath = "extra/extra";
            closeEditlistPanel();
        }

        private void EditListButton_OpenIn_Click(object sender, EventArgs e)
        {
            try { openInShell(listPath_ToEdit); }
            catch { }
        }

        private void EditList_picture_close_Click(object sender, EventArgs e)
        {
            closeEditlistPanel();
        }

        private void EditList_picture_close_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void EditList_picture_close_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Rebuilt on each opening from the .dat files in lists/extra; a missing folder leaves it
        /// empty.
        /// </summary>
        private void EditListComboBox_DropDown(object sender, EventArgs e)
        {
            EditListComboBox.Items.Clear();
            try
            {
                foreach (string file in Directory.GetFiles("lists/extra", "*.dat"))
                    EditListComboBox.Items.Add(Path.GetFileNameWithoutExtension(file));
            }
            catch { }
        }

        /// <summary>
        /// Picking "rpg" sets ExtraListPath to "extra/rpg" and loads lists/extra/rpg.dat into the
        /// editor.
        /// </summary>
        private void EditListComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            set.ExtraListPath = "extra/" + EditListComboBox.SelectedItem;
            listPath_ToEdit = "lists/" + set.ExtraListPath + ".dat";
            EditListTextBox_main.Text = File.ReadAllText(listPath_ToEdit, Encoding.Default);
        }

        /// <summary>
        /// Copies a file's text into the editor only; nothing is written until OK.
        /// </summary>
        private void button_OpenList_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Lists (*.dat;*.txt)|*.dat;*.txt|All files (*.*)|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                    EditListTextBox_main.Text = File.ReadAllText(dialog.FileName, Encoding.Default);
            }
        }

        /// <summary>
        /// The chosen picture becomes the custom button's icon, and its path is saved for later
        /// runs.
        /// </summary>
        private void button_OpenIcon_Click(object sender, EventArgs e)
        {
            string path = openImage();
            if (path != null)
            {
                button_extra.Image = Image.FromFile(path);
                set.ExtraIconPath = path;
                set.Save();
            }
        }

        /// <summary>
        /// Asks for a picture; null when the dialog is cancelled.
        /// </summary>
        private string openImage()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Images (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// Sends this button's clicks through ButtonHandler like the others; the constructor leaves
        /// it out of the wiring.
        /// </summary>
        private void button_norrifenHata_MouseUp(object sender, MouseEventArgs e)
        {
            ButtonHandler(sender, e);
        }

        private void button_del_MouseUp(object sender, MouseEventArgs e)
        {
            // The rolled title leaves the list file and the loaded list once, even when it is
            // there twice.
            Func<List<string>, bool> removeOnce = list =>
            {
                // A file line matches when, with tabs read as spaces, it equals the rolled title
                // in MainLabel.
                int index = list.FindIndex(line => line.Replace("\t", " ") == MainLabel);
                if (index >= 0)
                    list.RemoveAt(index);
                return index >= 0;
            };
            try
            {
                // These are the raw file lines, blank ones included, so the rewrite keeps them.
                // The file is written only when a line was removed.
                List<string> lines = new List<string>(File.ReadAllLines(listPath_ToEdit, Encoding.Default));
                if (removeOnce(lines))
                    File.WriteAllLines(listPath_ToEdit, lines, Encoding.Default);
            }
            catch { }
            // The loaded list loses the title even when the file could not be changed.
            List<string> titles = new List<string>(nosortgames);
            removeOnce(titles);
            nosortgames = titles.ToArray();
            // Refilters, so games no longer holds the removed title.
            textBox_letter_TextChanged(null, EventArgs.Empty);
            button_del.Visible = false;
            button_descr_del.Enabled = false;
        }

        /// <summary>
        /// A left click loads the wheel; a right click edits lists/wheel.dat without loading it.
        /// </summary>
        private void button_wheel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                button_wheel_Click();
                // Set after button_wheel_Click, because ButtonHandler, which clears it, is not
                // wired to this button.
                wheel_selected = true;
                delete_enabled = true;
            }
            else if (e.Button == MouseButtons.Right)
                OpenEditlistPanel(2, "lists/wheel.dat");
        }

        private void button_panel_descr_OK_Click(object sender, EventArgs e)
        {
            panel_descr.Visible = false;
        }

        /// <summary>
        /// Closing the panel by any means drops the synthesizer and re-enables the four side labels
        /// and the buttons.
        /// </summary>
        private void panel_descr_VisibleChanged(object sender, EventArgs e)
        {
            if (!panel_descr.Visible)
            {
                try { voiceObj.Dispose(); }
                catch { }
                label_small_top.Enabled = true;
                label1.Enabled = true;
                label3.Enabled = true;
                label_small_bottom.Enabled = true;
                enable_Buttons();
            }
        }

        private void button_descr_link_Click(object sender, EventArgs e)
        {
            try { openInShell(GlobalData.url); }
            catch { }
        }

        /// <summary>
        /// Toggles the egg. With the wheel loaded it switches timer2 to the picture path, and it
        /// shows or hides the checkbox that removes the final twist.
        /// </summary>
        private void BrowSaturn_easteregg()
        {
            hataevent = !hataevent;
            antipodkrutka.Visible = hataevent;
        }

        private void antipodkrutka_CheckedChanged(object sender, EventArgs e)
        {
            // Checked during a roll, it also takes away the final twist already drawn.
            if (antipodkrutka.Checked && rollnext == 3)
                rollnext = 0;
        }

        private void antipodkrutka_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

    }
    
}
