/*
 * Holds one language's display settings as plain settable properties with no logic of their own,
 * so every value, including the font size, charset and voice-over file, is whatever the caller
 * assigns.
 */
namespace BelbeRio.Base
{
    public class LanguageSettings
    {
        public string ShortNameAbv { get; set; }
        public string HTMLFlag { get; set; }
        public string FullName { get; set; }       
        public string IniFileName { get; set; }
        public string Name { get; set; }
        public string FontName { get; set; }
        public int ReducedFontSize { get; set; }
        public int CharSet { get; set; }
        public cEnumsAll.LangId eLangId { get; set; }
        public bool IsSizeChangeRequired { get; set; }
        public bool HasVoiceOver { get; set; }
        public string VoiceOverFile { get; set; }
        public string sLangIconPath { get; set; }
    }
}
