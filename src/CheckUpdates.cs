/*
 * Compares the program's own file version with a version string downloaded from the update server
 * and shows or hides the main form's update label to match. When they differ and the user answers
 * Yes, it starts Updater.exe from the program folder and closes the main form. Form1.Instance must
 * already exist before this is called.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;

namespace privavik
{
    public class CheckUpdates
    {
        public void checkUpdates()
        {
            try
            {
                // The version is read from the program's own folder, wherever it was started from.
                GlobalData.norrifen_ver = FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "privavik.exe"));

                //Retrieve latest version from the update server
                WebClient web_Client = new WebClient();
                string new_version = web_Client.DownloadString(GlobalData.site_url + "/soft/norrifen_ver");

                Form1.Instance.label_upd_available.Visible = (new_version != GlobalData.norrifen_ver.FileVersion.ToString());

                if (new_version != GlobalData.norrifen_ver.FileVersion.ToString())
                {
                    string msgbox_txt, msgbox_title;
                    // Only the exact culture name "ru-RU" gets Russian text; every other culture
                    // gets English.
                    if (CultureInfo.CurrentCulture.Name.Equals("ru-RU"))
                    {
                        msgbox_txt = "Доступно обновление до версии " + new_version + ", перейти к загрузке?";
                        msgbox_title = "Доступно обновление";
                    }
                    else
                    {
                        msgbox_txt = "Version " + new_version + " is available, update now?";
                        msgbox_title = "Update available";
                    }
                    // Update available
                    if (MessageBox.Show(msgbox_txt, msgbox_title, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // If the updater fails to start, the form stays open and the error is
                        // shown.
                        try
                        {
                            Process updater_proc = new Process();
                            updater_proc.StartInfo.FileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater.exe");
                            updater_proc.Start();

                            // Close runs only after Start returns, so if Start throws, the form
                            // stays open.
                            Form1.Instance.Close();
                        }
                        catch (Exception ex)
                        { MessageBox.Show(ex.Message); }

                    }

                }
            }
            catch
            {
                // Every failure outside the inner try ends up here, including a failed version
                // read or label update, yet the message always blames the connection.
                MessageBox.Show("Failed to connect to update server");
            }
        }
    }
}
