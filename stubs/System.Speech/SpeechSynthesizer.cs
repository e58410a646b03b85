// Stand-in for System.Speech's SpeechSynthesizer, which Mono does not ship. It holds only the
// members that privavik calls and hands the text to Debian's espeak-ng.
using System;
using System.Diagnostics;

namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer : IDisposable
    {
        Process speaker;

        /// <summary>0 to 100, as in System.Speech; espeak-ng's amplitude runs 0 to 200.</summary>
        public int Volume { get; set; } = 100;

        /// <summary>-10 to 10, as in System.Speech; 0 is espeak-ng's default 175 words a minute.</summary>
        public int Rate { get; set; }

        public void Speak(string textToSpeak)
        {
            Start(textToSpeak);
            speaker.WaitForExit();
        }

        public void SpeakAsync(string textToSpeak)
        {
            Start(textToSpeak);
        }

        void Start(string text)
        {
            Stop();
            ProcessStartInfo info = new ProcessStartInfo("espeak-ng", "-s " + Math.Max(80, 175 + Rate * 15) + " -a " + Volume * 2);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            speaker = Process.Start(info);
            speaker.StandardInput.Write(text);
            speaker.StandardInput.Close();
        }

        void Stop()
        {
            try
            {
                if (speaker != null && !speaker.HasExited)
                    speaker.Kill();
            }
            catch (InvalidOperationException) { }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
