/*
 * Speaks text through System.Speech. PlaySystemSound and StopSystemSound share one static
 * SpeechSynthesizer: playing replaces it with a fresh instance and speaks asynchronously, and
 * stopping disposes it and sets it to null until the next play. PlaySystemSoundCustum uses a
 * synthesizer of its own.
 */
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using BelbeRio.Base;
using System.Speech.Synthesis;


namespace BelbeRio.Utility
{
    public class cSoundManager
    {
        private static SpeechSynthesizer oReader = new SpeechSynthesizer();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PlaySystemSound(string sSoundString)
        {
            try
            {
                // Each call disposes the previous instance and starts a new one, so settings and
                // queued prompts from earlier calls do not carry over; the null branch covers the
                // state StopSystemSound leaves.
                if (oReader == null)
                    oReader = new SpeechSynthesizer();
                else
                {
                    oReader.Dispose();
                    oReader = new SpeechSynthesizer();
                }

                // Uses the first installed female voice at normal rate (0 on the -10 to 10 scale)
                // and full volume; if no female voice is installed, the synthesizer keeps its
                // defaults.
                InstalledVoice enVoice = oReader.GetInstalledVoices().FirstOrDefault(x => x.VoiceInfo.Gender == VoiceGender.Female);
                if (enVoice != null)
                {
                    oReader.SelectVoice(enVoice.VoiceInfo.Name);
                    oReader.Rate = 0;
                    oReader.Volume = 100;
                }
                var builder = new PromptBuilder();
                builder.StartSentence();
                builder.AppendSsmlMarkup(sSoundString);
                builder.EndSentence();

                // SpeakAsync returns at once; speech goes on in the background until it finishes
                // or StopSystemSound disposes this instance.
                oReader.SpeakAsync(builder);
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(146008), exc);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StopSystemSound()
        {
            try
            {
                // Acts only while speaking, so a paused or idle synthesizer is left alone; the
                // null it sets makes the next PlaySystemSound take its creation branch.
                if (oReader != null && oReader.State == SynthesizerState.Speaking)
                {
                    oReader.Dispose();
                    oReader = null;
                }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(146070), exc);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PlaySystemSoundCustum(PromptBuilder builder)
        {
            // Local synthesizer: Speak blocks until the prompt finishes, StopSystemSound cannot
            // reach it, and with no try/catch any error goes to the caller.
            SpeechSynthesizer speaker = new SpeechSynthesizer();
            InstalledVoice enVoice = speaker.GetInstalledVoices().FirstOrDefault(x => x.VoiceInfo.Gender == VoiceGender.Female);
            if (enVoice != null)
            {
                speaker.SelectVoice(enVoice.VoiceInfo.Name);
                speaker.Volume = 100;
            }
            speaker.Speak(builder);
        }
    }
}
