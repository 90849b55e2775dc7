/*
 * Starts the Windows Forms app only after a license check. Settings load first, and a successful
 * check records the current time. A failed check is accepted only while the last success lies
 * within the grace period; past that, the last error is shown and the app exits.
 */
using System;
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            IncomeSettings.ReadSettings();

            bool checkLicense = IncomeVerifyer.CheckLicense();

            if (checkLicense)
            {
                IncomeSettings.LastInternetCheckTime = DateTime.Now;
            }
            else
            {
                TimeSpan differenceTime = DateTime.Now - IncomeSettings.LastInternetCheckTime;
                // TimeSpan.Days truncates, so 7 days 23 hours counts as 7 and still passes a limit
                // of 7.
                if (differenceTime.Days > IncomeConstants.GracePeriod)
                {
                    string ex = IncomeVerifyer.GetLastError();
                    ex += "\r\nKérjük csatlakozzon számítógépével az internethez!";
                    MessageBox.Show(ex);
                    return;
                }
            }

            Application.Run(new IncomeView());
        }
    }
}
