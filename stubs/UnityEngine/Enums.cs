// Stand-in for the engine's enums, with the values the game's scripts and the host use.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
        Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    /// <summary>
    /// Numbered from zero here: Escape is 0, unlike Unity's 27.
    /// </summary>
    public enum KeyCode
    {
        Escape,
        Menu,
    }

    public enum WrapMode
    {
        Default,
        Loop,
    }

    public enum TextureFormat
    {
        RGB24,
    }

    public enum TouchScreenKeyboardType
    {
        Default,
        NumberPad,
    }
}
