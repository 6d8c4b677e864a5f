/// <summary>
/// Selectable languages, numbered from Farsi at value 0 through Chinese at 4.
/// </summary>
public enum LanguageNames
{
    Farsi,
    English,
    Spanish,
    French,
    Chinese,
}
